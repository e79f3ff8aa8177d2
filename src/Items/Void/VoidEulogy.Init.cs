/*
 * Builds and registers the void-lunar item: an ItemDef with the generic mystery icon and pickup
 * model, its four text tokens and the void-lunar custom tier, set both as tier def and as legacy
 * tier number. Then ReplaceItem joins the drop-table hook, so PickupDropTable.GenerateDrop calls
 * pass through it, and VoidItemAPI makes this item corrupt the item named RandomlyLunar.
 */
using R2API;
using RoR2;
using UnityEngine;

namespace ChaoticItemsMod.Items.Void
{
    /// <summary>
    /// Void-lunar item that corrupts Eulogy Zero. While anyone holds it, drops may turn into void
    /// items.
    /// </summary>
    public partial class VoidEulogy
    {
        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

            Item.name = "ITEM_VOIDEULOGY_NAME";
            Item.nameToken = "ITEM_VOIDEULOGY_NAME";
            Item.descriptionToken = "ITEM_VOIDEULOGY_DESC";
            Item.pickupToken = "ITEM_VOIDEULOGY_PICKUP";
            Item.loreToken = "ITEM_VOIDEULOGY_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.canRemove = true;
            Item.tags = new[]
            {
                ItemTag.Utility
            };
            Item._itemTierDef = Tiers.VoidLunar.tier;
            Item.deprecatedTier = (ItemTier)Tiers.VoidLunar.tiername.LunarVoid;

            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            // Each Init call adds one more ReplaceItem subscription to this event.
            On.RoR2.PickupDropTable.GenerateDrop += ReplaceItem;
            VoidItemAPI.VoidTransformation.CreateTransformation(Item, "RandomlyLunar");
        }
    }
}
