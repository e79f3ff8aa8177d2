/*
 * Registers a hidden, non-stacking buff and hooks stat recalculation so that, while a body has it,
 * six stat multipliers grow with the body's count of the VoidPauldron item. The same hook also
 * shuffles four of the body's base stats each time it runs.
 */
using System;
using System.Collections.Generic;
using RoR2;
using UnityEngine;
using R2API;
using BepInEx;
using System.Linq;
using HG;
using On;

namespace ChaoticItemsMod.Buffs
{
    internal class VoidPauldronTimer : BuffBase
    {
        public static BuffDef Buff;
        public string BuffName = "Voidflux Recharge";

        public override void Init()
        {
            Buff = ScriptableObject.CreateInstance<BuffDef>();
            Buff.name = BuffName;
            Buff.canStack = false;
            Buff.buffColor = new Color(1.5f, 1.5f, 1.5f);
            Buff.iconSprite = Resources.Load<Sprite>("Textures/MedKit/texBuffMedKitHealIcon");
            Buff.isDebuff = false;
            Buff.eliteDef = null;
            Buff.isHidden = true;
            ContentAddition.AddBuffDef(Buff);

            RecalculateStatsAPI.GetStatCoefficients += BuffStats;
        }

        /// <summary>
        /// One generator per instance, shared by every BuffStats call, which supplies the shuffle
        /// keys.
        /// </summary>
        private System.Random rng = new System.Random();

        public void BuffStats(
            CharacterBody player,
            RecalculateStatsAPI.StatHookEventArgs args)
        {
            if (player.HasBuff(Buff))
            {
                int ItemCount = player.inventory.GetItemCount(Items.Void.VoidPauldron.Item) ;
                // One item gives 1.25 and each extra item adds 0.25, so three items give 1.25 +
                // 0.25 * 2 = 1.75.
                float Boost = 1.25f + (0.25f * (ItemCount - 1));
                args.regenMultAdd += Boost;
                args.attackSpeedMultAdd += Boost;
                args.damageMultAdd += Boost;
                args.shieldMultAdd += Boost;
                args.healthMultAdd += Boost;
                args.moveSpeedMultAdd += Boost;

                

                List<float> baseStats = new List<float>()
                {
                    player.baseAttackSpeed, player.baseDamage, player.baseMaxHealth, player.baseRegen
                };

                // Ordering by a fresh random key per element gives a random permutation of the
                // four values, which are then written back in that order.
                List<float> scrambled = baseStats.OrderBy(a => rng.Next()).ToList();

                player.baseAttackSpeed = scrambled[0];
                player.baseDamage = scrambled[1];
                player.baseMaxHealth = scrambled[2];
                player.baseRegen = scrambled[3];


            }

        }
    }
}
