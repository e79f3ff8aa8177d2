/*
 * BepInEx entry point. Awake loads the asset bundle that sits next to the plugin DLL. It then
 * finds every non-abstract subclass of ItemBase, BuffBase and TierBase in this assembly and
 * creates each through its parameterless constructor. It initialises tiers, then items, then
 * buffs, registers MiscHooks, and links DroneDamage to DroneRegen as a void transformation.
 * PluginInfo is assigned only at the very end.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ChaoticItemsMod
{
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("com.RumblingJOSEPH.VoidItemAPI", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("privovan.ChaoticItemsMod", "Chaotic Items", "1.1.1")]
    [R2APISubmoduleDependency(nameof(ItemAPI), nameof(LanguageAPI), nameof(RecalculateStatsAPI), nameof(DirectorAPI))]
    public class ChaoticItemsMain : BaseUnityPlugin
    {
        public static PluginInfo PluginInfo { get; set; }

        /// <summary>
        /// Items read this during their Init (VoidFocus loads its model from it), so it is loaded
        /// before any Init runs.
        /// </summary>
        public static AssetBundle Assets;

        public static List<ItemIndex> VoidLunars;

        public void Awake()
        {
            Assets = AssetBundle.LoadFromFile(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Info.Location), "chaoticassetbundle"));
            // These LINQ queries are lazy: instances are only created when the loops below
            // enumerate them, and enumerating a query again would create new instances.
            var itemTypes = from t in typeof(ItemBase).Assembly.GetTypes()
                            where t.IsSubclassOf(typeof(ItemBase)) && !t.IsAbstract
                            select t;

            var items = from t in itemTypes
                        select (ItemBase)Activator.CreateInstance(t);

            var buffTypes = from t in typeof(BuffBase).Assembly.GetTypes()
                            where t.IsSubclassOf(typeof(BuffBase)) && !t.IsAbstract
                            select t;

            var buffs = from t in buffTypes
                        select (BuffBase)Activator.CreateInstance(t);

            var tierTypes = from t in typeof(TierBase).Assembly.GetTypes()
                            where t.IsSubclassOf(typeof(TierBase)) && !t.IsAbstract
                            select t;

            var tiers = from t in tierTypes
                        select (TierBase)Activator.CreateInstance(t);

            // Tiers are initialised before items. VoidFocus, VoidPauldron and VoidEulogy read
            // VoidLunar.tier during their Init, so the tier's Init has to have run already.
            foreach (var tier in tiers)
            {
                tier.Init();
            }

            foreach (var item in items)
            {
                item.Init();
            }

            foreach (var buff in buffs)
            {
                buff.Init();
            }

            // MiscHooks builds its VoidLunars list from the items' static Item fields, which the
            // item loop above has just set.
            MiscHooks.AddHooks();

            // Both static Item fields are already set at this point, because the item loop above
            // has run.
            VoidItemAPI.VoidTransformation.CreateTransformation(Items.Void.DroneDamage.Item, Items.Uncommon.DroneRegen.Item);

            // Assigned only after all the Init calls above have run.
            PluginInfo = Info;
        }
    }
}
