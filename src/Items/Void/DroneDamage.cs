/*
 * Defines a VoidTier2 item that keeps each mechanical minion stocked with the companion item
 * DroneDamageController, matching its owner's stack count of this item. Init builds the ItemDef
 * with the placeholder mystery icon and model, registers the tokens, hooks
 * CharacterBody.FixedUpdate and adds the item. ChaoticItemsMain registers this item as the void
 * form of DroneRegen.
 */
using R2API;
using RoR2;
using System;
using UnityEngine;

namespace ChaoticItemsMod.Items.Void
{
    public class DroneDamage : ItemBase
    {
        public string ItemName = "Overcharged Battery";
        public string ItemDesc = "Mechanical allies deal 50% (+50% per stack) more damage. Corrupts all Spare Batteries";
        public string ItemPickup = "Mechanical allies deal more damage. Corrupts all Spare Batteries";
        public string ItemLore = $"there is no lore, what did you expect?";
        /// <summary>
        /// Static, so the transformation set up in ChaoticItemsMain.Awake can reach the ItemDef
        /// after Init.
        /// </summary>
        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

            Item.name = "ITEM_DRONEDAMAGE_NAME";
            Item.nameToken = "ITEM_DRONEDAMAGE_NAME";
            Item.descriptionToken = "ITEM_DRONEDAMAGE_DESC";
            Item.pickupToken = "ITEM_DRONEDAMAGE_PICKUP";
            Item.loreToken = "ITEM_DRONEDAMAGE_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.VoidTier2;
            Item.canRemove = true;
            Item.tags = new[]
            {
                ItemTag.Utility,
                ItemTag.OnKillEffect
            };

            AddTokens();
            // The hook is attached before ItemAPI.Add. It only reads Item.itemIndex when a
            // mechanical minion updates during a run.
            On.RoR2.CharacterBody.FixedUpdate += SyncDroneItems;
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
        }

        public void SyncDroneItems(On.RoR2.CharacterBody.orig_FixedUpdate orig, CharacterBody self)
        {
            orig(self);
            // Only mechanical bodies whose master is owned by another master qualify. Players and
            // unowned drones are skipped.
            if (self.bodyFlags.HasFlag(CharacterBody.BodyFlags.Mechanical) && self.master && self.master.minionOwnership.ownerMaster)
            {
                int currentcount = self.inventory.GetItemCount(Items.NoTier.DroneDamageController.Item.itemIndex);
                int desiredcount = self.master.minionOwnership.ownerMaster.inventory.GetItemCount(Item.itemIndex);

                // Removing every current stack and then giving the owner's count means a drop in
                // the owner's stacks shrinks the minion's too. Example: drone 4, owner 2, so
                // remove 4 and give 2.
                if (currentcount != desiredcount)
                {
                    self.inventory.RemoveItem(Items.NoTier.DroneDamageController.Item.itemIndex, currentcount);
                    self.inventory.GiveItem(Items.NoTier.DroneDamageController.Item.itemIndex, desiredcount);
                }
            }
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_DRONEDAMAGE_NAME", ItemName);
            LanguageAPI.Add("ITEM_DRONEDAMAGE_DESC", ItemDesc); 
            LanguageAPI.Add("ITEM_DRONEDAMAGE_PICKUP", ItemPickup); 
            LanguageAPI.Add("ITEM_DRONEDAMAGE_LORE", ItemLore);
        }
    }
}
