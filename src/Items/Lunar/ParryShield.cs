/*
 * Defines an equipment whose activation gives the user a parry buff for 0.2 seconds, plus a damage
 * hook that turns any hit landing during that buff back on the attacker. Activation is handled in
 * EquipmentSlot.PerformEquipmentAction, which passes every other equipment to the game. The parry
 * check runs in HealthComponent.TakeDamage before the game applies the hit. The two hooks share
 * only ChaoticItemsMod.Buffs.ParryBuff.Buff, which must exist before either fires.
 */
using R2API;
using BepInEx.Configuration;
using RoR2;
using UnityEngine;
using EntityStates;
using System;
using RoR2.Networking;
using UnityEngine.Networking;
using static R2API.DirectorAPI;
using HG;
using RoR2.Projectile;
using static R2API.RecalculateStatsAPI;
using RoR2.UI;
using R2API.Utils;
using System.Security.Permissions;
using System.Security;
using MonoMod.RuntimeDetour;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;
using VoidItemAPI;

// TOKEN FORMAT: ITEM_ParryShield_NAME | ITEM_ParryShield_PICKUP | ITEM_ParryShield_DESC | ITEM_ParryShield_LORE |
/// <summary>
/// <para>Reinforced Plating</para>
/// <para>Tier: Equipment</para>
/// <para>Methodology: Pressing "parry" will negate damage taken in the next 0.2 seconds, and damage the attacker.</para>
/// </summary>
namespace ChaoticItemsMod.Items.Lunar
{    
    public class ParryShield : ItemBase
    {
        public string ItemName    = "Reinforced Plating";
        public string ItemPickup  = "If used before taking damage, parry the attack, negating it and damaging the attacker.";
        public string ItemDesc    = "If used within 0.2 seconds before taking damage, <style=cIsDamage>parry</style> the attack. Parries negate all damage, and <c=IsDamage>damage the attacker</style>.";
        public string ItemLore    = "there is no lore, what did you expect?";
        /// <summary>
        /// Static so both hooks can compare against it; null until Init runs.
        /// </summary>
        public static EquipmentDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<EquipmentDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = "ITEM_ParryShield_NAME";
            Item.nameToken = "ITEM_ParryShield_NAME";
            Item.descriptionToken = "ITEM_ParryShield_DESC";
            Item.pickupToken = "ITEM_ParryShield_PICKUP";
            Item.loreToken = "ITEM_ParryShield_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            // Three seconds between uses.
            Item.cooldown = 3f;
            // Left out of the pool of equipment that is swapped in at random.
            Item.enigmaCompatible = false;
            // Never fired by effects that trigger random equipment, so it goes off only when its
            // holder uses it.
            Item.canBeRandomlyTriggered = false;
            AddTokens();
            R2API.ContentAddition.AddEquipmentDef(Item);          
            On.RoR2.EquipmentSlot.PerformEquipmentAction += Activate;
            On.RoR2.HealthComponent.TakeDamage += Parry;
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_ParryShield_NAME", ItemName);
            LanguageAPI.Add("ITEM_ParryShield_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_ParryShield_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_ParryShield_LORE", ItemLore);
        }

        public bool Activate(On.RoR2.EquipmentSlot.orig_PerformEquipmentAction orig, EquipmentSlot self, EquipmentDef def)
        {
            // Any other equipment, or a slot with no body, falls through to the game's own action.
            if (self.characterBody && def == Item)
            {
                // The third argument caps the buff at one stack.
                self.characterBody.AddTimedBuff(ChaoticItemsMod.Buffs.ParryBuff.Buff, 0.2f, 1);
                // Returning true reports a successful use, so the slot starts its cooldown.
                return true;
            }
            else
            {
                return orig.Invoke(self, def);
            }
        }

        public void Parry(On.RoR2.HealthComponent.orig_TakeDamage orig, HealthComponent self, DamageInfo info)
        {
            // Hits with no attacker, or from an attacker without a CharacterBody, skip the parry
            // and go straight to the game.
            if (info.attacker && info.attacker.GetComponent<CharacterBody>()) 
            {                
                if (self.body && self.body.HasBuff(ChaoticItemsMod.Buffs.ParryBuff.Buff)) 
                {
                    // The same DamageInfo is passed to the attacker, so it takes identical values,
                    // but with no attacker named, so the reflected hit is never parried back. This
                    // happens before rejected is set on it.
                    HealthComponent attackerHealth = info.attacker.GetComponent<CharacterBody>().healthComponent;
                    info.attacker = null;
                    attackerHealth.TakeDamage(info);
                    // Marked rejected after the reflection, so the game still runs its damage code
                    // for the parried body but treats the hit as blocked.
                    info.rejected = true;
                }
            }
            // The game's handler runs for every hit, parried or not.
            orig.Invoke(self, info);
        }
    }
}
