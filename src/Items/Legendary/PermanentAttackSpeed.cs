/*
 * Adds a legendary item whose holder gains attack speed permanently with each kill. Init builds
 * the ItemDef with the mystery placeholder icon and model, registers its text tokens and the item
 * through R2API, then hooks GlobalEventManager.OnCharacterDeath. On each death the hook lets the
 * game's handling run first and finds the attacking body. If that body's inventory holds the item,
 * the hook adds a stack-scaled amount to its baseAttackSpeed.
 */
using RoR2;
using UnityEngine.Networking;
using UnityEngine;
using BepInEx.Configuration;
using static R2API.RecalculateStatsAPI;
using R2API;
using VoidItemAPI;

namespace ChaoticItemsMod.Items.Legendary
{
    public class PermanentAttackSpeed : ItemBase
    {
        /// <summary>
        /// These four strings become the text for the token keys set in Init, through AddTokens.
        /// </summary>
        public string ItemName = "Heroin Mk.2";
        public string ItemDesc = "On Kill, permanently boosts Attack Speed by +0.25% (+0.10% per stack)";
        public string ItemPickup = "Gain a permanent attack speed boost on kill";
        public string ItemLore = "there is no lore, what did you expect?";
        /// <summary>
        /// Set in Init; GiveAttackSpeed reads its itemIndex to count stacks.
        /// </summary>
        public ItemDef Item;
        public Sprite ItemSprite;
        public GameObject ItemModel;
        /// <summary>
        /// Built from null, so no per-character display rules are given.
        /// </summary>
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = "ITEM_PERMANENTATTACKSPEED_NAME";
            Item.nameToken = "ITEM_PERMANENTATTACKSPEED_NAME";
            Item.descriptionToken = "ITEM_PERMANENTATTACKSPEED_DESC";
            Item.pickupToken = "ITEM_PERMANENTATTACKSPEED_PICKUP";
            Item.loreToken = "ITEM_PERMANENTATTACKSPEED_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            // Tier3 is the legendary tier.
            Item.deprecatedTier = ItemTier.Tier3;
            Item.canRemove = true;
            Item.tags = new ItemTag[]
            {
                ItemTag.Damage,
                ItemTag.OnKillEffect
            };
            AddTokens();
            R2API.ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            // Every character death, from any source, now passes through GiveAttackSpeed.
            On.RoR2.GlobalEventManager.OnCharacterDeath += GiveAttackSpeed;
        }

        /// <summary>
        /// The original death handling runs first, so the bonus applies after the kill has been
        /// processed.
        /// </summary>
        public void GiveAttackSpeed(On.RoR2.GlobalEventManager.orig_OnCharacterDeath orig, GlobalEventManager self, DamageReport DamageReport)
        {
            orig.Invoke(self, DamageReport);
            GameObject attackerobject = DamageReport.attacker;
            CharacterBody attacker = DamageReport.attackerBody;
            // Deaths without an attacker body, such as environmental kills, grant nothing.
            if (!attackerobject || !attacker)
            {
                return;
            }
            // The inventory check skips attackers without one, and zero stacks grant nothing. The
            // count is read again below to scale the bonus.
            if (attacker.inventory && attacker.inventory.GetItemCount(Item.itemIndex) > 0)
            {
                // 0.025 for the first stack plus 0.01 for each extra stack. Three stacks add 0.045
                // per kill. The value is added to baseAttackSpeed, so it lasts through stat recalculation.
                attacker.baseAttackSpeed += 0.025f + ((attacker.inventory.GetItemCount(Item.itemIndex) - 1) * 0.01f);
            }
        }

        /// <summary>
        /// Maps each token key used in Init to its field text.
        /// </summary>
        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_PERMANENTATTACKSPEED_NAME", ItemName);
            LanguageAPI.Add("ITEM_PERMANENTATTACKSPEED_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_PERMANENTATTACKSPEED_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_PERMANENTATTACKSPEED_LORE", ItemLore);
        }
    }
}
