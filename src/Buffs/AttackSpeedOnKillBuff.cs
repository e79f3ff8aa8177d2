/*
 * Defines a stacking buff and turns its stack count into added base attack speed. Init creates and
 * registers the BuffDef, then subscribes BoostAttackSpeed to stat recalculation, so the bonus is
 * applied whenever a buffed body's stats are recomputed.
 */
using UnityEngine;
using RoR2;
using BepInEx;
using R2API;

namespace ChaoticItemsMod.Buffs
{
    public class AttackSpeedOnKillBuff : BuffBase
    {
        /// <summary>
        /// Static so the on-kill item can apply this same BuffDef; it stays null until Init has
        /// run.
        /// </summary>
        public static BuffDef Buff;
        public string BuffName = "Attack Speed Up";

        public override void Init()
        {
            Buff = ScriptableObject.CreateInstance<BuffDef>();
            Buff.name = BuffName;
            Buff.canStack = true;
            Buff.buffColor = new Color(1.5f, 1.5f, 1.5f);
            Buff.iconSprite = UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<Sprite>("RoR2/Base/Bandolier/texBandolierIcon.png").WaitForCompletion();
            Buff.isDebuff = false;
            Buff.eliteDef = null;

            ContentAddition.AddBuffDef(Buff);


            RecalculateStatsAPI.GetStatCoefficients += BoostAttackSpeed;

        }

        public void BoostAttackSpeed(
            CharacterBody CharacterBody,
            RecalculateStatsAPI.StatHookEventArgs arguments)
        {
            if (CharacterBody.HasBuff(Buff))
            {
                // The first stack gives 35% and each further stack gives 20%: three stacks give
                // 0.35 + 0.20 * 2 = 0.75.
                int BuffStacks = CharacterBody.GetBuffCount(Buff) - 1;
                float AttackSpeedBonus = (0.35f + (0.20f * BuffStacks));
                arguments.baseAttackSpeedAdd += AttackSpeedBonus;

            }

        }
    }
}
