/*
 * Creates and registers a non-stacking buff that is hidden from the buff display, exposed through
 * the static Buff field.
 */
using RoR2;
using UnityEngine;
using R2API;
using BepInEx;

namespace ChaoticItemsMod.Buffs
{
    internal class PulseTurretTimer : BuffBase
    {
        public static BuffDef Buff;
        public string BuffName = "Shockwave Cooldown";

        public override void Init()
        {
            Buff = ScriptableObject.CreateInstance<BuffDef>();
            Buff.name = BuffName;
            Buff.canStack = false;
            Buff.buffColor = new Color(1.5f, 1.5f, 1.5f);
            Buff.iconSprite = Resources.Load<Sprite>("Textures/MedKit/texBuffMedKitHealIcon");
            Buff.isDebuff = false;
            Buff.eliteDef = null;
            // Hidden buffs do not show on the buff bar, so this can work as an unseen cooldown
            // marker.
            Buff.isHidden = true;
            ContentAddition.AddBuffDef(Buff);
        }
    }
}
