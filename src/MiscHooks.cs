/*
 * Hooks Eulogy Zero's lunar replacement. While anyone holds it, void-tier pickups get a 5% per
 * stack chance to become one of the VoidLunars items; all other pickups go to the original check.
 */
using RoR2;
using RoR2.ContentManagement;
using System.Collections.Generic;

namespace ChaoticItemsMod
{
    internal class MiscHooks
    {
        /// <summary>
        /// Built from the items' static Item fields when MiscHooks is first initialised, so item
        /// Init has to have run before that or the list holds nulls.
        /// </summary>
        public static List<ItemDef> VoidLunars = new List<ItemDef>()
        {
            Items.Void.VoidEulogy.Item,
            Items.Void.VoidFocus.Item,
            Items.Void.VoidPauldron.Item,
        };
        
        public static void AddHooks()
        {
            On.RoR2.Items.RandomlyLunarUtils.CheckForLunarReplacement += EulogyHook;
        }

        public static PickupIndex EulogyHook(On.RoR2.Items.RandomlyLunarUtils.orig_CheckForLunarReplacement orig, PickupIndex pindex, Xoroshiro128Plus rng)
        {
            int eulogyCount = Util.GetItemCountGlobal(DLC1Content.Items.RandomlyLunar.itemIndex, false, false);
            PickupDef pdef = PickupCatalog.GetPickupDef(pindex);

            if (pdef == null) return orig(pindex, rng);
            if (eulogyCount > 0)
            {
                if (pdef.itemTier == ItemTier.VoidTier1 || pdef.itemTier == ItemTier.VoidTier2 || pdef.itemTier == ItemTier.VoidTier3)
                {
                    // Example: 2 stacks give a 0.10 chance. On a miss, the original check still
                    // runs its own lunar replacement.
                    if (rng.nextNormalizedFloat < 0.05f * eulogyCount)
                    {
                        ItemDef idef = VoidLunars[rng.RangeInt(0, VoidLunars.Count)];
                        return PickupCatalog.FindPickupIndex(idef.itemIndex);
                    }
                }
            }
            return orig(pindex, rng);
        }
    }
}
