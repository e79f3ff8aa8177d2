/*
 * Loads the asset bundle from the Assets folder under the plugin's location into Bundle;
 * PluginInfo must be set before Init.
 */
using System.IO;
using UnityEngine;


public static class Assets
{
    public static AssetBundle Bundle;

    public static string AssetBundlePath
    {
        get => Path.Combine(ChaoticItemsMod.ChaoticItemsMain.PluginInfo.Location, "Assets/chaoticassetbundle");
    }

    public static void Init()
    {
        Bundle = AssetBundle.LoadFromFile(AssetBundlePath);
    }
}
