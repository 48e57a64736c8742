/*
 * Hosts the game's root MonoBehaviour. It exposes the scene camera and UI canvases through a
 * static instance, and sets up the Mars timer clock and the script assembly paths before the base
 * start. Each frame it drives timers, the game date, MainLooper and subscribed update handlers,
 * and, once a script root exists, that script's update method. Unity lifecycle callbacks are
 * forwarded to the matching public events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameRootBehaviour : ILRootBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last instance to wake.
    /// </summary>
    public static GameRootBehaviour I;
    public Camera SceneCamera;
    public Canvas UIButtomCanvas;
    public Canvas UICanvas;
    public Canvas UITopCanvas;
    public Canvas UITop0Canvas;
    public Canvas UITop1Canvas;
    public Canvas UILowestCanvas;
    public GameObject ClickEffectPfb;


    [SerializeField]
    public Text ProgText;
    [SerializeField]
    public Transform Loading;

    /// <summary>
    /// Each camera getter reads the canvas's worldCamera on every call, so it follows later changes
    /// to the canvas.
    /// </summary>
    public Camera UIButtomCamera { get { return UIButtomCanvas.worldCamera; } }
    public Camera UICamera { get { return UICanvas.worldCamera; } }
    public Camera UITopCamera { get { return UITopCanvas.worldCamera; } }
    public Camera UITop0Camera { get { return UITop0Canvas.worldCamera; } }
    public Camera UITop1Camera { get { return UITop1Canvas.worldCamera; } }

    bool isLoadUICanvasSizeDelta;
    Vector2 uICanvasSizeDelta;

    /// <summary>
    /// Read once from the UI canvas RectTransform on first access and then cached, so later canvas
    /// resizes are not seen here.
    /// </summary>
    public Vector2 UICanvasSizeDelta {
        get {
            if( ! isLoadUICanvasSizeDelta )
            {
                uICanvasSizeDelta = UICanvas.GetComponent<RectTransform>().sizeDelta;
                isLoadUICanvasSizeDelta = true;
            }

            return uICanvasSizeDelta;
        }
    }

    public bool IsGameRunning { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "GameScene"; } }

    public event Action OnUpdateEvents;
    public event Action OnLateUpdateEvents;
    public event Action OnApplicationQuitEvents;
    public event Action<bool> OnApplicationPauseEvents;
    public event Action<bool> OnApplicationFocusEvents;

    void Awake()
    {
        I = this;

        // Looks the canvas up by object name rather than through the UILowestCanvas field. If no
        // object has that name, Find returns null and reading transform throws.
        LoadingDlg.I.Show(GameObject.Find("UILowestCanvas").transform, "LauncherDlg");
    }

    void Update()
    {
        // TimerMgr.I is created in Start, which Unity runs before the first Update, so it is set
        // by this point.
        Mars.Core.TimerMgr.I.Schedule();
        if (Mars.Core.DateMgr.Game != null)
            Mars.Core.DateMgr.Game.Schedule();

        MainLooper.OnFrame();

        if (OnUpdateEvents != null)
            OnUpdateEvents();

        // ScriptRoot stays null until the base class provides it, so the script update is skipped
        // until then.
        if (ScriptRoot != null)
            UpdateLogicRoot();
    }

    void LateUpdate()
    {
        if (OnLateUpdateEvents != null)
            OnLateUpdateEvents();
    }

    void OnApplicationQuit()
    {
        if (OnApplicationQuitEvents != null)
            OnApplicationQuitEvents();
    }

    void OnApplicationPause(bool paused)
    {
        if (OnApplicationPauseEvents != null)
            OnApplicationPauseEvents(paused);
    }

    void OnApplicationFocus(bool focus)
    {
        if (OnApplicationFocusEvents != null)
            OnApplicationFocusEvents(focus);
    }

    protected override void Start()
    {
        // The timer clock is real time since startup scaled by TimeMgr.ONE_SEC and truncated to
        // long, so it keeps advancing while Time.timeScale is zero.
        global::Mars.Core.TimerMgr.I = new global::Mars.Core.TimerMgr(() => (long)(Time.realtimeSinceStartup * TimeMgr.ONE_SEC));

        // These paths and the script name are assigned before base.Start is called, so they are in
        // place when it runs.
        AssemblyPath = "cfg2/cfg2.bytes";
        AssemblyPdbPath = "cfg2/cfg20.bytes";
        ScriptName = "GameRoot";

        base.Start();
    }

    void UpdateLogicRoot()
    {
        // Calls the script root's update method through its AppDomain with an empty argument
        // array, once per frame from Update.
        ScriptRootType.AppDomain.Invoke(ScriptRootUpdateMethod, ScriptRoot, new object[0]);
    }
}
