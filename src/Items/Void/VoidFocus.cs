/*
 * Defines a VoidLunar-tier item that enlarges holdout zones and raises the teleporter's shrine
 * bonus stacks by the global stack count. Init needs Tiers.VoidLunar.tier and
 * ChaoticItemsMain.Assets to be set. It then registers the item, three hooks and a void
 * transformation from FocusConvergence. The radius is scaled once, when each HoldoutZoneController
 * starts. The shrine stacks are recomputed whenever any body's inventory changes and when a stage
 * begins on the server.
 */
using R2API;
using RoR2;
using UnityEngine;

namespace ChaoticItemsMod.Items.Void
{
    public class VoidFocus : ItemBase
    {
        public string ItemName = "Corrupt Accrual";
        public string ItemDesc = "Teleporter radius increased by +50% <style=cStack>(+50% per stack)</style>... <style=cDeath>but the Teleporter is 100% harder</style> <style=cStack>(+100% per stack)</style>.";
        public string ItemPickup = "Increase Teleporter radius... <style=cDeath>but the Teleporter is stronger.</style>";
        public string ItemLore = $"there is no lore, what did you expect?";

        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public int GlobalCountOld = 0;

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            // Loaded from the mod's own bundle, so Assets must already be loaded, which Awake does
            // first.
            ItemModel = ChaoticItemsMain.Assets.LoadAsset<GameObject>("VoidFocus.prefab");

            Item.name = "ITEM_VOIDFOCUS_NAME";
            Item.nameToken = "ITEM_VOIDFOCUS_NAME";
            Item.descriptionToken = "ITEM_VOIDFOCUS_DESC";
            Item.pickupToken = "ITEM_VOIDFOCUS_PICKUP";
            Item.loreToken = "ITEM_VOIDFOCUS_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.canRemove = true;
            Item.tags = new[]
            {
                ItemTag.Utility,
                ItemTag.HoldoutZoneRelated
            };
            Item._itemTierDef = Tiers.VoidLunar.tier;
            // The raw ItemTier value is the same custom enum value that VoidLunar.Init gives its
            // ItemTierDef.
            Item.deprecatedTier = (ItemTier)Tiers.VoidLunar.tiername.LunarVoid;

            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            On.RoR2.HoldoutZoneController.Start += IncreaseRadius;
            On.RoR2.CharacterBody.OnInventoryChanged += BuffTeleporter;
            On.RoR2.Stage.BeginServer += BuffTeleporterStart;
            VoidItemAPI.VoidTransformation.CreateTransformation(Item, "FocusConvergence");
        }

        public void BuffTeleporter(On.RoR2.CharacterBody.orig_OnInventoryChanged orig, CharacterBody self)
        {
            // shrineBonusStacks is overwritten, not added to, with the stack count plus the boss
            // group's bonusRewardCount. Example: 2 stacks and 1 bonus reward give 3. Nothing
            // happens if there is no teleporter instance.
            int itemcount = Util.GetItemCountGlobal(Item.itemIndex, true, true);
            if (TeleporterInteraction.instance)
            {
                int bonusRewardCount = TeleporterInteraction.instance.bossGroup.bonusRewardCount;
                TeleporterInteraction.instance.shrineBonusStacks = itemcount + bonusRewardCount;
            }
            orig.Invoke(self);
        }

        public void BuffTeleporterStart(On.RoR2.Stage.orig_BeginServer orig, Stage self)
        {
            // Same value as BuffTeleporter, so a stage where nobody's inventory changes still gets
            // it. It is skipped if no teleporter instance exists yet.
            int itemcount = Util.GetItemCountGlobal(Item.itemIndex, true, true);
            if (TeleporterInteraction.instance)
            {
                int bonusRewardCount = TeleporterInteraction.instance.bossGroup.bonusRewardCount;
                TeleporterInteraction.instance.shrineBonusStacks = itemcount + bonusRewardCount;
            }
            orig.Invoke(self);
        }

        public void IncreaseRadius(On.RoR2.HoldoutZoneController.orig_Start orig, HoldoutZoneController self)
        {

            int count = Util.GetItemCountGlobal(Item.itemIndex, true, true);
  
            if (count > 0)
            {
                // The multiplier is 1.5 for one stack and grows by 0.5 for each extra stack: 3
                // stacks give 1.5 + 1.0 = 2.5. It is applied before the original Start runs.
                self.baseRadius *= 1.5f + (0.5f * (count - 1));
                // Color takes channels in the 0 to 1 range, so the 0 to 255 values are scaled to it.
                self.radiusIndicator.material.color = new Color(155f / 255f, 155f / 255f, 1f, 25f / 255f);
            }
            orig.Invoke(self);
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_VOIDFOCUS_NAME", ItemName);
            LanguageAPI.Add("ITEM_VOIDFOCUS_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_VOIDFOCUS_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_VOIDFOCUS_LORE", ItemLore);
        }
    }
}
