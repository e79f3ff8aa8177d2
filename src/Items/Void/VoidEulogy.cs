/*
 * Gives generated pickups a chance to become a random void item while anyone holds this item.
 * GenerateVoid chooses the void drop list that matches the pickup's tier, falling back to the void
 * Tier1 list for other tiers, and rolls 5% per global stack. ReplaceItem wraps
 * PickupDropTable.GenerateDrop. When the item is held, it passes the table's pre-replacement drop
 * through GenerateVoid; otherwise it defers to the original.
 */
using R2API;
using RoR2;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChaoticItemsMod.Items.Void
{
    public partial class VoidEulogy : ItemBase
    {
        public string ItemName = "Warped Accolade";
        public string ItemDesc = "5% <style=cStack>(+5% per stack)</style> chance to replace an item with a Void Item. <style=cIsVoid>Corrupts all Eulogy Zero.</style>";
        public string ItemPickup = "Items have a small chance to transform into a Void Item instead. <style=cIsVoid>Corrupts all Eulogy Zero.</style>";
        public string ItemLore = $"there is no lore, what did you expect?";
        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();


        /// <summary>
        /// Static, so it can be called without an instance; it reads only the static Item and the
        /// current Run's drop lists.
        /// </summary>
        public static PickupIndex GenerateVoid(PickupIndex PickupIndex, Xoroshiro128Plus rng)
        {
            var EulogyCount = Util.GetItemCountGlobal(Item.itemIndex, false, false);
            var pdef = PickupCatalog.GetPickupDef(PickupIndex);
            if (EulogyCount > 0)
            {
                List<PickupIndex> voidDropList = new List<PickupIndex>();
                // A pickup that is not an item, or has no pickup def, leaves the list empty. The
                // roll below is then skipped and the input is returned unchanged.
                if (pdef != null && pdef.itemIndex != ItemIndex.None)
                {
                    if (pdef.itemTier == ItemTier.Tier1)
                    {
                        voidDropList = Run.instance.availableVoidTier1DropList;
                    }
                    else if (pdef.itemTier == ItemTier.Tier2)
                    {
                        voidDropList = Run.instance.availableVoidTier2DropList;
                    }
                    else if (pdef.itemTier == ItemTier.Tier3)
                    {
                        voidDropList = Run.instance.availableVoidTier3DropList;
                    }
                    else if (pdef.itemTier == ItemTier.Boss)
                    {
                        voidDropList = Run.instance.availableVoidBossDropList;
                    }
                    else
                    {
                        voidDropList = Run.instance.availableVoidTier1DropList;
                    }
                }
                // The chance is 5% per stack: 2 stacks give 0.10. With 20 or more stacks every
                // roll passes, because nextNormalizedFloat stays below 1.
                if (voidDropList.Count > 0 && (rng.nextNormalizedFloat < 0.05f * EulogyCount))
                {
                    // The upper bound matches Count, so any entry in the list can be picked.
                    return voidDropList[rng.RangeInt(0, voidDropList.Count)];
                }
            }
            return PickupIndex;
        }

        public PickupIndex ReplaceItem(On.RoR2.PickupDropTable.orig_GenerateDrop orig, PickupDropTable self, Xoroshiro128Plus rng)
        {
            // When the item is held, the original GenerateDrop is not called; the table's
            // pre-replacement drop goes through GenerateVoid instead.
            PickupIndex pickupdrop = self.GenerateDropPreReplacement(rng);
            if (Util.GetItemCountGlobal(Item.itemIndex, false, false) > 0)
            {
                return GenerateVoid(pickupdrop, rng);
            }
            else return orig(self, rng);
        }
        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_VOIDEULOGY_NAME", ItemName);
            LanguageAPI.Add("ITEM_VOIDEULOGY_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_VOIDEULOGY_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_VOIDEULOGY_LORE", ItemLore);
        }
    }
}
