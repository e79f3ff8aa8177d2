/*
 * Defines a lunar item that, on a kill, sometimes gives the killer a random buff or debuff from a
 * fixed list. Init builds and registers the ItemDef and tokens, then wraps the global
 * character-death handler. ApplyRandomBuff first lets the original death handling run, then rolls
 * a flat 5% chance for the killer. If the roll succeeds and the killer holds the item, it draws
 * one entry uniformly from the list and applies it for a duration that grows with the item count.
 * Four entries, Bleeding, Blight, OnFire and Poisoned, also start the matching damage-over-time
 * effect on the killer.
 */
using UnityEngine;
using RoR2;
using BepInEx;
using R2API;
using System;
using System.Collections.Generic;

namespace ChaoticItemsMod.Items.Lunar
{
    public class RandomBuff : ItemBase
    {
        public string ItemName = "Cracked Flask";
        public string ItemDesc = "On Kill, have a 5% chance to gain a random buff or debuff that lasts 3.5s (+2.0s per stack)";
        public string ItemPickup = "Chance to gain a random buff on kill... but have a chance to gain a random debuff aswell";
        public string ItemLore = "there is no lore, what did you expect?";

        /// <summary>
        /// An instance field, unlike the static Item on the other items, so only this handler
        /// instance reads it.
        /// </summary>
        public ItemDef Item;

        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        /// <summary>
        /// Static, so every instance draws from the same generator.
        /// </summary>
        private static System.Random rand = new System.Random();

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();

            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

            Item.name = "ITEM_RANDOMBUFF_NAME";
            Item.nameToken = "ITEM_RANDOMBUFF_NAME";
            Item.descriptionToken = "ITEM_RANDOMBUFF_DESC";
            Item.pickupToken = "ITEM_RANDOMBUFF_PICKUP";
            Item.loreToken = "ITEM_RANDOMBUFF_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.Lunar;
            Item.tags = new ItemTag[] { ItemTag.Utility, ItemTag.OnKillEffect };
            Item.canRemove = true;

            ItemAPI.Add(new CustomItem(Item, ItemDisplay));

            AddTokens();

            On.RoR2.GlobalEventManager.OnCharacterDeath += ApplyRandomBuff;
        }

        public void ApplyRandomBuff(On.RoR2.GlobalEventManager.orig_OnCharacterDeath orig, GlobalEventManager self, DamageReport DamageReport)
        {
            // Calling orig first means the game's normal death processing finishes before any buff
            // is applied.
            orig(self, DamageReport);
            GameObject attacker = DamageReport.attacker;
            CharacterBody buffTarget = DamageReport.attackerBody;

            // Rebuilt on every death, and holds 17 entries, so each has a 1 in 17 chance of being
            // chosen; index 13 picks Bleeding.
            List<BuffDef> buffs = new List<BuffDef>
            {
                RoR2Content.Buffs.Slow80, //slowing
                RoR2Content.Buffs.Immune,
                RoR2Content.Buffs.ArmorBoost,
                RoR2Content.Buffs.AttackSpeedOnCrit,
                RoR2Content.Buffs.ElephantArmorBoost,
                RoR2Content.Buffs.HealingDisabled,
                RoR2Content.Buffs.Nullified, // nullified
                RoR2Content.Buffs.NoCooldowns, //no cds
                RoR2Content.Buffs.Cripple, //slowing
                RoR2Content.Buffs.DeathMark,
                RoR2Content.Buffs.TonicBuff,
                RoR2Content.Buffs.BeetleJuice,
                RoR2Content.Buffs.Blight,
                RoR2Content.Buffs.Bleeding,
                RoR2Content.Buffs.OnFire,
                RoR2Content.Buffs.Poisoned,
                RoR2Content.Buffs.FullCrit,
            };

            if (!attacker || !buffTarget)
            {
                return;
            }
            // The roll uses the killer's master and happens before the item check, so it is made
            // on every kill by a body.
            if (Util.CheckRoll(5f, buffTarget.master))
            {
                if (buffTarget.inventory && buffTarget.inventory.GetItemCount(Item.itemIndex) > 0)
                {
                    int rando = rand.Next(buffs.Count);
                    BuffDef pickedBuff = buffs[rando];
                    // One second per extra item: one item gives 3.5 s and three items give 3.5 + 2
                    // = 5.5 s.
                    float duration = 3.5f + (buffTarget.inventory.GetItemCount(Item.itemIndex) - 1);

                    // For these four debuffs the buff alone deals no damage, so each branch also
                    // starts a damage-over-time effect of the same duration, with the killer as
                    // both attacker and victim.
                    if (pickedBuff == RoR2Content.Buffs.Bleeding)//if you weren't paying attention, this is just direct casts to allow bleeds/void blight/burn to also apply the damage type
                    {
                        buffTarget.AddTimedBuff(pickedBuff, duration);
                        // The final 1f is the damage multiplier for the effect.
                        DotController.InflictDot(DamageReport.attacker, DamageReport.attacker, DotController.DotIndex.Bleed, duration, 1f);
                        return;
                    }
                    else if (pickedBuff == RoR2Content.Buffs.Blight)
                    {
                        buffTarget.AddTimedBuff(pickedBuff, duration);
                        DotController.InflictDot(DamageReport.attacker, DamageReport.attacker, DotController.DotIndex.Blight, duration, 1f);
                        return;
                    }
                    else if (pickedBuff == RoR2Content.Buffs.OnFire)
                    {
                        buffTarget.AddTimedBuff(pickedBuff, duration);
                        DotController.InflictDot(DamageReport.attacker, DamageReport.attacker, DotController.DotIndex.Burn, duration, 1f);
                        return;
                    }
                    else if (pickedBuff == RoR2Content.Buffs.Poisoned)
                    {
                        buffTarget.AddTimedBuff(pickedBuff, duration);
                        DotController.InflictDot(DamageReport.attacker, DamageReport.attacker, DotController.DotIndex.Poison, duration, 1f);
                        return;
                    }
                    else
                    {
                        // The remaining 13 entries only receive the timed buff.
                        buffTarget.AddTimedBuff(pickedBuff, duration);

                    }

                }
            }
        }

        /// <summary>
        /// Registers the display strings under the same token keys that Init assigns to the
        /// ItemDef.
        /// </summary>
        public void AddTokens()

        {
            LanguageAPI.Add("ITEM_RANDOMBUFF_NAME", ItemName);
            LanguageAPI.Add("ITEM_RANDOMBUFF_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_RANDOMBUFF_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_RANDOMBUFF_LORE", ItemLore);
        }
    }
}
