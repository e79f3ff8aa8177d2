/*
 * Gives the test classes a shared base: the plug-in is built and woken once in a static field,
 * each test's constructor clears the static world state, and static helpers look up items, pickups
 * and buffs by name and spawn, arm, hit and kill characters. The assembly attribute runs tests one
 * at a time because they all share the catalogs, the plug-in and those static lists.
 */
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChaoticItemsMod.Tests
{
    /// <summary>
    /// Loads the plug-in once through Awake, as the game's loader does, and gives each test an
    /// empty stage on the stand-in.
    /// </summary>
    public abstract class GameTest
    {
        /// <summary>
        /// The field sits on the abstract base, so it is set once for all test classes, and every
        /// test shares the catalogs that Awake filled.
        /// </summary>
        static readonly ChaoticItemsMain Plugin = Load();

        static ChaoticItemsMain Load()
        {
            var plugin = new ChaoticItemsMain();
            plugin.Awake();
            return plugin;
        }

        protected GameTest()
        {
            // Reading Plugin here makes sure Awake has run before a test looks anything up.
            Assert.NotNull(Plugin);
            // Masters, ground nodes and the teleporter are static, so clearing them keeps one
            // test's characters and teleporter out of the next test.
            CharacterMaster.instancesList.Clear();
            TeleportHelper.groundNodes.Clear();
            TeleporterInteraction.instance = null;
        }

        /// <summary>The item registered under ITEM_{key}_NAME.</summary>
        protected static ItemIndex Item(string key) => ItemCatalog.FindItemIndex($"ITEM_{key}_NAME");

        /// <summary>
        /// PickupCatalog.FindPickupIndex maps the item index straight to the pickup value, so an
        /// unknown key gives a pickup with value -1.
        /// </summary>
        protected static PickupIndex Pickup(string key) => PickupCatalog.FindPickupIndex(Item(key));

        /// <summary>
        /// Single fails the test when no buff, or more than one buff, carries the name.
        /// </summary>
        protected static BuffDef Buff(string name) => BuffCatalog.buffDefs.Single(buff => buff.name == name);

        /// <summary>
        /// Gives one timer for each timed-buff entry of that buff, in list order, so a stacked buff
        /// gives several timers.
        /// </summary>
        protected static float[] Timers(CharacterBody body, BuffDef buff) =>
            body.timedBuffs.Where(timed => timed.buffIndex == buff.buffIndex).Select(timed => timed.timer).ToArray();

        /// <summary>
        /// Passing an owner makes the spawned body a minion of that master; the body is placed at
        /// the position with default rotation.
        /// </summary>
        protected static CharacterBody Spawn(TeamIndex team = TeamIndex.Player, Vector3 position = default, CharacterMaster owner = null)
        {
            var master = new GameObject("Master").AddComponent<CharacterMaster>();
            master.teamIndex = team;
            master.minionOwnership.ownerMaster = owner;
            return master.SpawnBody(position, default);
        }

        protected static CharacterBody SpawnWith(string key, int count, TeamIndex team = TeamIndex.Player)
        {
            var body = Spawn(team);
            body.inventory.GiveItem(Item(key), count);
            return body;
        }

        protected static CharacterBody SpawnDrone(CharacterBody owner)
        {
            var drone = Spawn(owner: owner.master);
            // Minion items need both the owner link from Spawn and this Mechanical flag.
            drone.bodyFlags = CharacterBody.BodyFlags.Mechanical;
            return drone;
        }

        protected static void Hit(CharacterBody victim, GameObject attacker, float damage) =>
            victim.healthComponent.TakeDamage(new DamageInfo { attacker = attacker, damage = damage });

        /// <summary>
        /// 1000 damage is far above the 100 health that fresh bodies show in these tests.
        /// </summary>
        protected static void Kill(CharacterBody victim, GameObject attacker) => Hit(victim, attacker, 1000f);
    }
}
