/*
 * Defines an uncommon item that makes its holder emit a damaging pulse around itself on a timer.
 * The CharacterBody.Update hook fires a blast and a matching shock effect whenever the holder
 * lacks the PulseTurretTimer buff, then adds that buff for five seconds. The buff's lifetime is
 * therefore the gap between pulses. The blast radius grows by a quarter of its base per copy.
 */
using R2API;
using BepInEx.Configuration;
using RoR2;
using UnityEngine;
using System;
using UnityEngine.Networking;
using static R2API.RecalculateStatsAPI;
using static R2API.DirectorAPI;
using static RoR2.DotController;
using EntityStates.CaptainSupplyDrop;
using static On.RoR2.TeleporterInteraction;
using VoidItemAPI;

namespace ChaoticItemsMod.Items.Uncommon
{
    class PulseTurret : ItemBase
    {
        public string ItemName    = "Voltage Regulator";
        public string ItemDesc    = "Every 10 seconds fire off an electric pulse that shocks enemies in a 2m (+25% per stack) radius.";
        public string ItemPickup  = "Periodically emit shockwaves.";
        public string ItemLore    = "there is no lore, what did you expect?";
        /// <summary>
        /// An instance field, unlike the other item defs; the hook is an instance method, so it
        /// reads the Item of the instance that ran Init.
        /// </summary>
        public ItemDef Item;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public float radius = 5f;

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = "ITEM_PULSETURRET_NAME";
            Item.nameToken = "ITEM_PULSETURRET_NAME";
            Item.descriptionToken = "ITEM_PULSETURRET_DESC";
            Item.pickupToken = "ITEM_PULSETURRET_PICKUP";
            Item.loreToken = "ITEM_PULSETURRET_LORE";                       
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.Tier2;
            Item.tags = new ItemTag[]
            {
                ItemTag.Damage,
                ItemTag.AIBlacklist
            };
            Item.canRemove = true;
            AddTokens();
            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            // Update runs every frame, so the buff check, not the hook's rate, is what limits
            // pulses.
            On.RoR2.CharacterBody.Update += Shock;
        }

        public void Shock(On.RoR2.CharacterBody.orig_Update orig, RoR2.CharacterBody self)
        {
            // The original update runs first, so the body's own per-frame work happens before the
            // pulse check. Only the server fires pulses and holds the timer buff.
            orig.Invoke(self);
            if (!NetworkServer.active || !self.inventory)
            {
                return;
            }
            if (self.inventory.GetItemCount(Item) > 0)
            {
                int stacking = self.inventory.GetItemCount(Item);
                if (!self.HasBuff(ChaoticItemsMod.Buffs.PulseTurretTimer.Buff))
                {
                    BlastAttack Strike = new BlastAttack();
                    // A flat base damage of 1, not scaled by the holder's damage.
                    Strike.baseDamage = 1f;
                    // The damage type is cast from an integer into the DamageType flags.
                    Strike.damageType = (DamageType)16779264;
                    // 2 m times (1 + 0.25 per copy): one copy gives 2.5, two give 3, four give 4.
                    Strike.radius = 2f * (1 + (0.25f * stacking));
                    // No attacker is credited with the hit.
                    Strike.attacker = null;
                    // No falloff, so every target in the radius takes the full base damage.
                    Strike.falloffModel = BlastAttack.FalloffModel.None;
                    Strike.position = self.transform.position;
                    // The holder's team becomes the blast's team.
                    Strike.teamIndex = self.teamComponent.teamIndex;
                    Strike.Fire();
                    // The effect scale repeats the blast radius formula so the visual matches the
                    // hit area. With transmit true the server sends it to the clients too.
                    EffectManager.SpawnEffect(ShockZoneMainState.shockEffectPrefab, new EffectData
                    {
                        origin = self.transform.position,
                        scale = 2f * (1 + (0.25f * stacking))
                    }, transmit: true);
                    // Added only when absent, so it never stacks; the next pulse waits about five
                    // seconds.
                    self.AddTimedBuff(ChaoticItemsMod.Buffs.PulseTurretTimer.Buff, 5);
                }
            }
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_PULSETURRET_NAME", ItemName);
            LanguageAPI.Add("ITEM_PULSETURRET_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_PULSETURRET_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_PULSETURRET_LORE", ItemLore);
        }
    }
}
