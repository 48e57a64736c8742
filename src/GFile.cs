using System.IO;
using UnityEngine;

public static class GFile
{
    /// <summary>
    /// Bundles lie under StreamingAssets/AssetBundles, one folder a bundle.
    /// </summary>
    public static string GetAssetBundlePath(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, "AssetBundles", name);
    }
}
