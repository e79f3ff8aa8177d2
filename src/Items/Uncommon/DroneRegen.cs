/*
 * Defines a Tier2 item and keeps each mechanical minion stocked with the companion item
 * DroneRegenHp, using its owner's stack count of this item. Init builds the ItemDef with the
 * placeholder mystery icon and model, registers the language tokens and the item, and hooks
 * CharacterBody.FixedUpdate. On every body's fixed update the hook first lets the original run,
 * then copies the owner's count onto the minion.
 */
using R2API;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;

namespace ChaoticItemsMod.Items.Uncommon
{
    internal class DroneRegen : ItemBase
    {
        public string ItemName = "Spare Battery";
        public string ItemDesc = "Your mechanical allies regenerate 1.5% (+1.0% per stack) maximum health over time.";
        public string ItemPickup = "Mechanical allies regenerate health over time.";
        public string ItemLore = $"there is no lore, what did you expect?";
        /// <summary>
        /// Static, so ChaoticItemsMain's void transformation and SyncDroneItems can both reach the
        /// ItemDef once Init has run.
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

            Item.name = "ITEM_DRONEREGEN_NAME";
            Item.nameToken = "ITEM_DRONEREGEN_NAME";
            Item.descriptionToken = "ITEM_DRONEREGEN_DESC";
            Item.pickupToken = "ITEM_DRONEREGEN_PICKUP";
            Item.loreToken = "ITEM_DRONEREGEN_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.Tier2;
            Item.tags = new[]
            {
                ItemTag.Healing,
                ItemTag.OnKillEffect
            };
            Item.canRemove = true;

            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            On.RoR2.CharacterBody.FixedUpdate += SyncDroneItems;
        }

        /// <summary>
        /// Runs for every body on every physics step. It costs two count lookups and changes the
        /// inventory only when the counts differ.
        /// </summary>
        public void SyncDroneItems(On.RoR2.CharacterBody.orig_FixedUpdate orig, CharacterBody self)
        {
            orig(self);
            // Only mechanical bodies whose master has an owner master are synced. The Unity bool
            // checks skip a missing or destroyed master or owner.
            if (self.bodyFlags.HasFlag(CharacterBody.BodyFlags.Mechanical) && self.master && self.master.minionOwnership.ownerMaster)
            {
                int currentcount = self.inventory.GetItemCount(Items.NoTier.DroneRegenHp.Item.itemIndex);
                int desiredcount = self.master.minionOwnership.ownerMaster.inventory.GetItemCount(Item.itemIndex);

                // Resyncs by removing all current stacks and then giving the desired count.
                // Example: owner holds 3 and the drone holds 1, so remove 1 and give 3. If the
                // owner drops to 0, the drone ends up with none.
                if (currentcount != desiredcount)
                {
                    self.inventory.RemoveItem(Items.NoTier.DroneRegenHp.Item.itemIndex, currentcount);
                    self.inventory.GiveItem(Items.NoTier.DroneRegenHp.Item.itemIndex, desiredcount);
                }
            }
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_DRONEREGEN_NAME", ItemName);
            LanguageAPI.Add("ITEM_DRONEREGEN_DESC", ItemDesc); 
            LanguageAPI.Add("ITEM_DRONEREGEN_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_DRONEREGEN_LORE", ItemLore);
        }
    }
}
