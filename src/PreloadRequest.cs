using System.Collections;
using UnityEngine;

/// <summary>
/// A preload of one asset from a bundle; a coroutine can yield it until isDone. The request keeps
/// its bundle reference, so the preloaded bundle stays loaded.
/// </summary>
public class PreloadRequest : IEnumerator
{
    ResourceReference reference;

    public Object asset;
    public bool isDone;

    public PreloadRequest(string abName, string assetName)
    {
        reference = ResourceReference.Create(abName);
        asset = reference.Load<Object>(assetName);
        isDone = true;
    }

    public object Current
    {
        get { return null; }
    }

    public bool MoveNext()
    {
        return !isDone;
    }

    public void Reset()
    {
    }
}
