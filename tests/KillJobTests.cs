/*
 * Checks the effects that the plug-in's items and its equipment start on a kill, a death or a hit.
 * Each test spawns bodies with items, kills or hits them, and reads back the timed buffs, stats,
 * entity states, DoT stacks and inventories that result. Random effects are pinned down by high
 * luck or by repeating the kill many times.
 */
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2;
using UnityEngine;
using Xunit;

namespace ChaoticItemsMod.Tests
{
    /// <summary>Jobs started by kills, deaths, hits and the equipment.</summary>
    public class KillJobTests : GameTest
    {
        [Fact]
        public void BloodlustKillGivesAStackPerItemFor2Point5Seconds()
        {
            var killer = SpawnWith("ATTACKSPEEDONKILL", 3);
            Kill(Spawn(TeamIndex.Monster), killer.gameObject);
            Kill(Spawn(TeamIndex.Monster), killer.gameObject);
            // Two kills still leave three entries, each at the full 2.5 s, so the stack count does
            // not grow past the three items held.
            Assert.Equal(new[] { 2.5f, 2.5f, 2.5f }, Timers(killer, Buff("Attack Speed Up")));
        }

        [Fact]
        public void HeroinKillRaisesAttackSpeedByAQuarterPercentAndATenthPerFurtherItem()
        {
            var killer = SpawnWith("PERMANENTATTACKSPEED", 3);
            float before = killer.attackSpeed;
            Kill(Spawn(TeamIndex.Monster), killer.gameObject);
            Kill(Spawn(TeamIndex.Monster), killer.gameObject);
            // RecalculateStats is needed because the kills change the base value and attackSpeed
            // is only derived on recalculation.
            killer.RecalculateStats();
            // Worked number: three items give 0.025 + 2 × 0.01 = 0.045 per kill, so two kills add
            // 0.09; the last argument is the decimal precision of the comparison.
            Assert.Equal(before + 2 * 0.045f, killer.attackSpeed, 5);
        }

        [Fact]
        public void CrackedFlaskKillGivesOneListedBuffAndTheDotOfADamagingOne()
        {
            var dots = new Dictionary<BuffDef, DotController.DotIndex>
            {
                [RoR2Content.Buffs.Bleeding] = DotController.DotIndex.Bleed,
                [RoR2Content.Buffs.Blight] = DotController.DotIndex.Blight,
                [RoR2Content.Buffs.OnFire] = DotController.DotIndex.Burn,
                [RoR2Content.Buffs.Poisoned] = DotController.DotIndex.Poison,
            };
            int dotsSeen = 0;
            for (int kill = 0; kill < 100; kill++)
            {
                var killer = SpawnWith("RANDOMBUFF", 2);
                // Luck this high lets the item's chance roll pass, and the assertions below expect
                // exactly one buff on every kill.
                killer.master.luck = 1000f;
                Kill(Spawn(TeamIndex.Monster), killer.gameObject);

                var buff = Assert.Single(killer.timedBuffs);
                Assert.Equal(4.5f, buff.timer);
                var picked = BuffCatalog.buffDefs[(int)buff.buffIndex];
                // The list holds every buff field in RoR2Content.Buffs except Cloak, so Cloak must
                // never be picked.
                Assert.Contains(picked.name, new[] { "Slow80", "Immune", "ArmorBoost", "AttackSpeedOnCrit", "ElephantArmorBoost", "HealingDisabled", "Nullified",
                    "NoCooldowns", "Cripple", "DeathMark", "TonicBuff", "BeetleJuice", "Blight", "Bleeding", "OnFire", "Poisoned", "FullCrit" });
                var dot = killer.GetComponent<DotController>();
                // Only the four buffs in the dots map come with a DotController; any other pick
                // must leave the killer without one.
                if (!dots.ContainsKey(picked))
                {
                    Assert.Null(dot);
                    continue;
                }
                var stack = Assert.Single(dot.dotStackList);
                // The DoT counts the killer itself as its attacker and lasts the same 4.5 s as the
                // buff.
                Assert.Equal((dots[picked], killer.gameObject, 4.5f), (stack.dotIndex, stack.attackerObject, stack.timer));
                dotsSeen++;
            }
            // Four of the seventeen choices are damaging, so 100 random picks are expected to
            // reach the DoT branch at least once.
            Assert.NotEqual(0, dotsSeen);
        }

        [Fact]
        public void EtherealCharmKillCloaksTheKillerForOneSecond()
        {
            var killer = SpawnWith("VOIDHARPOON", 2);
            Kill(Spawn(TeamIndex.Monster), killer.gameObject);
            Assert.Equal(new[] { 1f }, Timers(killer, RoR2Content.Buffs.Cloak));
        }

        [Fact]
        public void HeartOfOrderRevivesAtTheDeathSpotOrASafeSpotAndRestacksTheInventory()
        {
            var body = Spawn(position: new Vector3(1, 2, 3));
            var master = body.master;
            master.inventory.GiveItem(Item("LUNARREVIVE"), 2);
            master.inventory.GiveItem(Item("JUMPHEIGHT"), 1);
            master.inventory.GiveItem(Item("ATTACKSPEEDONKILL"), 2);
            // A null attacker means the death comes from no body, so only the revive item acts
            // here.
            Kill(body, null);

            var revived = master.GetBody();
            Assert.NotSame(body, revived);
            Assert.True(revived.healthComponent.alive);
            Assert.Equal(new Vector3(1, 2, 3), revived.transform.position);
            Assert.Equal(new[] { 3f }, Timers(revived, RoR2Content.Buffs.Immune));
            // Every state machine on the new body must start back in its initial state.
            Assert.All(revived.gameObject.GetComponents<EntityStateMachine>(), machine => Assert.Equal(machine.mainStateType, machine.initialStateType));
            Assert.Equal((Item("LUNARREVIVE"), Item("SPENTLUNARREVIVE"), CharacterMasterNotificationQueue.TransformationType.Default),
                master.GetComponent<CharacterMasterNotificationQueue>().itemTransformations.Single());
            Assert.Equal((1, 1), (master.inventory.GetItemCount(Item("LUNARREVIVE")), master.inventory.GetItemCount(Item("SPENTLUNARREVIVE"))));
            var tier1 = new[] { master.inventory.GetItemCount(Item("JUMPHEIGHT")), master.inventory.GetItemCount(Item("ATTACKSPEEDONKILL")) };
            Assert.Equal(3, tier1.Sum());
            // The three tier-1 stacks (1 + 2) keep their total but all end up on one of the two
            // items, so the other count is 0.
            Assert.Contains(0, tier1);

            // After a death marked as an unsafe area, the body revives at a ground node from
            // TeleportHelper instead of at the death spot.
            master.killedByUnsafeArea = true;
            TeleportHelper.groundNodes.Add(new Vector3(10, 0, 0));
            Kill(revived, null);
            Assert.Equal(new Vector3(10, 0, 0), master.GetBody().transform.position);
            Assert.Equal((0, 2), (master.inventory.GetItemCount(Item("LUNARREVIVE")), master.inventory.GetItemCount(Item("SPENTLUNARREVIVE"))));

            var last = master.GetBody();
            Kill(last, null);
            // With no unspent revive left, the master keeps its dead body and no new one appears.
            Assert.Same(last, master.GetBody());
        }

        [Fact]
        public void FaultyCapacitorLetsAMechanicalMinionShockItsTargetWhileTheHitLands()
        {
            var owner = SpawnWith("SHOCKROUNDS", 20);
            var victim = Spawn(TeamIndex.Monster);
            var machine = victim.GetComponent<EntityStateMachine>();
            Hit(victim, owner.gameObject, 10f);
            // A hit from the item holder itself queues no shock; only a hit from a mechanical
            // minion triggers it.
            Assert.Null(machine.nextState);

            Hit(victim, SpawnDrone(owner).gameObject, 10f);
            Assert.Equal(2.5f, Assert.IsType<ShockState>(machine.nextState).shockDuration);
            // Both 10-damage hits still land, so health drops from 100 to 80 while the shock is
            // queued.
            Assert.Equal(80f, victim.healthComponent.health);
        }

        [Fact]
        public void ReinforcedPlatingParriesHitsFromBodiesForAFifthOfASecond()
        {
            var holder = Spawn();
            var attacker = Spawn(TeamIndex.Monster);
            Assert.True(holder.GetComponent<EquipmentSlot>().PerformEquipmentAction(EquipmentCatalog.equipmentDefs.Single()));
            Assert.Equal(new[] { 0.2f }, Timers(holder, Buff("Guarded")));

            Hit(holder, attacker.gameObject, 30f);
            // The parried 30 damage goes back to the attacker, 100 to 70, and the holder keeps
            // full health.
            Assert.Equal((100f, 70f), (holder.healthComponent.health, attacker.healthComponent.health));
            attacker.AddTimedBuff(Buff("Guarded"), 0.2f, 1);
            Hit(holder, attacker.gameObject, 30f);
            // Guarded on the attacker does not stop the damage coming back, so the attacker drops
            // again from 70 to 40.
            Assert.Equal((100f, 40f), (holder.healthComponent.health, attacker.healthComponent.health));

            var other = ScriptableObject.CreateInstance<EquipmentDef>();
            var user = Spawn();
            // Any other equipment def is refused: the action reports false and no Guarded buff is
            // added.
            Assert.False(user.GetComponent<EquipmentSlot>().PerformEquipmentAction(other));
            Assert.Empty(user.timedBuffs);
        }

        [Fact]
        public void KillsWithoutAnAttackerBodyGrantNothingAndHitsWithoutAnAttackerAreNotParried()
        {
            var holder = Spawn();
            foreach (var key in new[] { "ATTACKSPEEDONKILL", "PERMANENTATTACKSPEED", "RANDOMBUFF", "VOIDHARPOON" }) holder.inventory.GiveItem(Item(key), 2);
            holder.master.luck = 1000f;
            float attackSpeed = holder.baseAttackSpeed;
            // The attacker here is the master's GameObject, which carries no CharacterBody, so the
            // kill has no attacker body.
            Kill(Spawn(TeamIndex.Monster), holder.master.gameObject);
            Assert.Empty(holder.timedBuffs);
            Assert.Equal(attackSpeed, holder.baseAttackSpeed);

            holder.GetComponent<EquipmentSlot>().PerformEquipmentAction(EquipmentCatalog.equipmentDefs.Single());
            Hit(holder, null, 30f);
            // With no attacker, a guarded holder takes the full 30 damage.
            Assert.Equal(70f, holder.healthComponent.health);
        }
    }
}
