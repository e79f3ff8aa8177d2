/*
 * Registers an item that exists only as data. Init creates its ItemDef with the mystery
 * placeholder icon and model and sets its tokens, flags and tags. It then adds the language
 * strings and registers the item with R2API. Nothing in this class adds the item to an inventory
 * or takes it from one.
 */
using R2API;
using BepInEx.Configuration;
using RoR2;
using UnityEngine;
using System;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;
using VoidItemAPI;

namespace ChaoticItemsMod.Items.NoTier
{
    /// <summary>
    /// Inert item that LunarRevive names as the target of its transform notification. It registers
    /// no hooks.
    /// </summary>
    public class SpentLunarRevive : ItemBase
    {
        /// <summary>
        /// Static, so other classes can reach the ItemDef without an instance; it stays null until
        /// Init runs.
        /// </summary>
        public static ItemDef Item;
        public string ItemName    = "Shattered Heart of Order";
        public string ItemDesc    = "A spent item with no remaining power...";
        public string ItemPickup  = "A spent item with no remaining power...";
        public string ItemLore    = "no lore here lmao";
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            // Created at runtime rather than loaded as an asset.
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            // The internal name reuses the name token key.
            Item.name = "ITEM_SPENTLUNARREVIVE_NAME";
            Item.nameToken = "ITEM_SPENTLUNARREVIVE_NAME";
            Item.descriptionToken = "ITEM_SPENTLUNARREVIVE_DESC";
            Item.pickupToken = "ITEM_SPENTLUNARREVIVE_PICKUP";
            Item.loreToken = "ITEM_SPENTLUNARREVIVE_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            // Not hidden, so it shows in the holder's inventory.
            Item.hidden = false;
            // It cannot be removed and has no tier, so it stays as a marker of a used revive.
            Item.canRemove = false;
            Item.deprecatedTier = ItemTier.NoTier;
            // Blacklisted for AI bodies and BrotherBlacklist-tagged.
            Item.tags = new ItemTag[]
            {
                ItemTag.BrotherBlacklist,
                ItemTag.AIBlacklist
            };
            // Tokens are registered from the string fields above before the item itself is added.
            AddTokens();
            R2API.ItemAPI.Add(new CustomItem(Item, ItemDisplay));                        
        }

        /// <summary>
        /// Binds each of the four token keys to its field text.
        /// </summary>
        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_SPENTLUNARREVIVE_NAME", ItemName);
            LanguageAPI.Add("ITEM_SPENTLUNARREVIVE_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_SPENTLUNARREVIVE_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_SPENTLUNARREVIVE_LORE", ItemLore);
        }
    }
}
