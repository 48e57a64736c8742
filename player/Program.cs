using System;
using System.Reflection;
using UnityEngine;

// Plays Unity's part: runs the start-up hooks, builds the launch scene, then runs frames of 1/60 s.
static class Program
{
    static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
        BuildLaunchScene();
        RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        Console.WriteLine("player: launch scene built, running " + frames + " frames");
        for (int i = 0; i < frames && !Application.isQuitting; i++)
            EngineLoop.Tick(1f / 60f);
        Console.WriteLine("player: last frame " + Time.frameCount + " at " + Time.time.ToString("F2") + " s");
        foreach (GameObject go in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            Print(go.transform, "  ");
        return 0;
    }

    // The launch scene: the canvas GameRootBehaviour.Awake looks up by name.
    static void BuildLaunchScene()
    {
        var lowest = new GameObject("UILowestCanvas", typeof(RectTransform));
        lowest.AddComponent<Canvas>();
    }

    static void RunInitializers(RuntimeInitializeLoadType when)
    {
        foreach (Type t in Assembly.Load("Assembly-CSharp").GetTypes())
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { } a && a.loadType == when)
                    m.Invoke(null, null);
    }

    static void Print(Transform t, string indent)
    {
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (Transform c in t)
            Print(c, indent + "  ");
    }
}
