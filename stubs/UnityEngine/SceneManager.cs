// Stands in for UnityEngine.SceneManagement: the active scene, LoadScene in single mode.
using System;

namespace UnityEngine.SceneManagement;

public partial struct Scene
{
    public string name { get; internal set; }
    public GameObject[] GetRootGameObjects()
    {
        return EngineLoop.objects.FindAll(go => go.transform.parent == null).ToArray();
    }
}

public static partial class SceneManager
{
    static Scene active = new Scene { name = "Launcher" };
    public static Scene GetActiveScene() { return active; }

    /// <summary>Single mode: destroys every object not marked DontDestroyOnLoad, then the named scene is active.</summary>
    public static void LoadScene(string sceneName)
    {
        foreach (GameObject go in EngineLoop.objects.ToArray())
            if (go.transform.parent == null && !go.dontDestroyOnLoad)
                Object.Destroy(go);
        active = new Scene { name = sceneName };
    }

    internal static void Reset() { active = new Scene { name = "Launcher" }; }
}
