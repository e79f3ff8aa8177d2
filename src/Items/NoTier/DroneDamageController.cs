/*
 * Defines a hidden, unremovable item with no tier that raises the holder's damage through
 * RecalculateStatsAPI. Each stat recalculation adds 1.25 per copy to the additive damage
 * multiplier. Init creates the static Item before subscribing, and DamageUp reads it on every
 * recalculation.
 */
using R2API;
using BepInEx.Configuration;
using RoR2;
using UnityEngine;
using System.Collections.Generic;
using System;
using RoR2.Items;
using static R2API.ItemAPI;
using R2API.Utils;
using VoidItemAPI;

namespace ChaoticItemsMod.Items.NoTier   
{                                                                                                      
    internal class DroneDamageController : ItemBase
    {
        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;        
        /// <summary>
        /// The name fields hold token keys, and AddTokens maps each key to that same string, so the
        /// key is also the shown text.
        /// </summary>
        public string ItemName = "ITEM_DRONEDAMAGECONTROLLER_NAME";
        public string ItemDesc = "ITEM_DRONEDAMAGECONTROLLER_DESC";
        public string ItemPickup = "ITEM_DRONEDAMAGECONTROLLER_PICKUP";
        public string ItemLore = "ITEM_DRONEDAMAGECONTROLLER_LORE";
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);
        public float timer = 1;
        public List<CharacterBody> drones = new List<CharacterBody>();

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = ItemName;
            Item.nameToken = ItemName;
            Item.descriptionToken = ItemDesc;
            Item.pickupToken = ItemPickup;
            Item.loreToken = ItemLore;
            Item.pickupIconSprite = ItemSprite;
            // Hidden, so it does not show among the holder's items.
            Item.hidden = true;
            Item.deprecatedTier = ItemTier.NoTier;
            Item.canRemove = false;
            // AIBlacklist keeps AI-controlled masters from being given it.
            Item.tags = new ItemTag[]
            {
                ItemTag.AIBlacklist
            };
            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            RecalculateStatsAPI.GetStatCoefficients += DamageUp;
        }

        public void DamageUp(CharacterBody body, RecalculateStatsAPI.StatHookEventArgs args)
        {
            // Bodies without an inventory get no bonus.
            if (!body.inventory)
            {
                return;
            }
            int itemcount = body.inventory.GetItemCount(Item);
            if (itemcount > 0)
            {
                // Two copies add 2.5; if nothing else adds to it, the damage multiplier goes from
                // 1 to 3.5.
                args.damageMultAdd += 1.25f * itemcount;
            }
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_DRONEDAMAGECONTROLLER_NAME", ItemName);
            LanguageAPI.Add("ITEM_DRONEDAMAGECONTROLLER_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_DRONEDAMAGECONTROLLER_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_DRONEDAMAGECONTROLLER_LORE", ItemLore);
        }
    }
}
