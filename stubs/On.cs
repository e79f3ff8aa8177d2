// Stand-in for the On.* hook assembly: one event per hooked game method, with its orig_/hook_ delegates.
// The game's method runs its hooks, the newest outermost, with orig being the game's own body.
using System;
using Game = global::RoR2;

namespace On
{
    internal static class HookChain
    {
        internal static TOrig Build<THook, TOrig>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> wrap) where THook : Delegate
        {
            if (hooks != null)
            {
                foreach (THook hook in hooks.GetInvocationList()) body = wrap(hook, body);
            }
            return body;
        }
    }
}

namespace On.RoR2
{
    public static class GlobalEventManager
    {
        public delegate void orig_OnCharacterDeath(Game.GlobalEventManager self, Game.DamageReport damageReport);
        public delegate void hook_OnCharacterDeath(orig_OnCharacterDeath orig, Game.GlobalEventManager self, Game.DamageReport damageReport);
        public static event hook_OnCharacterDeath OnCharacterDeath;
        internal static orig_OnCharacterDeath OnCharacterDeathChain(orig_OnCharacterDeath body) => HookChain.Build(OnCharacterDeath, body, (hook, orig) => (self, report) => hook(orig, self, report));

        public delegate void orig_ServerDamageDealt(Game.DamageReport damageReport);
        public delegate void hook_ServerDamageDealt(orig_ServerDamageDealt orig, Game.DamageReport damageReport);
        public static event hook_ServerDamageDealt ServerDamageDealt;
        internal static orig_ServerDamageDealt ServerDamageDealtChain(orig_ServerDamageDealt body) => HookChain.Build(ServerDamageDealt, body, (hook, orig) => report => hook(orig, report));
    }

    public static class CharacterBody
    {
        public delegate void orig_FixedUpdate(Game.CharacterBody self);
        public delegate void hook_FixedUpdate(orig_FixedUpdate orig, Game.CharacterBody self);
        public static event hook_FixedUpdate FixedUpdate;
        internal static orig_FixedUpdate FixedUpdateChain(orig_FixedUpdate body) => HookChain.Build(FixedUpdate, body, (hook, orig) => self => hook(orig, self));

        public delegate void orig_Update(Game.CharacterBody self);
        public delegate void hook_Update(orig_Update orig, Game.CharacterBody self);
        public static event hook_Update Update;
        internal static orig_Update UpdateChain(orig_Update body) => HookChain.Build(Update, body, (hook, orig) => self => hook(orig, self));

        public delegate void orig_OnInventoryChanged(Game.CharacterBody self);
        public delegate void hook_OnInventoryChanged(orig_OnInventoryChanged orig, Game.CharacterBody self);
        public static event hook_OnInventoryChanged OnInventoryChanged;
        internal static orig_OnInventoryChanged OnInventoryChangedChain(orig_OnInventoryChanged body) => HookChain.Build(OnInventoryChanged, body, (hook, orig) => self => hook(orig, self));
    }

    public static class CharacterMaster
    {
        public delegate void orig_OnBodyDeath(Game.CharacterMaster self, Game.CharacterBody body);
        public delegate void hook_OnBodyDeath(orig_OnBodyDeath orig, Game.CharacterMaster self, Game.CharacterBody body);
        public static event hook_OnBodyDeath OnBodyDeath;
        internal static orig_OnBodyDeath OnBodyDeathChain(orig_OnBodyDeath body) => HookChain.Build(OnBodyDeath, body, (hook, orig) => (self, dead) => hook(orig, self, dead));
    }

    public static class EquipmentSlot
    {
        public delegate bool orig_PerformEquipmentAction(Game.EquipmentSlot self, Game.EquipmentDef equipmentDef);
        public delegate bool hook_PerformEquipmentAction(orig_PerformEquipmentAction orig, Game.EquipmentSlot self, Game.EquipmentDef equipmentDef);
        public static event hook_PerformEquipmentAction PerformEquipmentAction;
        internal static orig_PerformEquipmentAction PerformEquipmentActionChain(orig_PerformEquipmentAction body) => HookChain.Build(PerformEquipmentAction, body, (hook, orig) => (self, def) => hook(orig, self, def));
    }

    public static class HealthComponent
    {
        public delegate void orig_TakeDamage(Game.HealthComponent self, Game.DamageInfo damageInfo);
        public delegate void hook_TakeDamage(orig_TakeDamage orig, Game.HealthComponent self, Game.DamageInfo damageInfo);
        public static event hook_TakeDamage TakeDamage;
        internal static orig_TakeDamage TakeDamageChain(orig_TakeDamage body) => HookChain.Build(TakeDamage, body, (hook, orig) => (self, info) => hook(orig, self, info));
    }

    public static class HoldoutZoneController
    {
        public delegate void orig_Start(Game.HoldoutZoneController self);
        public delegate void hook_Start(orig_Start orig, Game.HoldoutZoneController self);
        public static event hook_Start Start;
        internal static orig_Start StartChain(orig_Start body) => HookChain.Build(Start, body, (hook, orig) => self => hook(orig, self));
    }

    public static class Stage
    {
        public delegate void orig_BeginServer(Game.Stage self);
        public delegate void hook_BeginServer(orig_BeginServer orig, Game.Stage self);
        public static event hook_BeginServer BeginServer;
        internal static orig_BeginServer BeginServerChain(orig_BeginServer body) => HookChain.Build(BeginServer, body, (hook, orig) => self => hook(orig, self));
    }

    public static class PickupDropTable
    {
        public delegate Game.PickupIndex orig_GenerateDrop(Game.PickupDropTable self, Game.Xoroshiro128Plus rng);
        public delegate Game.PickupIndex hook_GenerateDrop(orig_GenerateDrop orig, Game.PickupDropTable self, Game.Xoroshiro128Plus rng);
        public static event hook_GenerateDrop GenerateDrop;
        internal static orig_GenerateDrop GenerateDropChain(orig_GenerateDrop body) => HookChain.Build(GenerateDrop, body, (hook, orig) => (self, rng) => hook(orig, self, rng));
    }

    /// <summary>
    /// Empty in this stub, while the generated assembly gives this class a hook event for each
    /// method of the game's TeleporterInteraction; the other classes here likewise list only a few
    /// of their game class's hooks.
    /// </summary>
    public static class TeleporterInteraction { }
}

namespace On.RoR2.Items
{
    public static class RandomlyLunarUtils
    {
        public delegate Game.PickupIndex orig_CheckForLunarReplacement(Game.PickupIndex pickupIndex, Game.Xoroshiro128Plus rng);
        public delegate Game.PickupIndex hook_CheckForLunarReplacement(orig_CheckForLunarReplacement orig, Game.PickupIndex pickupIndex, Game.Xoroshiro128Plus rng);
        public static event hook_CheckForLunarReplacement CheckForLunarReplacement;
        internal static orig_CheckForLunarReplacement CheckForLunarReplacementChain(orig_CheckForLunarReplacement body) => HookChain.Build(CheckForLunarReplacement, body, (hook, orig) => (pickup, rng) => hook(orig, pickup, rng));
    }
}

namespace On.EntityStates.BrotherMonster { internal class Unused { } }
