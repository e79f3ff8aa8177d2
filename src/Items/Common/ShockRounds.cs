/*
 * Defines a common item that lets its holder's mechanical minions stun what they hit. Init builds
 * and registers the ItemDef and tokens, then wraps the server's damage-dealt handler. For each
 * damage report, ShockChance looks for a mechanical attacker owned by another master, reads that
 * owner's item count, rolls against it, and on success forces the victim's state machine into a
 * shock state. The wrapped original handler is called afterwards, so normal damage processing
 * still runs.
 */
using UnityEngine;
using RoR2;
using BepInEx;
using R2API;
using EntityStates;
using On.EntityStates.BrotherMonster;

namespace ChaoticItemsMod.Items.Common
{
    public class ShockRounds : ItemBase
    {
        public string ItemName = "Faulty Capacitor";
        public string ItemDesc = "5% (+5% per stack) chance for mechanical allies to shock targets for 5 seconds on hit.";
        public string ItemPickup = "Mechanical allies have a chance to shock enemies.";
        public string ItemLore = "there is no lore, what did you expect?";

        public static ItemDef Item;

        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict();

        public override void Init()
        {
            {
                Item = ScriptableObject.CreateInstance<ItemDef>();

                ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
                ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");

                Item.name = "ITEM_SHOCKROUNDS_NAME";
                Item.nameToken = "ITEM_SHOCKROUNDS_NAME";
                Item.descriptionToken = "ITEM_SHOCKROUNDS_DESC";
                Item.pickupToken = "ITEM_SHOCKROUNDS_PICKUP";
                Item.loreToken = "ITEM_SHOCKROUNDS_LORE";
                Item.pickupIconSprite = ItemSprite;
                Item.pickupModelPrefab = ItemModel;
                Item.hidden = false;
                Item.deprecatedTier = ItemTier.Tier1;
                Item.tags = new ItemTag[] { ItemTag.Utility, ItemTag.OnKillEffect };
                Item.canRemove = true;

                ItemAPI.Add(new CustomItem(Item, ItemDisplay));

                AddTokens();

                // A hook on GlobalEventManager.ServerDamageDealt replaces the method, so the
                // handler has to call orig itself.
                On.RoR2.GlobalEventManager.ServerDamageDealt += ShockChance;

            }
        }

        public void ShockChance(On.RoR2.GlobalEventManager.orig_ServerDamageDealt orig, DamageReport report)

        {
            if (report.attacker && report.attackerBody)
            {
                // Only mechanical attackers can shock, so the holder's own hits never trigger it.
                if (report.attackerBody.bodyFlags.HasFlag(CharacterBody.BodyFlags.Mechanical))
                {
                    // The item count is read from the minion's owner, not from the minion, so the
                    // holder's stacks apply to every mechanical ally they own.
                    if (report.attackerBody.master.minionOwnership && report.attackerBody.master.minionOwnership.ownerMaster)
                    {
                        CharacterMaster owner = report.attackerBody.master.minionOwnership.ownerMaster;
                        Inventory inventory = owner.inventory;
                        // Five percent per item: three items give a 15% roll.
                        int ShockPercent = inventory.GetItemCount(ShockRounds.Item) * 5;
                        if (ShockPercent > 0)
                        {
                            if (Util.CheckRoll(ShockPercent, owner))
                            {
                                Debug.Log("this ran");
                                ShockState shock = new ShockState();
                                shock.shockDuration = 2.5f;
                                // Setting an interrupt state at Pain priority replaces the
                                // victim's current state with the shock state.
                                report.victim.body.GetComponent<EntityStateMachine>().SetInterruptState(shock, InterruptPriority.Pain);
                            }
                        }
                    }
                }
            }
            // Runs for every report, whether the roll succeeded or not, so the original damage
            // handling is never skipped.
            orig(report);
        }

        public void AddTokens() //own method for the reption of the language alias things.

        {
            LanguageAPI.Add("ITEM_SHOCKROUNDS_NAME", ItemName);
            LanguageAPI.Add("ITEM_SHOCKROUNDS_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_SHOCKROUNDS_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_SHOCKROUNDS_LORE", ItemLore);

        }
    }
}
