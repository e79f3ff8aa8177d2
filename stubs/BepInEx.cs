// Stand-in for BepInEx, the game's plug-in loader: the plug-in base class and its attributes.
using System;

namespace BepInEx
{
    public class PluginInfo
    {
        public string Location { get; internal set; }
    }

    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        /// <summary>The loader hands each plug-in the path of the dll it was loaded from.</summary>
        protected BaseUnityPlugin() => Info = new PluginInfo { Location = GetType().Assembly.Location };

        public PluginInfo Info { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags) { }
    }
}

namespace BepInEx.Configuration { internal class Unused { } }
