using RoR2;
using R2API;
using System;
using UnityEngine;
using static R2API.RecalculateStatsAPI;
using UnityEngine.AddressableAssets;

namespace ChaoticItemsMod.Items.Void
{
    /// <summary>
    /// Defines a VoidTier2 item that cloaks its holder for one second on each kill and raises
    /// damage and movement speed while cloaked. Init registers the item, a RecalculateStatsAPI stat
    /// hook, a hook on GlobalEventManager.OnCharacterDeath and a void transformation from
    /// MoveSpeedOnKill. Unlike the other items, Item is an instance field here, so only this
    /// instance's hook methods can read it.
    /// </summary>
    public class VoidHarpoon : ItemBase
    {
        public string ItemName = "Ethereal Charm";
        public string ItemDesc = "On Kill, become cloaked for 1 second. While cloaked you deal +100% (+100% per stack) damage and move +40% faster.";
        public string ItemPickup = "Become cloaked on kill, deal bonus damage while cloaked";
        public string ItemLore = $"there is no lore, what did you expect?";

        public ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

            Item.name = "ITEM_VOIDHARPOON_NAME";
            Item.nameToken = "ITEM_VOIDHARPOON_NAME";
            Item.descriptionToken = "ITEM_VOIDHARPOON_DESC";
            Item.pickupToken = "ITEM_VOIDHARPOON_PICKUP";
            Item.loreToken = "ITEM_VOIDHARPOON_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.VoidTier2;
            Item.tags = new[]
            {
                ItemTag.Utility,
                ItemTag.OnKillEffect
            };
            Item.canRemove = true;

            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            GetStatCoefficients += BuffCloak;
            On.RoR2.GlobalEventManager.OnCharacterDeath += CloakOnDeath;
        
            VoidItemAPI.VoidTransformation.CreateTransformation(Item, "MoveSpeedOnKill");
        }

        /// <summary>
        /// Applies only while cloaked and holding at least one stack. The damage bonus added is 1
        /// per stack, so 1 stack adds +1 (+100%) and 2 stacks add +2. Speed always gains +0.4.
        /// </summary>
        public void BuffCloak(CharacterBody body, StatHookEventArgs args)
        {
            if (body.HasBuff(RoR2Content.Buffs.Cloak))
            {
                // Bodies without an inventory are skipped before any count is read.
                if (body.inventory && body.inventory.GetItemCount(Item) > 0)
                {
                    int count = body.inventory.GetItemCount(Item);
                    float damagebonus = 1f * count;
                    // Added to damageMultAdd, so it stacks additively with other sources that use
                    // the same hook.
                    args.damageMultAdd += damagebonus;
                    args.moveSpeedMultAdd += 0.4f;
                }
            }
        }

        public void CloakOnDeath(On.RoR2.GlobalEventManager.orig_OnCharacterDeath orig, GlobalEventManager self, DamageReport report)
        {
            // Deaths without an attacker, attacker body or attacker inventory are ignored.
            if (report.attacker && report.attackerBody && report.attackerBody.inventory)
            {
                if (report.attackerBody.inventory.GetItemCount(Item) > 0)
                {
                    // Added before the original death handling runs, and only for attackers
                    // holding at least one stack. Stack count does not change the one-second
                    // duration.
                    report.attackerBody.AddTimedBuff(RoR2Content.Buffs.Cloak, 1);
                }
            }
            // The original always runs, whether or not the cloak was applied.
            orig(self, report);
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_VOIDHARPOON_NAME", ItemName);
            LanguageAPI.Add("ITEM_VOIDHARPOON_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_VOIDHARPOON_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_VOIDHARPOON_LORE", ItemLore);
        }
    }
}
