/*
 * Creates and registers the custom LunarVoid ItemTierDef, stored in the static tier field that
 * VoidFocus and VoidPauldron read during their Init. Its ItemTier value comes from
 * tiername.LunarVoid. The void orb prefab, loaded synchronously, serves as both the droplet prefab
 * and the highlight prefab, and the tier uses the void item colours.
 */
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;


namespace ChaoticItemsMod.Tiers
{
    public class VoidLunar : TierBase
    {
        public enum tiername
        {
            LunarVoid = 69,
        }
            
        public static ItemTierDef tier;

        public override void Init()
        {
            GameObject bgprefab = Addressables.LoadAssetAsync<GameObject>("RoR2/DLC1/Common/VoidOrb.prefab").WaitForCompletion();
            tier = ScriptableObject.CreateInstance<ItemTierDef>();
            tier.canScrap = false;
            tier.isDroppable = true;
            tier.name = "LunarVoid";
            tier.pickupRules  = ItemTierDef.PickupRules.ConfirmAll;
            tier._tier = (ItemTier)tiername.LunarVoid;
            tier.dropletDisplayPrefab = bgprefab;
            tier.colorIndex = ColorCatalog.ColorIndex.VoidItem;
            tier.darkColorIndex = ColorCatalog.ColorIndex.VoidItemDark;
            tier.highlightPrefab = bgprefab;
            R2API.ContentAddition.AddItemTierDef(tier);
        }
    }
}
