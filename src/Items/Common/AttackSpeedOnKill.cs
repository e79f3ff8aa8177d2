/*
 * Defines a common item that grants attack speed after kills. Init builds the ItemDef, registers
 * its text tokens and the item itself, then subscribes to the global death event. On each death,
 * BoostAttackSpeedOnKill checks the killer's inventory and adds timed stacks of the
 * AttackSpeedOnKillBuff buff. That buff's own stat hook then turns the stack count into attack
 * speed.
 */
using UnityEngine;
using RoR2;
using BepInEx;
using R2API;
using ChaoticItemsMod.Buffs;

namespace ChaoticItemsMod.Items.Common
{
    public class AttackSpeedOnKill : ItemBase
    {
        public string ItemName = "Bloodlust";
        public string ItemPickup = "Gain a decaying boost to <style=cIsUtility>attack speed</style> after <style=cIsDamage>killing</style> an enemy.";
        public string ItemDesc = "On <style=cIsDamage>kill</style>, gain a 35% <style=cStack>(+20% per stack)</style> <style=cIsUtility>attack speed boost</style> that decays over 2.5s";
        public string ItemLore = "there is no lore, what did you expect?";

        /// <summary>
        /// Static so the death handler can read the item's index; its itemIndex is only meaningful
        /// once the item has been registered.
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

            // These token strings must match the keys given to LanguageAPI.Add in AddTokens, or
            // the game shows the raw token instead of the text.
            Item.name = "ITEM_ATTACKSPEEDONKILL_NAME";
            Item.nameToken = "ITEM_ATTACKSPEEDONKILL_NAME";
            Item.descriptionToken = "ITEM_ATTACKSPEEDONKILL_DESC";
            Item.pickupToken = "ITEM_ATTACKSPEEDONKILL_PICKUP";
            Item.loreToken = "ITEM_ATTACKSPEEDONKILL_LORE";
            Item.pickupModelPrefab = ItemModel;
            Item.pickupIconSprite = ItemSprite;
            Item.deprecatedTier = ItemTier.Tier1;
            Item.canRemove = true;
            Item.hidden = false;
            Item.tags = new ItemTag[]
            {
                ItemTag.Damage,
                ItemTag.SprintRelated
            };

            AddTokens();

            ItemAPI.Add(new CustomItem(Item, ItemDisplay));

            GlobalEventManager.onCharacterDeathGlobal += BoostAttackSpeedOnKill;
        }

        public void BoostAttackSpeedOnKill(DamageReport DamageReport)
        {
            // Kills from environmental sources or with no living attacker body carry no inventory
            // to check, so they end here.
            if (!DamageReport.attacker || !DamageReport.attackerBody) { return; };

            if (DamageReport.attackerBody.inventory.GetItemCount(Item.itemIndex) > 0)
            {
                int BuffStacks = DamageReport.attackerBody.inventory.GetItemCount(Item.itemIndex);
                // 2.5 seconds, matching the decay time stated in the description text.
                float BuffDuration = (2f + 0.5f);

                // Adds one timed stack per item held, each capped at that same count: with three
                // items a kill adds three 2.5-second stacks, up to a maximum of three.
                for (int i = 0; i < BuffStacks; i++)
                {
                    DamageReport.attackerBody.AddTimedBuff(
                        AttackSpeedOnKillBuff.Buff, BuffDuration, BuffStacks);
                }
            }

        }

        /// <summary>
        /// Maps each token set on the ItemDef to its display string.
        /// </summary>
        public void AddTokens()

        {
            LanguageAPI.Add("ITEM_ATTACKSPEEDONKILL_NAME", ItemName);
            LanguageAPI.Add("ITEM_ATTACKSPEEDONKILL_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_ATTACKSPEEDONKILL_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_ATTACKSPEEDONKILL_LORE", ItemLore);



        }
    }
}
