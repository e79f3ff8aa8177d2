/*
 * Defines a common item that raises jump power in proportion to how many a body holds. Init builds
 * and registers the ItemDef and its text tokens, then subscribes BoostJump to stat recalculation.
 * BoostJump then runs for each body whose stats are recomputed and only changes the jump
 * multiplier when that body holds the item.
 */
using UnityEngine;
using RoR2;
using BepInEx;
using R2API;

namespace ChaoticItemsMod.Items.Common
{
    public class JumpHeight : ItemBase
    {
        public string ItemName = "Comically Large Spring";
        public string ItemDesc = "Jump 25% higher <style=cStack>(+25% per stack)</style>.";
        public string ItemPickup = "Jump higher.";
        public string ItemLore = "there is no lore, what did you expect?";

        public static ItemDef Item;

        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public override void Init()
        {
            {
                // A fresh ItemDef instance that the rest of Init fills in before handing it to
                // ItemAPI.
                Item = ScriptableObject.CreateInstance<ItemDef>();

                ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
                ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

                // Each token must equal a key added in AddTokens, otherwise the raw token string
                // is displayed.
                Item.name = "ITEM_JUMPHEIGHT_NAME";
                Item.nameToken = "ITEM_JUMPHEIGHT_NAME";
                Item.descriptionToken = "ITEM_JUMPHEIGHT_DESC";
                Item.pickupToken = "ITEM_JUMPHEIGHT_PICKUP";
                Item.loreToken = "ITEM_JUMPHEIGHT_LORE";
                Item.pickupIconSprite = ItemSprite;
                Item.pickupModelPrefab = ItemModel;
                Item.hidden = false;
                Item.deprecatedTier = ItemTier.Tier1;
                Item.tags = new ItemTag[] { ItemTag.Utility };
                Item.canRemove = true;

                ItemAPI.Add(new CustomItem(Item, ItemDisplay));

                AddTokens();

                // Subscribing here means the bonus is picked up on every stat recalculation, with
                // no per-pickup handling.
                RecalculateStatsAPI.GetStatCoefficients += BoostJump;

            }
        }

        public void BoostJump(CharacterBody player, RecalculateStatsAPI.StatHookEventArgs args)

        {
            // Bodies without an inventory are skipped, because reading an item count needs one.
            if (player.inventory)
            {
                int ItemCount = player.inventory.GetItemCount(Item.itemIndex);
                if (ItemCount > 0)
                {
                    // Linear stacking: two items give 0.25 * 2 = 0.5, so jump power is raised by
                    // 50% on top of other multipliers.
                    float JumpBoostCoefficient = 0.25f * ItemCount;
                    args.jumpPowerMultAdd += JumpBoostCoefficient;
                }
            }
        }

        public void AddTokens() //own method for the reption of the language alias things.

        {
            LanguageAPI.Add("ITEM_JUMPHEIGHT_NAME", ItemName);
            LanguageAPI.Add("ITEM_JUMPHEIGHT_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_JUMPHEIGHT_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_JUMPHEIGHT_LORE", ItemLore);

        }
    }
}
