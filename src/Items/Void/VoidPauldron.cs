/*
 * Defines a VoidLunar-tier item whose holder is kept under a repeating timed VoidPauldronTimer
 * buff. VoidItemAPI links it as the void form of two named items. Init needs Tiers.VoidLunar.tier
 * to be set. Its FixedUpdate hook adds a new timer whenever the previous one has expired, so the
 * cycle repeats for as long as the item is held.
 */
using System;
using RoR2;
using UnityEngine;
using R2API;
using ChaoticItemsMod.Buffs;

namespace ChaoticItemsMod.Items.Void
{
    public class VoidPauldron : ItemBase
    {
        public string ItemName = "Voidflux Pauldron";
        public string ItemDesc = "Gain a 25% <style=cStack>(+25% per stack)</style> boost to ALL stats. <style=cDeath>Every 10 <style=cStack>(-25% per stack)</style> seconds, shuffle ALL of your stats.</style>";
        public string ItemPickup = "Gain a boost to ALL stats... <style=cDeath>but shuffle them every 10 seconds.</style>";
        public string ItemLore = $"there is no lore, what did you expect?";

        public static ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

            Item.name = "ITEM_VOIDPAULDRON_NAME";
            Item.nameToken = "ITEM_VOIDPAULDRON_NAME";
            Item.descriptionToken = "ITEM_VOIDPAULDRON_DESC";
            Item.pickupToken = "ITEM_VOIDPAULDRON_PICKUP";
            Item.loreToken = "ITEM_VOIDPAULDRON_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.canRemove = true;
            Item.tags = new[]
            {
                ItemTag.OnKillEffect,
                ItemTag.BrotherBlacklist
            };
            Item.deprecatedTier = (ItemTier)Tiers.VoidLunar.tiername.LunarVoid;
            Item._itemTierDef = Tiers.VoidLunar.tier;
            // The hook is attached before the item is added; it only reads Item when bodies update
            // during a run.
            On.RoR2.CharacterBody.FixedUpdate += GiveBuff;

            ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            AddTokens();
            VoidItemAPI.VoidTransformation.CreateTransformation(Item, "HalfAttackSpeedHalfCooldowns", "HalfSpeedDoubleHealth");
        }
        public void GiveBuff(On.RoR2.CharacterBody.orig_FixedUpdate orig, CharacterBody self)
        {
            if (self.inventory)
            {
                if (self.inventory.GetItemCount(Item) > 0)
                {
                    // A new timer is added only after the previous one has expired, so its length
                    // is fixed when it starts. Stacks gained mid-timer take effect on the next
                    // cycle.
                    if (!self.HasBuff(VoidPauldronTimer.Buff))
                    {
                        // Duration is 10 × 0.75^(stacks - 1) seconds. One stack gives 10 s, two give
                        // 7.5 s and four about 4.22 s. The value shrinks with each stack but
                        // never reaches zero.
                        float buffdur = 10f * (float)Math.Pow(0.75, self.inventory.GetItemCount(Item) - 1);
                        self.AddTimedBuff(VoidPauldronTimer.Buff, buffdur);
                    }
                }
            }
            // The original FixedUpdate runs after the timer check, on every body.
            orig.Invoke(self);
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_VOIDPAULDRON_NAME", ItemName);
            LanguageAPI.Add("ITEM_VOIDPAULDRON_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_VOIDPAULDRON_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_VOIDPAULDRON_LORE", ItemLore);
        }
    }
}
