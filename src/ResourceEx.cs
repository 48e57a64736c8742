using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the main assets from Resources and the bundles from the streaming assets folder.
/// </summary>
public static class ResourceEx
{
    static Dictionary<string, Object> permanentAssets = new Dictionary<string, Object>();

    /// <summary>
    /// With instantiate a loaded prefab comes back as a copy in the scene.
    /// </summary>
    public static Object LoadMainAsset(string path, bool instantiate)
    {
        Object asset = Resources.Load(path);
        if (instantiate && asset is GameObject)
        {
            return Object.Instantiate(asset);
        }
        return asset;
    }

    /// <summary>
    /// Loaded once and kept for the life of the program.
    /// </summary>
    public static Object LoadMainAssetPermanent(string path, bool instantiate = false)
    {
        Object asset;
        if (!permanentAssets.TryGetValue(path, out asset) || asset == null)
        {
            asset = Resources.Load(path);
            permanentAssets[path] = asset;
        }
        if (instantiate && asset is GameObject)
        {
            return Object.Instantiate(asset);
        }
        return asset;
    }

    public static PreloadRequest PreloadLoadAsset(string abName, string assetName)
    {
        return new PreloadRequest(abName, assetName);
    }

    public static Shader FindShader(string name)
    {
        return Shader.Find(name);
    }
}
