using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reference to an asset bundle of the streaming assets folder. A bundle is opened by its first
/// reference and unloaded, with the assets loaded from it, when its last reference is disposed.
/// </summary>
public class ResourceReference
{
    class Bundle
    {
        public AssetBundle ab;
        public int reference;
    }

    static Dictionary<string, Bundle> bundles = new Dictionary<string, Bundle>();

    string abName;
    Bundle bundle;

    public static ResourceReference Create(string abName)
    {
        Bundle bundle;
        if (!bundles.TryGetValue(abName, out bundle) || bundle.ab == null)
        {
            bundle = new Bundle();
            bundle.ab = AssetBundle.LoadFromFile(GFile.GetAssetBundlePath(abName));
            bundles[abName] = bundle;
        }
        bundle.reference++;
        ResourceReference rr = new ResourceReference();
        rr.abName = abName;
        rr.bundle = bundle;
        return rr;
    }

    /// <summary>
    /// Null when the bundle or the asset is missing.
    /// </summary>
    public T Load<T>(string assetName) where T : Object
    {
        if (bundle == null || bundle.ab == null)
        {
            return null;
        }
        return bundle.ab.LoadAsset<T>(assetName);
    }

    /// <summary>
    /// A second Dispose of the same reference does nothing.
    /// </summary>
    public void Dispose()
    {
        if (bundle == null)
        {
            return;
        }
        bundle.reference--;
        if (bundle.reference == 0)
        {
            if (bundle.ab != null)
            {
                bundle.ab.Unload(true);
            }
            bundles.Remove(abName);
        }
        bundle = null;
    }
}
