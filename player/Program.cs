/*
 * Runs the game's start-up without the editor. Main first invokes the BeforeSceneLoad hooks found
 * in Assembly-CSharp, then builds the launch scene, then invokes the AfterSceneLoad hooks, so only
 * the later hooks can find GameRoot. It then ticks EngineLoop at a fixed step until the frame
 * count runs out or Application.quitting fires. After each tick StartWatch polls the loading
 * dialog and GameMain and prints each change once. At the end it prints the active scene's
 * hierarchy.
 */
using System;
using System.Reflection;
using UnityEngine;

// Plays Unity's part: runs the start-up hooks, builds the launch scene, runs frames of 1/60 s and
// prints the scene after the last one. Argument: the number of frames (default 300).
public static class Program
{
    /// <summary>
    /// The index is each canvas's sortingOrder, and BuildLaunchScene assigns canvases 0 to 5 to the
    /// behaviour's fields in this order, so renaming, adding or reordering entries means changing
    /// those assignments too.
    /// </summary>
    static readonly string[] CanvasNames = { "UILowestCanvas", "UIButtomCanvas", "UICanvas", "UITopCanvas", "UITop0Canvas", "UITop1Canvas" };

    static int Main(string[] args)
    {
        // int.Parse throws on an argument that isn't a whole number; with no argument, 300 frames
        // at 1/60 s give 5 s of game time.
        int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
        RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
        BuildLaunchScene();
        RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        Console.WriteLine("player: launch scene built, running " + frames + " frames");
        bool quit = false;
        // Subscribed before the loop, so a quit raised during any tick ends the loop after that
        // frame.
        Application.quitting += () => quit = true;
        var watch = new StartWatch();
        for (int i = 0; i < frames && !quit; i++)
        {
            // Each tick gets a fixed 1/60 s as its delta whatever the real elapsed time, so runs
            // repeat frame for frame.
            EngineLoop.Tick(1f / 60f);
            // Report runs after the tick, so it sees the state that frame's updates left.
            watch.Report();
        }
        // Quits only when the frames ran out, so a quit the game already made isn't repeated.
        if (!quit)
            Application.Quit();
        Console.WriteLine("player: stopped after frame " + Time.frameCount + " at " + Time.time.ToString("F2") + " s");
        // Only root objects are listed here; Print recurses into every child, indenting two spaces
        // more per level.
        foreach (GameObject go in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            Print(go.transform, "  ");
        return 0;
    }

    // The scene object holding the root behaviour, the scene camera and the UI camera that renders one
    // canvas per UI layer (lowest first), beside the scene's EventSystem. It is built inactive and activated last, so
    // Awake sees every reference set, as when Unity loads a scene.
    public static GameRootBehaviour BuildLaunchScene()
    {
        // The EventSystem is its own root object, active at once, outside the inactive GameRoot.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var root = new GameObject("GameRoot");
        root.SetActive(false);
        var sceneCamera = MakeCamera("SceneCamera", root.transform);
        var uiCamera = MakeCamera("UICamera", root.transform);
        var canvases = new Canvas[CanvasNames.Length];
        for (int i = 0; i < CanvasNames.Length; i++)
        {
            var go = new GameObject(CanvasNames[i], typeof(RectTransform));
            go.transform.SetParent(root.transform, false);
            canvases[i] = go.AddComponent<Canvas>();
            canvases[i].renderMode = RenderMode.ScreenSpaceCamera;
            // A higher sortingOrder draws on top, so UITop1Canvas (5) covers UICanvas (2), which
            // covers UILowestCanvas (0).
            canvases[i].sortingOrder = i;
            canvases[i].worldCamera = uiCamera;
        }
        var behaviour = root.AddComponent<GameRootBehaviour>();
        behaviour.SceneCamera = sceneCamera;
        behaviour.UILowestCanvas = canvases[0];
        behaviour.UIButtomCanvas = canvases[1];
        behaviour.UICanvas = canvases[2];
        behaviour.UITopCanvas = canvases[3];
        behaviour.UITop0Canvas = canvases[4];
        behaviour.UITop1Canvas = canvases[5];
        root.SetActive(true);
        return behaviour;
    }

    static Camera MakeCamera(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // At z -100 the camera, facing +z by default, sees objects placed at z 0 in front of it.
        go.transform.localPosition = new Vector3(0, 0, -100);
        return go.AddComponent<Camera>();
    }

    static void RunInitializers(RuntimeInitializeLoadType when)
    {
        // Scans every type, public and non-public static methods alike. Invoke passes no
        // arguments, so each hook must be parameterless.
        foreach (Type t in Assembly.Load("Assembly-CSharp").GetTypes())
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is { } a && a.loadType == when)
                    m.Invoke(null, null);
    }

    static void Print(Transform t, string indent)
    {
        // activeSelf is the object's own flag, so a child under an inactive parent is printed
        // without the mark.
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
        foreach (Transform c in t)
            Print(c, indent + "  ");
    }

    // Prints the start-up as it happens: the loading dialog, GameMain, the script root's progress.
    class StartWatch
    {
        /// <summary>
        /// Each flag is set the first time its event is seen, so its message prints once.
        /// </summary>
        bool dialog, init, hidden;
        /// <summary>
        /// The last label text printed; a new line is written only when the text changes.
        /// </summary>
        string progress;

        public void Report()
        {
            var dlg = LoadingDlg.I;
            // activeInHierarchy is true only when the dialog and all its parents are active.
            if (!dialog && dlg.gameObject.activeInHierarchy)
            {
                dialog = true;
                Console.WriteLine("frame " + Time.frameCount + ": loading dialog shown as " + dlg.name + " under " + dlg.transform.parent.name);
            }
            if (!init && GameMain.I.IsInit)
            {
                init = true;
                Console.WriteLine("frame " + Time.frameCount + ": GameMain initialised, virtual screen " + VirtualScreen.I.width + "x" + VirtualScreen.I.height + ", language " + Localize.Language + ", script root " + GameRootBehaviour.I.ScriptName + (GameRootBehaviour.I.IsJit ? " started (fast mode)" : ""));
            }
            // Both children are looked up every frame, even after the dialog is hidden; a missing
            // child makes GetComponent fail.
            string text = dlg.transform.Find("SA/ProgText").GetComponent<UnityEngine.UI.Text>().text;
            float fill = dlg.transform.Find("SA/ProgBar/Prog").GetComponent<UnityEngine.UI.Image>().fillAmount;
            if (text != progress)
            {
                progress = text;
                Console.WriteLine("frame " + Time.frameCount + ": progress " + text);
            }
            // Checks the dialog's own flag, so hiding only a parent doesn't count as hidden; the
            // fill printed is the one read in this frame.
            if (!hidden && !dlg.gameObject.activeSelf)
            {
                hidden = true;
                Console.WriteLine("frame " + Time.frameCount + ": loading dialog hidden, fill " + fill.ToString("F2"));
            }
        }
    }
}
