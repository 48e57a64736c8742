using UnityEngine;

/// <summary>
/// The behaviour that downloads run their coroutines on, made on a hidden object when first asked
/// for.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    private static ResourceManager instance;

    public static ResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("ResourceManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<ResourceManager>();
            }
            return instance;
        }
    }
}
