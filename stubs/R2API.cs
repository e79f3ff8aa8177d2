// Stand-in for R2API: it puts the mod's content into the game's catalogs, stores English text,
// raises the stat hook from CharacterBody.RecalculateStats and keeps each stage's interactable cards.
using System;
using System.Collections.Generic;
using RoR2;

namespace R2API
{
    public class ItemDisplayRuleDict
    {
        /// <summary>
        /// Throws the rules away; R2API keeps them as the item's default display rules.
        /// </summary>
        public ItemDisplayRuleDict(params ItemDisplayRule[] defaultRules) { }
    }

    public class CustomItem
    {
        public CustomItem(ItemDef itemDef, ItemDisplayRuleDict itemDisplayRules) => ItemDef = itemDef;

        public ItemDef ItemDef { get; }
    }

    public static class ItemAPI
    {
        public static bool Add(CustomItem item)
        {
            // Enters the catalog at once, unlike R2API, which collects items and hands them to the
            // game when content loads.
            ItemCatalog.Register(item.ItemDef);
            return true;
        }
    }

    public static class ContentAddition
    {
        public static bool AddBuffDef(BuffDef buffDef)
        {
            BuffCatalog.Register(buffDef);
            return true;
        }

        public static bool AddEquipmentDef(EquipmentDef equipmentDef)
        {
            // The index is set here at once from the list position; in the game the catalog
            // assigns indices when it initializes.
            equipmentDef.equipmentIndex = (EquipmentIndex)EquipmentCatalog.equipmentDefs.Count;
            EquipmentCatalog.equipmentDefs.Add(equipmentDef);
            return true;
        }

        public static bool AddItemTierDef(ItemTierDef itemTierDef)
        {
            ItemTierCatalog.allItemTierDefs.Add(itemTierDef);
            return true;
        }
    }

    public static class LanguageAPI
    {
        public static void Add(string key, string value) => Language.english[key] = value;
    }

    public static class RecalculateStatsAPI
    {
        public class StatHookEventArgs
        {
            public float baseAttackSpeedAdd, attackSpeedMultAdd, damageMultAdd, healthMultAdd, shieldMultAdd, regenMultAdd, moveSpeedMultAdd, jumpPowerMultAdd;
        }

        public delegate void StatHookEventHandler(CharacterBody sender, StatHookEventArgs args);

        public static event StatHookEventHandler GetStatCoefficients;

        internal static StatHookEventArgs GetStatMods(CharacterBody body)
        {
            var args = new StatHookEventArgs();
            GetStatCoefficients?.Invoke(body, args);
            return args;
        }
    }

    public static class DirectorAPI
    {
        public enum Stage { Custom, SirensCall, WetlandAspect, ScorchedAcres }

        public enum InteractableCategory { Shrines }

        /// <summary>The cards each stage may spawn, by stage (a custom stage by its scene name) and category.</summary>
        public static readonly Dictionary<(string stage, InteractableCategory category), List<DirectorCard>> stageInteractables = new Dictionary<(string, InteractableCategory), List<DirectorCard>>();

        public static class Helpers
        {
            public static class InteractableNames
            {
                public const string CleansingPool = "iscShrineCleanse";
            }

            public static void AddNewInteractableToStage(DirectorCard directorCard, InteractableCategory interactableCategory, Stage stage, string customStageName)
            {
                var key = (stage == Stage.Custom ? customStageName : stage.ToString(), interactableCategory);
                if (!stageInteractables.TryGetValue(key, out var cards)) stageInteractables[key] = cards = new List<DirectorCard>();
                cards.Add(directorCard);
            }

            public static void RemoveExistingInteractable(string interactable)
            {
                foreach (var cards in stageInteractables.Values)
                {
                    cards.RemoveAll(card => string.Equals(card.spawnCard.name, interactable, StringComparison.OrdinalIgnoreCase));
                }
            }
        }
    }

    public static class LoadoutAPI { }
}

namespace R2API.Utils
{
    [AttributeUsage(AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submodules) { }
    }
}
