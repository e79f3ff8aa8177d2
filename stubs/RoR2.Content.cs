// Stand-in for the game's content: definitions, catalogs that index them, English text, pickups,
// drop tables, the run's void drop lists and the game's seeded generator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    /// <summary>
    /// ContentPack.Copy copies only the identifier in this stub; the game's Copy also copies every
    /// asset collection of the pack.
    /// </summary>
    public enum ItemIndex { None = -1 }

    public enum BuffIndex { None = -1 }

    public enum EquipmentIndex { None = -1 }

    public enum ItemTier { Tier1, Tier2, Tier3, Lunar, Boss, NoTier, VoidTier1, VoidTier2, VoidTier3 }

    public enum ItemTag { Damage, Healing, Utility, OnKillEffect, AIBlacklist, SprintRelated, BrotherBlacklist, InteractableRelated, HoldoutZoneRelated }

    public struct ItemDisplayRule { }

    public class ItemDef : ScriptableObject
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public ItemTier deprecatedTier;
        public ItemTierDef _itemTierDef;
        public bool canRemove, hidden;
        public ItemTag[] tags;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;

        public ItemTier tier => _itemTierDef ? _itemTierDef.tier : deprecatedTier;
    }

    public class ItemTierDef : ScriptableObject
    {
        public enum PickupRules { ConfirmAll }

        public ItemTier _tier;
        public bool canScrap, isDroppable;
        public PickupRules pickupRules;
        public ColorCatalog.ColorIndex colorIndex, darkColorIndex;
        public GameObject dropletDisplayPrefab, highlightPrefab;

        public ItemTier tier => _tier;
    }

    public static class ColorCatalog
    {
        public enum ColorIndex { VoidItem, VoidItemDark }
    }

    public class EquipmentDef : ScriptableObject
    {
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
        public string nameToken, pickupToken, descriptionToken, loreToken;
        public float cooldown;
        public bool enigmaCompatible, canBeRandomlyTriggered;
        public Sprite pickupIconSprite;
        public GameObject pickupModelPrefab;
    }

    public class EliteDef : ScriptableObject { }

    public class BuffDef : ScriptableObject
    {
        public BuffIndex buffIndex = BuffIndex.None;
        public bool canStack, isDebuff, isHidden;
        public Color buffColor;
        public Sprite iconSprite;
        public EliteDef eliteDef;
    }

    public static class ItemCatalog
    {
        public static readonly List<ItemDef> allItemDefs = new List<ItemDef>();

        /// <summary>The game's own items that the mod names: Eulogy Zero and the items its void items corrupt.</summary>
        static ItemCatalog()
        {
            foreach (var (name, tier) in new[] { ("RandomlyLunar", ItemTier.Lunar), ("FocusConvergence", ItemTier.Lunar), ("MoveSpeedOnKill", ItemTier.Tier2), ("HalfAttackSpeedHalfCooldowns", ItemTier.Lunar), ("HalfSpeedDoubleHealth", ItemTier.Lunar) })
            {
                var def = ScriptableObject.CreateInstance<ItemDef>();
                def.name = name;
                def.deprecatedTier = tier;
                Register(def);
            }
        }

        internal static void Register(ItemDef itemDef)
        {
            itemDef.itemIndex = (ItemIndex)allItemDefs.Count;
            allItemDefs.Add(itemDef);
        }

        public static ItemDef GetItemDef(ItemIndex itemIndex) => itemIndex >= 0 && (int)itemIndex < allItemDefs.Count ? allItemDefs[(int)itemIndex] : null;

        public static ItemIndex FindItemIndex(string name) => allItemDefs.FirstOrDefault(def => def.name == name)?.itemIndex ?? ItemIndex.None;
    }

    public static class BuffCatalog
    {
        public static readonly List<BuffDef> buffDefs = new List<BuffDef>();

        internal static void Register(BuffDef buffDef)
        {
            buffDef.buffIndex = (BuffIndex)buffDefs.Count;
            buffDefs.Add(buffDef);
        }
    }

    public static class EquipmentCatalog
    {
        public static readonly List<EquipmentDef> equipmentDefs = new List<EquipmentDef>();
    }

    public static class ItemTierCatalog
    {
        public static readonly List<ItemTierDef> allItemTierDefs = new List<ItemTierDef>();
    }

    public static class DLC1Content
    {
        public static class Items
        {
            public static ItemDef RandomlyLunar => ItemCatalog.GetItemDef(ItemCatalog.FindItemIndex("RandomlyLunar"));
        }
    }

    public static class RoR2Content
    {
        /// <summary>The game's own buffs that the mod names, each registered under its field's name.</summary>
        public static class Buffs
        {
            public static BuffDef Slow80, Immune, ArmorBoost, AttackSpeedOnCrit, ElephantArmorBoost, HealingDisabled, Nullified, NoCooldowns,
                Cripple, DeathMark, TonicBuff, BeetleJuice, Blight, Bleeding, OnFire, Poisoned, FullCrit, Cloak;

            static Buffs()
            {
                foreach (var field in typeof(Buffs).GetFields())
                {
                    var def = ScriptableObject.CreateInstance<BuffDef>();
                    def.name = field.Name;
                    BuffCatalog.Register(def);
                    field.SetValue(null, def);
                }
            }
        }
    }

    public static class Language
    {
        internal static readonly Dictionary<string, string> english = new Dictionary<string, string>();

        public static string GetString(string token) => token != null && english.TryGetValue(token, out var text) ? text : token;
    }

    public struct PickupIndex
    {
        public readonly int value;

        public PickupIndex(int value) => this.value = value;
    }

    public class PickupDef
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public ItemTier itemTier;
    }

    /// <summary>Each item is a pickup under its own index.</summary>
    public static class PickupCatalog
    {
        public static PickupIndex FindPickupIndex(ItemIndex itemIndex) => new PickupIndex((int)itemIndex);

        public static PickupDef GetPickupDef(PickupIndex pickupIndex)
        {
            var itemDef = ItemCatalog.GetItemDef((ItemIndex)pickupIndex.value);
            return itemDef ? new PickupDef { itemIndex = itemDef.itemIndex, itemTier = itemDef.tier } : null;
        }
    }

    public class PickupDropTable : ScriptableObject
    {
        public List<PickupIndex> pickups = new List<PickupIndex>();

        public PickupIndex GenerateDrop(Xoroshiro128Plus rng) => On.RoR2.PickupDropTable.GenerateDropChain((self, r) => self.GenerateDropPreReplacement(r))(this, rng);

        public PickupIndex GenerateDropPreReplacement(Xoroshiro128Plus rng) => pickups[rng.RangeInt(0, pickups.Count)];
    }

    public class Run : MonoBehaviour
    {
        public static Run instance;

        public List<PickupIndex> availableVoidTier1DropList = new List<PickupIndex>(), availableVoidTier2DropList = new List<PickupIndex>(),
            availableVoidTier3DropList = new List<PickupIndex>(), availableVoidBossDropList = new List<PickupIndex>();
    }

    public static class RoR2Application
    {
        public static Xoroshiro128Plus rng = new Xoroshiro128Plus(0);
    }

    /// <summary>The game's seeded generator, here drawing from System.Random.</summary>
    public class Xoroshiro128Plus
    {
        readonly System.Random random;

        /// <summary>
        /// Only the low 32 bits of the seed reach System.Random, so seeds that differ only above
        /// them give the same draws; the game's generator uses the whole seed.
        /// </summary>
        public Xoroshiro128Plus(ulong seed) => random = new System.Random((int)seed);

        public float nextNormalizedFloat => random.Next(1 << 24) / (float)(1 << 24);

        public int RangeInt(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

namespace RoR2.Items
{
    public static class RandomlyLunarUtils
    {
        /// <summary>
        /// With no hook attached, this stub hands the pickup back unchanged; the game's method may
        /// swap it for a lunar pickup while Eulogy Zero is held.
        /// </summary>
        public static PickupIndex CheckForLunarReplacement(PickupIndex pickupIndex, Xoroshiro128Plus rng) => On.RoR2.Items.RandomlyLunarUtils.CheckForLunarReplacementChain((pickup, r) => pickup)(pickupIndex, rng);
    }
}

namespace RoR2.ContentManagement
{
    public class ContentPack
    {
        public string identifier;

        public static void Copy(ContentPack src, ContentPack dest) => dest.identifier = src.identifier;
    }

    public interface IContentPackProvider
    {
        string identifier { get; }
        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public class ContentPackLoadArgs
    {
        /// <summary>
        /// Does nothing in this stub; in the game it passes the progress on to the loader's
        /// progress report.
        /// </summary>
        public void ReportProgress(float progress) { }
    }

    public class LoadStaticContentAsyncArgs : ContentPackLoadArgs { }

    public class GetContentPackAsyncArgs : ContentPackLoadArgs
    {
        public ContentPack output = new ContentPack();
    }

    public class FinalizeAsyncArgs : ContentPackLoadArgs { }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);

        /// <summary>
        /// Nothing in this stub raises the event, so its handlers never run; the game raises it
        /// while it collects content pack providers.
        /// </summary>
        public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject { }
}

namespace RoR2.Networking { internal class Unused { } }
namespace RoR2.UI { internal class Unused { } }
namespace RoR2.Projectile { internal class Unused { } }
namespace RoR2.CharacterAI { internal class Unused { } }
namespace RoR2.ExpansionManagement { internal class Unused { } }
namespace HG { internal class Unused { } }
namespace MonoMod.RuntimeDetour { internal class Unused { } }
