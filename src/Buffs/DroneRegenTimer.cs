/*
 * Creates and registers a single non-stacking, visible buff definition that other code can
 * reference through the static Buff field.
 */
using RoR2;
using UnityEngine;
using R2API;
using BepInEx;

namespace ChaoticItemsMod.Buffs
{
    internal class DroneRegenTimer : BuffBase
    {
        public static BuffDef Buff;
        public string BuffName = "Drone Healing";

        public override void Init()
        {
            Buff = ScriptableObject.CreateInstance<BuffDef>();
            Buff.name = BuffName;
            // Non-stacking, so the body carries this buff as present or absent rather than as a
            // count.
            Buff.canStack = false;
            Buff.buffColor = new Color(1.5f, 1.5f, 1.5f);
            Buff.iconSprite = Resources.Load<Sprite>("Textures/MedKit/texBuffMedKitHealIcon");
            Buff.isDebuff = false;
            Buff.eliteDef = null;
            ContentAddition.AddBuffDef(Buff);

        }
    }
}
