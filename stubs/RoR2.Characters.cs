// Stand-in for the game's characters and the events they raise: masters with their inventories,
// bodies with buffs and stats, damage and death, equipment, skills, state machines, damage over
// time, blasts, the teleporter and its holdout zone. Effects are not shown.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using R2API;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public enum TeamIndex { Player, Monster }

    public enum DamageType { Generic }

    public struct ProcChainMask { }

    public class CharacterMaster : MonoBehaviour
    {
        public static readonly List<CharacterMaster> instancesList = new List<CharacterMaster>();

        public readonly Inventory inventory = new Inventory();
        public readonly MinionOwnership minionOwnership = new MinionOwnership();
        public TeamIndex teamIndex = TeamIndex.Player;
        public float luck;
        public GameObject bodyPrefab = new GameObject("Body");
        public GameObject bodyInstanceObject;
        public Vector3 deathFootPosition;
        public bool killedByUnsafeArea;

        public CharacterMaster()
        {
            // Masters join this list on construction and never leave it; the game's master list
            // adds on enable and removes on disable.
            instancesList.Add(this);
            inventory.onInventoryChanged += () =>
            {
                var body = GetBody();
                if (body) body.OnInventoryChanged();
            };
        }

        public CharacterBody GetBody() => bodyInstanceObject ? bodyInstanceObject.GetComponent<CharacterBody>() : null;

        /// <summary>Gives the master a new body with the components that the game's bodies carry.</summary>
        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            bodyInstanceObject = new GameObject("Body");
            bodyInstanceObject.transform.position = position;
            bodyInstanceObject.transform.rotation = rotation;
            var body = bodyInstanceObject.AddComponent<CharacterBody>();
            body.master = this;
            bodyInstanceObject.AddComponent<HealthComponent>();
            bodyInstanceObject.AddComponent<TeamComponent>().teamIndex = teamIndex;
            bodyInstanceObject.AddComponent<SkillLocator>().primary = bodyInstanceObject.AddComponent<GenericSkill>();
            bodyInstanceObject.AddComponent<EntityStateMachine>().mainStateType = new SerializableEntityStateType(typeof(EntityState));
            bodyInstanceObject.AddComponent<EquipmentSlot>();
            body.RecalculateStats();
            body.healthComponent.health = body.healthComponent.fullHealth;
            return body;
        }

        public CharacterBody Respawn(Vector3 footPosition, Quaternion rotation) => SpawnBody(footPosition, rotation);

        public void OnBodyDeath(CharacterBody body) => On.RoR2.CharacterMaster.OnBodyDeathChain((self, dead) => self.deathFootPosition = dead.transform.position)(this, body);
    }

    public class MinionOwnership : MonoBehaviour
    {
        public CharacterMaster ownerMaster;
    }

    public class Inventory : MonoBehaviour
    {
        readonly Dictionary<ItemIndex, int> itemStacks = new Dictionary<ItemIndex, int>();

        public event Action onInventoryChanged;

        public int GetItemCount(ItemIndex itemIndex) => itemStacks.TryGetValue(itemIndex, out int count) ? count : 0;

        public int GetItemCount(ItemDef itemDef) => GetItemCount(itemDef.itemIndex);

        /// <summary>Gaining a void item turns every stack of the items it corrupts into it.</summary>
        public void GiveItem(ItemIndex itemIndex, int count)
        {
            if (count <= 0) return;
            itemStacks[itemIndex] = GetItemCount(itemIndex) + count;
            // Corruption happens right here, whereas the game turns corrupted stacks into void
            // items through a separate manager that reacts to inventory changes.
            foreach (var corrupted in VoidItemAPI.VoidTransformation.ItemsCorruptedBy(itemIndex))
            {
                itemStacks[itemIndex] += GetItemCount(corrupted);
                itemStacks.Remove(corrupted);
            }
            onInventoryChanged?.Invoke();
        }

        public void GiveItem(ItemDef itemDef, int count) => GiveItem(itemDef.itemIndex, count);

        public void RemoveItem(ItemIndex itemIndex, int count)
        {
            count = Math.Min(count, GetItemCount(itemIndex));
            if (count <= 0) return;
            itemStacks[itemIndex] -= count;
            onInventoryChanged?.Invoke();
        }

        public void RemoveItem(ItemDef itemDef, int count) => RemoveItem(itemDef.itemIndex, count);

        /// <summary>All stacks of each tier become stacks of one item of that tier, picked at random.</summary>
        public void ShrineRestackInventory(Xoroshiro128Plus rng)
        {
            var tiers = itemStacks.Where(stack => stack.Value > 0).GroupBy(stack => ItemCatalog.GetItemDef(stack.Key).tier).Where(tier => tier.Key != ItemTier.NoTier).ToList();
            foreach (var tier in tiers)
            {
                var kept = tier.ElementAt(rng.RangeInt(0, tier.Count())).Key;
                foreach (var stack in tier) itemStacks.Remove(stack.Key);
                itemStacks[kept] = tier.Sum(stack => stack.Value);
            }
            onInventoryChanged?.Invoke();
        }
    }

    public class CharacterBody : MonoBehaviour
    {
        [Flags]
        public enum BodyFlags { Mechanical = 1 }

        public class TimedBuff
        {
            public BuffIndex buffIndex;
            public float timer;
        }

        public BodyFlags bodyFlags;
        public CharacterMaster master;
        public float baseMaxHealth = 100f, baseMaxShield, baseRegen = 1f, baseMoveSpeed = 1f, baseJumpPower = 1f, baseDamage = 1f, baseAttackSpeed = 1f;
        public float maxHealth, maxShield, regen, moveSpeed, jumpPower, damage, attackSpeed;
        public readonly List<TimedBuff> timedBuffs = new List<TimedBuff>();

        public Inventory inventory => master ? master.inventory : null;
        public GameObject masterObject => master ? master.gameObject : null;
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public SkillLocator skillLocator => GetComponent<SkillLocator>();

        public int GetBuffCount(BuffIndex buffType) => timedBuffs.Count(buff => buff.buffIndex == buffType);

        public int GetBuffCount(BuffDef buffDef) => GetBuffCount(buffDef.buffIndex);

        public bool HasBuff(BuffIndex buffType) => GetBuffCount(buffType) > 0;

        public bool HasBuff(BuffDef buffDef) => HasBuff(buffDef.buffIndex);

        public void AddTimedBuff(BuffDef buffDef, float duration) => AddTimedBuff(buffDef, duration, int.MaxValue);

        /// <summary>Below the cap a stack is added; at the cap the stack with the least time left is refreshed.</summary>
        public void AddTimedBuff(BuffDef buffDef, float duration, int maxStacks)
        {
            var stacks = timedBuffs.Where(buff => buff.buffIndex == buffDef.buffIndex).OrderBy(buff => buff.timer).ToList();
            if (stacks.Count < (buffDef.canStack ? maxStacks : 1)) timedBuffs.Add(new TimedBuff { buffIndex = buffDef.buffIndex, timer = duration });
            else stacks[0].timer = Math.Max(stacks[0].timer, duration);
        }

        /// <summary>Timed buffs run down by the physics step and end at zero.</summary>
        public void FixedUpdate() => On.RoR2.CharacterBody.FixedUpdateChain(self =>
        {
            foreach (var buff in self.timedBuffs) buff.timer -= Time.fixedDeltaTime;
            self.timedBuffs.RemoveAll(buff => buff.timer <= 0f);
        })(this);

        public void Update() => On.RoR2.CharacterBody.UpdateChain(self => { })(this);

        public void OnInventoryChanged() => On.RoR2.CharacterBody.OnInventoryChangedChain(self => { })(this);

        /// <summary>Each stat is (base + base add) x (1 + mult add), from what the stat hook's handlers set.</summary>
        public void RecalculateStats()
        {
            // Only the base values and the hook's handlers feed these stats; the game's method
            // also scales with level and applies items and buffs.
            var args = RecalculateStatsAPI.GetStatMods(this);
            maxHealth = baseMaxHealth * (1f + args.healthMultAdd);
            maxShield = baseMaxShield * (1f + args.shieldMultAdd);
            regen = baseRegen * (1f + args.regenMultAdd);
            moveSpeed = baseMoveSpeed * (1f + args.moveSpeedMultAdd);
            jumpPower = baseJumpPower * (1f + args.jumpPowerMultAdd);
            damage = baseDamage * (1f + args.damageMultAdd);
            attackSpeed = (baseAttackSpeed + args.baseAttackSpeedAdd) * (1f + args.attackSpeedMultAdd);
        }
    }

    public class TeamComponent : MonoBehaviour
    {
        public TeamIndex teamIndex;
    }

    public class DamageInfo
    {
        public GameObject attacker;
        public float damage;
        public bool rejected;
    }

    public class DamageReport
    {
        public readonly GameObject attacker;
        public readonly CharacterBody attackerBody;
        public readonly HealthComponent victim;

        public DamageReport(DamageInfo damageInfo, HealthComponent victim)
        {
            attacker = damageInfo.attacker;
            attackerBody = attacker ? attacker.GetComponent<CharacterBody>() : null;
            this.victim = victim;
        }
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health;

        public CharacterBody body => GetComponent<CharacterBody>();
        public bool alive => health > 0f;
        public float fullHealth => body.maxHealth;
        public float fullCombinedHealth => body.maxHealth + body.maxShield;

        /// <summary>A rejected hit does nothing; a hit that empties health kills the body.</summary>
        public void TakeDamage(DamageInfo damageInfo) => On.RoR2.HealthComponent.TakeDamageChain((self, info) =>
        {
            if (info.rejected || !self.alive) return;
            // All damage comes straight off health here, with no armor, shield or barrier as the
            // game's TakeDamage applies.
            self.health -= info.damage;
            var report = new DamageReport(info, self);
            GlobalEventManager.ServerDamageDealt(report);
            if (self.alive) return;
            GlobalEventManager.instance.OnCharacterDeath(report);
            if (self.body.master) self.body.master.OnBodyDeath(self.body);
        })(this, damageInfo);

        public float Heal(float amount, ProcChainMask procChainMask, bool nonRegen)
        {
            float before = health;
            health = Math.Min(health + amount, fullHealth);
            return health - before;
        }
    }

    public class GlobalEventManager : MonoBehaviour
    {
        public static GlobalEventManager instance = new GlobalEventManager();

        public static event Action<DamageReport> onCharacterDeathGlobal;

        public void OnCharacterDeath(DamageReport damageReport) => On.RoR2.GlobalEventManager.OnCharacterDeathChain((self, report) => onCharacterDeathGlobal?.Invoke(report))(this, damageReport);

        public static void ServerDamageDealt(DamageReport damageReport) => On.RoR2.GlobalEventManager.ServerDamageDealtChain(report => { })(damageReport);
    }

    public class EquipmentSlot : MonoBehaviour
    {
        public CharacterBody characterBody => GetComponent<CharacterBody>();

        /// <summary>The stand-in knows no action of the game's own equipment, so they report failure.</summary>
        public bool PerformEquipmentAction(EquipmentDef equipmentDef) => On.RoR2.EquipmentSlot.PerformEquipmentActionChain((self, def) => false)(this, equipmentDef);
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary;
    }

    public class GenericSkill : MonoBehaviour
    {
        public enum SkillOverridePriority { Replacement }

        public SkillDef skillDef;

        /// <summary>
        /// Replaces the skill outright and ignores source and priority; the game keeps each
        /// override by source and priority so it can be unset later.
        /// </summary>
        public void SetSkillOverride(object source, SkillDef skillDef, SkillOverridePriority priority) => this.skillDef = skillDef;
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public SerializableEntityStateType initialStateType, mainStateType;
        public EntityState nextState;

        /// <summary>
        /// Sets the next state regardless of priority; the game only interrupts when the current
        /// state allows that priority.
        /// </summary>
        public void SetInterruptState(EntityState newNextState, InterruptPriority interruptPriority) => nextState = newNextState;
    }

    public class DotController : MonoBehaviour
    {
        public enum DotIndex { Bleed, Burn, Blight, Poison }

        public class DotStack
        {
            public DotIndex dotIndex;
            public GameObject attackerObject;
            public float timer;
        }

        public readonly List<DotStack> dotStackList = new List<DotStack>();

        public static void InflictDot(GameObject victimObject, GameObject attackerObject, DotIndex dotIndex, float duration, float damageMultiplier)
        {
            var controller = victimObject.GetComponent<DotController>() ?? victimObject.AddComponent<DotController>();
            // Only records the stack: no damage is ever dealt and damageMultiplier is ignored,
            // unlike the game's controller, which damages the victim on each tick.
            controller.dotStackList.Add(new DotStack { dotIndex = dotIndex, attackerObject = attackerObject, timer = duration });
        }
    }

    public class CharacterMasterNotificationQueue : MonoBehaviour
    {
        public enum TransformationType { Default }

        public readonly List<(ItemIndex from, ItemIndex to, TransformationType type)> itemTransformations = new List<(ItemIndex, ItemIndex, TransformationType)>();

        public static void PushItemTransformNotification(CharacterMaster characterMaster, ItemIndex oldIndex, ItemIndex newIndex, TransformationType transformationType)
        {
            var queue = characterMaster.GetComponent<CharacterMasterNotificationQueue>() ?? characterMaster.gameObject.AddComponent<CharacterMasterNotificationQueue>();
            queue.itemTransformations.Add((oldIndex, newIndex, transformationType));
        }
    }

    public static class TeleportHelper
    {
        /// <summary>The stage's ground nodes, where a body may stand safely.</summary>
        public static readonly List<Vector3> groundNodes = new List<Vector3>();

        public static Vector3? FindSafeTeleportDestination(Vector3 characterFootPosition, CharacterBody characterBodyOrPrefabComponent, Xoroshiro128Plus rng) =>
            groundNodes.Count == 0 ? (Vector3?)null : groundNodes.OrderBy(node => Vector3.Distance(node, characterFootPosition)).First();
    }

    public static class Util
    {
        /// <summary>The master's positive luck keeps the best of 1 + luck rolls, negative luck the worst.</summary>
        public static bool CheckRoll(float percentChance, CharacterMaster effectOriginMaster)
        {
            float luck = effectOriginMaster ? effectOriginMaster.luck : 0f;
            float roll = UnityEngine.Random.Range(0f, 100f);
            for (int i = 0; i < Math.Abs((int)luck); i++)
            {
                float reroll = UnityEngine.Random.Range(0f, 100f);
                roll = luck > 0f ? Math.Min(roll, reroll) : Math.Max(roll, reroll);
            }
            return roll < percentChance;
        }

        /// <summary>The item's stacks over every master; requiresAlive counts only masters with a living body.</summary>
        public static int GetItemCountGlobal(ItemIndex itemIndex, bool requiresAlive, bool requiresConnected) =>
            CharacterMaster.instancesList.Where(master => !requiresAlive || (master.GetBody() && master.GetBody().healthComponent.alive)).Sum(master => master.inventory.GetItemCount(itemIndex));
    }

    public class BlastAttack
    {
        public enum FalloffModel { None }

        public GameObject attacker;
        public Vector3 position;
        public float radius, baseDamage;
        public TeamIndex teamIndex;
        public DamageType damageType;
        public FalloffModel falloffModel;

        /// <summary>Damages every living body of another team within the radius.</summary>
        public void Fire()
        {
            // Falloff model and damage type take no part here, unlike the game's blast, which
            // scales damage by its falloff model.
            var hit = CharacterMaster.instancesList.Select(master => master.GetBody())
                .Where(body => body && body.healthComponent.alive && body.teamComponent.teamIndex != teamIndex && Vector3.Distance(body.transform.position, position) <= radius).ToList();
            foreach (var body in hit) body.healthComponent.TakeDamage(new DamageInfo { attacker = attacker, damage = baseDamage });
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public Quaternion rotation;
        public float scale;
    }

    public static class EffectManager
    {
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit) { }
    }

    public static class LegacyResourcesAPI
    {
        public static T Load<T>(string path) where T : UnityEngine.Object, new() => Resources.Load<T>(path);
    }

    public class SpawnCard : ScriptableObject { }

    public class InteractableSpawnCard : SpawnCard { }

    public class DirectorCard
    {
        public SpawnCard spawnCard;
        public int selectionWeight, minimumStageCompletions;
    }

    public class Stage : MonoBehaviour
    {
        public void BeginServer() => On.RoR2.Stage.BeginServerChain(self => { })(this);
    }

    public class HoldoutZoneController : MonoBehaviour
    {
        public float baseRadius;
        public Renderer radiusIndicator = new Renderer();

        public void Start() => On.RoR2.HoldoutZoneController.StartChain(self => { })(this);
    }

    public class BossGroup : MonoBehaviour
    {
        public int bonusRewardCount;
    }

    public class TeleporterInteraction : MonoBehaviour
    {
        public static TeleporterInteraction instance;

        public BossGroup bossGroup = new BossGroup();
        public int shrineBonusStacks;
    }
}
