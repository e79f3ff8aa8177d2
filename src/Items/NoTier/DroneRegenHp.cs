/*
 * Defines a hidden item with no tier that heals its holder in pulses. On every FixedUpdate the
 * hook checks for the DroneRegenTimer buff. When the buff is absent, the body heals a share of its
 * full combined health and gets the buff again for one second, so heals come about once a second
 * while the item is held. Init creates the static Item before the hook is installed.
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
    internal class DroneRegenHp : ItemBase
    {
        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        /// <summary>
        /// The name fields hold token keys, and AddTokens maps each key to that same string.
        /// </summary>
        public string ItemName = "ITEM_DRONEREGENHP_NAME";
        public string ItemDesc = "ITEM_DRONEREGENHP_DESC";
        public string ItemPickup = "ITEM_DRONEREGENHP_PICKUP";
        public string ItemLore = "ITEM_DRONEREGENHP_LORE";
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
            Item.hidden = true;
            Item.deprecatedTier = ItemTier.NoTier;
            Item.canRemove = false;
            Item.tags = new ItemTag[]
            {
                ItemTag.AIBlacklist
            };
            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            On.RoR2.CharacterBody.FixedUpdate += Heal;  
        }

        public void Heal(On.RoR2.CharacterBody.orig_FixedUpdate orig, RoR2.CharacterBody self)
        {
            // Bodies without an inventory still get the game's FixedUpdate before returning.
            if (!self.inventory)
            {
                orig.Invoke(self);
                return;
            }
            if (self.inventory.GetItemCount(Item.itemIndex) > 0)
            {
                if (!self.HasBuff(ChaoticItemsMod.Buffs.DroneRegenTimer.Buff.buffIndex))
                {
                    // 1.5% for the first copy plus 1% per extra copy: three copies give 0.015 +
                    // 0.01 × 2 = 0.035, so a body with 400 full combined health heals 14.
                    float healFraction = 0.015f + 0.01f * (self.inventory.GetItemCount(Item.itemIndex) - 1);
                    // Passing true as the last argument marks the heal as non-regen.
                    self.healthComponent.Heal(self.healthComponent.fullCombinedHealth * healFraction, default(ProcChainMask), true);
                    // A one-second buff capped at one stack; while it lasts, the check above skips
                    // the heal.
                    self.AddTimedBuff(ChaoticItemsMod.Buffs.DroneRegenTimer.Buff, 1, 1);
                }
            }
            // The game's FixedUpdate always runs, after the heal.
            orig.Invoke(self);
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_DRONEREGENHP_NAME", ItemName);
            LanguageAPI.Add("ITEM_DRONEREGENHP_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_DRONEREGENHP_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_DRONEREGENHP_LORE", ItemLore);
        }
    }
}
