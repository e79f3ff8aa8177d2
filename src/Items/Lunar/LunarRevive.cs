/*
 * Turns a death into a revive when the dying body carries this item. One copy is swapped for the
 * spent item, the master respawns near where it died with brief immunity and a revive effect, and
 * its inventory is then restacked at random. All of this happens in a hook on
 * CharacterMaster.OnBodyDeath that lets the game's death handling run first. The hook reads the
 * static Item set in Init and the static item of Items.NoTier.SpentLunarRevive, so both Init
 * methods must have run before a body with this item dies.
 */
using BepInEx.Configuration;
using R2API;
using RoR2;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;
using RoR2.CharacterAI;
using RoR2.Skills;
using UnityEngine;
using static R2API.DirectorAPI;
using static R2API.LoadoutAPI;
using static R2API.RecalculateStatsAPI;
using VoidItemAPI;

namespace ChaoticItemsMod.Items.Lunar
{
    public class LunarRevive : ItemBase
    {
        public static ItemDef Item;
        public string ItemName    = "Heart of Order";
        public string ItemPickup  = "Revive once upon death, <style=cDeath>...but sequence your items.</style> Consumed on use.";
        public string ItemDesc    = "Upon death, be brought back to life 1 <style=cStack>(+1 per stack)</style> times, <style=cDeath>but sequences your items.</style>";
        public string ItemLore    = "there is no lore, what did you expect?";
        public Sprite ItemSprite;
        public GameObject ItemModel;
        public ItemDisplayRuleDict ItemDisplay = new ItemDisplayRuleDict(null);

        public override void Init()
        {
            Item = ScriptableObject.CreateInstance<ItemDef>();
            ItemSprite = Resources.Load<Sprite>("Textures/MiscIcons/texMysteryIcon");
            ItemModel = Resources.Load<GameObject>("Prefabs/PickupModels/PickupMystery");
            Item.name = "ITEM_LUNARREVIVE_NAME";
            Item.nameToken = "ITEM_LUNARREVIVE_NAME";
            Item.descriptionToken = "ITEM_LUNARREVIVE_DESC";
            Item.pickupToken = "ITEM_LUNARREVIVE_PICKUP";
            Item.loreToken = "ITEM_LUNARREVIVE_LORE";
            Item.pickupIconSprite = ItemSprite;
            Item.pickupModelPrefab = ItemModel;
            Item.hidden = false;
            Item.deprecatedTier = ItemTier.Lunar;
            // Set true, so effects that take items away can act on it.
            Item.canRemove = true;
            Item.tags = new ItemTag[]
            {
                ItemTag.Utility
            };
            AddTokens();
            R2API.ItemAPI.Add(new CustomItem(Item, ItemDisplay));
            On.RoR2.CharacterMaster.OnBodyDeath += ReviveOrder;                       
        }

        public void ReviveOrder(On.RoR2.CharacterMaster.orig_OnBodyDeath orig, CharacterMaster self, CharacterBody CharacterBody)
        {
            // The game's death handling runs before the revive, so the respawn below comes after
            // the master has processed the death.
            orig.Invoke(self, CharacterBody);
            if (CharacterBody.inventory)
            {
                Inventory inventory = CharacterBody.inventory;
                // Each death consumes exactly one copy: with three copies the body can die and
                // return three times, and after the count reaches zero its deaths stay final.
                if (inventory.GetItemCount(Item.itemIndex) > 0)
                {
                    inventory.RemoveItem(Item, 1);
                    inventory.GiveItem(Items.NoTier.SpentLunarRevive.Item, 1);
                    // Shows the player the change from this item into its spent form.
                    CharacterMasterNotificationQueue.PushItemTransformNotification(self, Item.itemIndex, Items.NoTier.SpentLunarRevive.Item.itemIndex, CharacterMasterNotificationQueue.TransformationType.Default);
                    Vector3 position = self.deathFootPosition;
                    // A death in an out-of-bounds area makes the death spot itself unsafe, so a
                    // safe destination is searched for the body prefab; if none is found the
                    // result is null and the death spot is used anyway.
                    if (self.killedByUnsafeArea)
                    {
                        Vector3? safePosition = TeleportHelper.FindSafeTeleportDestination(position, self.bodyPrefab.GetComponent<CharacterBody>(), RoR2Application.rng);
                        position = safePosition ?? self.deathFootPosition;
                    }
                    // Faces the new body in a random direction between 0 and 360 degrees about the
                    // vertical axis.
                    self.Respawn(position, Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f));
                    // Gives three seconds of immunity after the respawn.
                    self.GetBody().AddTimedBuff(RoR2.RoR2Content.Buffs.Immune, 3);
                    GameObject effectPrefab = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/HippoRezEffect");
                    if (self.bodyInstanceObject)
                    {
                        foreach (EntityStateMachine entityStateMachine in self.bodyInstanceObject.GetComponents<EntityStateMachine>())
                        {
                            // Each state machine is set to start in its main state rather than its
                            // usual initial state.
                            entityStateMachine.initialStateType = entityStateMachine.mainStateType;
                        }
                        if (effectPrefab)
                        {
                            // Sent with transmit true so clients see the effect too, placed at the
                            // respawn position with the body's rotation.
                            EffectManager.SpawnEffect(effectPrefab, new EffectData
                            {
                                origin = position,
                                rotation = self.bodyInstanceObject.transform.rotation
                            }, true);
                        }
                    }
                    // Restacking runs after the swap, so the consumed copy and the spent item are
                    // already in place when the rest of the inventory is regrouped at random.
                    inventory.ShrineRestackInventory(RoR2Application.rng);
                }
            }
        }

        public void AddTokens()
        {
            LanguageAPI.Add("ITEM_LUNARREVIVE_NAME", ItemName);
            LanguageAPI.Add("ITEM_LUNARREVIVE_DESC", ItemDesc);
            LanguageAPI.Add("ITEM_LUNARREVIVE_PICKUP", ItemPickup);
            LanguageAPI.Add("ITEM_LUNARREVIVE_LORE", ItemLore);
        }
    }
}
