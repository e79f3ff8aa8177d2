/*
 * Checks the items whose effects run on stat recalculation, fixed updates and updates, inventory
 * changes, drop generation and teleporter or holdout-zone events. Tests drive the game loop by
 * hand: Step calls FixedUpdate a set number of times, RecalculateStats runs before stats are read,
 * and static state such as Run.instance, TeleporterInteraction.instance and NetworkServer.active
 * is set directly.
 */
using System;
using System.Linq;
using R2API;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace ChaoticItemsMod.Tests
{
    /// <summary>Jobs started by stat recalculation, updates, inventory changes, drops and the teleporter.</summary>
    public class UpdateJobTests : GameTest
    {
        /// <summary>
        /// Each call is one tick of Time.fixedDeltaTime, 0.02 s, so 50 calls make one second.
        /// </summary>
        static void Step(CharacterBody body, int fixedUpdates)
        {
            for (int i = 0; i < fixedUpdates; i++) body.FixedUpdate();
        }

        [Fact]
        public void ABodyWithoutTheItemsGetsNoBonus()
        {
            var body = Spawn();
            // Cloak alone must give no Ethereal Charm bonus without the item.
            body.AddTimedBuff(RoR2Content.Buffs.Cloak, 1f);
            body.RecalculateStats();
            Assert.Equal((1f, 1f, 1f, 100f), (body.jumpPower, body.damage, body.moveSpeed, body.maxHealth));
            Assert.Empty(Timers(body, Buff("Voidflux Recharge")));
        }

        [Fact]
        public void ComicallyLargeSpringAddsAQuarterJumpPowerPerItem()
        {
            var body = SpawnWith("JUMPHEIGHT", 3);
            body.RecalculateStats();
            // Worked number: 1 + 3 × 0.25 = 1.75.
            Assert.Equal(1.75f, body.jumpPower, 5);
        }

        [Fact]
        public void BloodlustStacksAddBaseAttackSpeed()
        {
            var body = Spawn();
            // With a maximum of 3 stacks, all three calls count, leaving three stacks.
            for (int i = 0; i < 3; i++) body.AddTimedBuff(Buff("Attack Speed Up"), 2.5f, 3);
            body.RecalculateStats();
            Assert.Equal(1f + 0.35f + 0.4f, body.attackSpeed, 5);
        }

        [Fact]
        public void EtherealCharmRaisesDamageAndSpeedWhileCloaked()
        {
            var body = SpawnWith("VOIDHARPOON", 2);
            body.RecalculateStats();
            Assert.Equal((1f, 1f), (body.damage, body.moveSpeed));
            // The cloak is added by hand, so the bonus follows the buff itself and not whatever
            // gave it.
            body.AddTimedBuff(RoR2Content.Buffs.Cloak, 1f);
            body.RecalculateStats();
            Assert.Equal(3f, body.damage, 5);
            Assert.Equal(1.4f, body.moveSpeed, 5);
        }

        [Fact]
        public void VoidfluxPauldronTimesItsBuffAndWhileItLastsBoostsAndShufflesStats()
        {
            var body = SpawnWith("VOIDPAULDRON", 2);
            (body.baseAttackSpeed, body.baseDamage, body.baseMaxHealth, body.baseRegen) = (1f, 2f, 3f, 4f);
            Step(body, 1);
            // Worked number: two items give a 10 × 0.75 = 7.5 s recharge, and one tick takes 0.02
            // off, leaving 7.48.
            Assert.Equal(10f * 0.75f - Time.fixedDeltaTime, Timers(body, Buff("Voidflux Recharge")).Single(), 4);

            body.RecalculateStats();
            // Sorting shows that the four bases are the same values in some order, whichever order
            // the shuffle picked.
            Assert.Equal(new[] { 1f, 2f, 3f, 4f }, new[] { body.baseAttackSpeed, body.baseDamage, body.baseMaxHealth, body.baseRegen }.OrderBy(stat => stat));
            Assert.Equal(body.baseDamage * 2.5f, body.damage, 5);
            Assert.Equal(body.baseMaxHealth * 2.5f, body.maxHealth, 5);
            Assert.Equal(body.baseRegen * 2.5f, body.regen, 5);
            // Move speed starts at 1, so the 2.5 boost gives exactly 2.5.
            Assert.Equal((body.baseAttackSpeed * 2.5f, 2.5f), (body.attackSpeed, body.moveSpeed));
        }

        [Fact]
        public void SpareBatteryMinionsHealAShareOfFullHealthOncePerSecond()
        {
            var owner = SpawnWith("DRONEREGEN", 3);
            var drone = SpawnDrone(owner);
            var stranger = Spawn();
            stranger.bodyFlags = CharacterBody.BodyFlags.Mechanical;
            var masterless = new GameObject("Body").AddComponent<CharacterBody>();
            masterless.bodyFlags = CharacterBody.BodyFlags.Mechanical;
            drone.healthComponent.health = 10f;
            Step(drone, 2);
            Step(stranger, 2);
            Step(masterless, 2);
            // The drone copies the owner's three items as DRONEREGENHP; a mechanical body with no
            // owner gets none, and a body with no master is stepped without failing.
            Assert.Equal((3, 0), (drone.inventory.GetItemCount(Item("DRONEREGENHP")), stranger.inventory.GetItemCount(Item("DRONEREGENHP"))));
            // At three items the first heal adds 3.5 to the 10 health of a 100-health drone,
            // within the first two ticks.
            Assert.Equal(13.5f, drone.healthComponent.health, 4);
            Step(drone, 40);
            // 40 more ticks (0.8 s) bring no second heal.
            Assert.Equal(13.5f, drone.healthComponent.health, 4);
            Step(drone, 20);
            // 20 more ticks pass the one-second mark, and the heal adds another 3.5.
            Assert.Equal(17f, drone.healthComponent.health, 4);
        }

        [Fact]
        public void OverchargedBatteryMinionsGainDamagePerItem()
        {
            var owner = SpawnWith("DRONEDAMAGE", 2);
            var drone = SpawnDrone(owner);
            Step(drone, 1);
            drone.RecalculateStats();
            Assert.Equal(2, drone.inventory.GetItemCount(Item("DRONEDAMAGECONTROLLER")));
            // The two copied items raise damage from a base of 1 to 3.5.
            Assert.Equal(3.5f, drone.damage, 5);
        }

        [Fact]
        public void VoltageRegulatorBlastsOtherTeamsInItsRadiusThenWaitsFiveSeconds()
        {
            var holder = SpawnWith("PULSETURRET", 2);
            var near = Spawn(TeamIndex.Monster, new Vector3(2.9f, 0, 0));
            var far = Spawn(TeamIndex.Monster, new Vector3(3.1f, 0, 0));
            var ally = Spawn(TeamIndex.Player, new Vector3(1f, 0, 0));
            // With NetworkServer.active false the body acts as a client, so this Update must not
            // blast anything.
            NetworkServer.active = false;
            holder.Update();
            NetworkServer.active = true;
            Assert.Equal(100f, near.healthComponent.health);
            holder.Update();
            holder.Update();
            // With two items the radius lies between 2.9 and 3.1; only the near enemy takes 1
            // damage, and the second Update is blocked by the cooldown.
            Assert.Equal((99f, 100f, 100f), (near.healthComponent.health, far.healthComponent.health, ally.healthComponent.health));
            Assert.Equal(new[] { 5f }, Timers(holder, Buff("Shockwave Cooldown")));
        }

        [Fact]
        public void CorpsebloomReplacesThePrimarySkillWithTheSyringes()
        {
            var body = SpawnWith("DEFAULTER", 2);
            Assert.Equal("TreebotBodyFireSyringe", body.skillLocator.primary.skillDef.name);
        }

        [Fact]
        public void CleansedCleanerHolderRemovesThePoolEverywhereAndOthersAddItToFourStages()
        {
            var stages = new[] { "SirensCall", "WetlandAspect", "ScorchedAcres", "ancientLoft" };
            var other = SpawnWith("JUMPHEIGHT", 1);
            other.inventory.GiveItem(Item("JUMPHEIGHT"), 1);
            // Two inventory changes on a body without the item still leave exactly one cleanse
            // shrine card on each of the four stages, so adding never duplicates a card.
            Assert.Equal(stages.OrderBy(stage => stage), DirectorAPI.stageInteractables.Where(stage => stage.Value.Count(card => card.spawnCard.name == "iscShrineCleanse") == 1)
                .Select(stage => stage.Key.stage).OrderBy(stage => stage));
            Assert.All(DirectorAPI.stageInteractables.Keys, key => Assert.Equal(DirectorAPI.InteractableCategory.Shrines, key.category));

            var holder = SpawnWith("POOLREMOVER", 2);
            // A change on some other body's inventory while a holder exists removes the cards from
            // every stage.
            other.inventory.GiveItem(Item("JUMPHEIGHT"), 1);
            Assert.All(DirectorAPI.stageInteractables.Values, Assert.Empty);
            holder.inventory.RemoveItem(Item("POOLREMOVER"), 2);
            // Once no body holds the item, each stage gets its single card back.
            Assert.All(DirectorAPI.stageInteractables.Values, cards => Assert.Single(cards));
        }

        [Fact]
        public void CorruptAccrualGrowsHoldoutZonesAndAddsShrineStacksFromTheGlobalCount()
        {
            TeleporterInteraction.instance = new TeleporterInteraction { bossGroup = new BossGroup { bonusRewardCount = 2 } };
            SpawnWith("VOIDFOCUS", 1);
            SpawnWith("VOIDFOCUS", 2);
            // With three items across two bodies and a bonus reward count of 2, the expected
            // shrine stack count is 5.
            Assert.Equal(5, TeleporterInteraction.instance.shrineBonusStacks);

            TeleporterInteraction.instance.shrineBonusStacks = 0;
            new Stage().BeginServer();
            // Starting a stage on the server sets the stacks again from the same global item
            // count.
            Assert.Equal(5, TeleporterInteraction.instance.shrineBonusStacks);

            var zone = new HoldoutZoneController { baseRadius = 10f };
            zone.Start();
            // Three items in all raise a base radius of 10 to 25 when the zone starts.
            Assert.Equal(25f, zone.baseRadius, 5);
        }

        [Fact]
        public void WarpedAccoladeSwapsDropsForVoidItemsOfTheirTier()
        {
            Run.instance = new Run();
            Run.instance.availableVoidTier1DropList.Add(Pickup("VOIDHARPOON"));
            Run.instance.availableVoidTier2DropList.Add(Pickup("DRONEDAMAGE"));
            var uncommon = ScriptableObject.CreateInstance<PickupDropTable>();
            uncommon.pickups.Add(Pickup("DRONEREGEN"));
            var lunar = ScriptableObject.CreateInstance<PickupDropTable>();
            lunar.pickups.Add(Pickup("LUNARREVIVE"));
            // Each table holds one entry, so RangeInt(0, 1) always picks it, and the seed only
            // affects the replacement roll.
            var rng = new Xoroshiro128Plus(1);

            // No one holds Warped Accolade yet, so the drop comes through unchanged.
            Assert.Equal(Pickup("DRONEREGEN"), uncommon.GenerateDrop(rng));
            SpawnWith("VOIDEULOGY", 20);
            Assert.Equal(Pickup("DRONEDAMAGE"), uncommon.GenerateDrop(rng));
            // A lunar drop is expected to come from the tier-1 void list here, its only entry.
            Assert.Equal(Pickup("VOIDHARPOON"), lunar.GenerateDrop(rng));
        }

        [Fact]
        public void EulogyZeroMayTurnVoidPickupsIntoVoidLunarItems()
        {
            var rng = new Xoroshiro128Plus(1);
            var unknown = new PickupIndex(100000);
            Spawn().inventory.GiveItem(DLC1Content.Items.RandomlyLunar, 20);
            // A void pickup may be replaced by one of the three items of the custom void-lunar
            // tier.
            Assert.Contains(RoR2.Items.RandomlyLunarUtils.CheckForLunarReplacement(Pickup("DRONEDAMAGE"), rng), new[] { Pickup("VOIDEULOGY"), Pickup("VOIDFOCUS"), Pickup("VOIDPAULDRON") });
            Assert.Equal(Pickup("JUMPHEIGHT"), RoR2.Items.RandomlyLunarUtils.CheckForLunarReplacement(Pickup("JUMPHEIGHT"), rng));
            // An index with no pickup def passes through unchanged.
            Assert.Equal(unknown, RoR2.Items.RandomlyLunarUtils.CheckForLunarReplacement(unknown, rng));
        }
    }
}
