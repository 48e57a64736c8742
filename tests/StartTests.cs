/*
 * Launches the game through Program.BuildLaunchScene and checks what the first frames set up: the
 * launcher dialog under the lowest UI canvas, GameMain, the script root's progress and the order
 * of per-frame work. Launch resets EngineLoop, builds the scene, runs one 60 Hz tick and records
 * that it did, so Dispose only tears down the network manager after a launch. The loading dialog
 * and virtual screen tests do not launch; they reset the loop and use the singletons directly.
 */
using System.Collections.Generic;
using Mars.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class StartTests : System.IDisposable
{
    /// <summary>
    /// Stays false in tests that reset the loop without launching.
    /// </summary>
    bool launched;

    GameRootBehaviour Launch()
    {
        EngineLoop.Reset();
        var behaviour = Program.BuildLaunchScene();
        // Start-up work needs this first frame; the progress test reads 50% straight after it.
        EngineLoop.Tick(1f / 60f);
        launched = true;
        return behaviour;
    }

    public void Dispose()
    {
        // The script root's network manager joins the connection's static events at each start.
        if (launched)
            NetLib.NetworkMgr.I.Dispose();
    }

    [Fact]
    public void StartUpShowsTheDialogStartsGameMainAndTheScriptRootAndRunsEachFrameInOrder()
    {
        var behaviour = Launch();
        var dlg = GameObject.Find("LauncherDlg");
        Assert.NotNull(dlg);
        Assert.Equal("UILowestCanvas", dlg.transform.parent.name);
        Assert.True(GameMain.I.IsInit);
        Assert.True(behaviour.IsJit);
        // The launch selects "cn" as the language.
        Assert.Equal("cn", Localize.Language);
        var screen = VirtualScreen.I;
        Assert.NotNull(screen);
        // A second Init keeps the existing VirtualScreen instead of replacing it.
        GameMain.I.Init();
        Assert.Same(screen, VirtualScreen.I);

        var order = new List<string>();
        TimerMgr.I.SetTimer("t", 0, s => order.Add("timer"));
        long ms = 0;
        // The game clock reads the local ms counter. Both timers have zero delay, so they fire on
        // the next tick.
        DateMgr.Game = new DateMgr(0, () => ms / 1000, () => ms);
        DateMgr.Game.SetTimer("d", 0, s => order.Add("date"));
        Mars.Core.Network.Scheduler.I.Post(() => order.Add("looper"));
        behaviour.OnUpdateEvents += () => order.Add("update");
        behaviour.OnLateUpdateEvents += () => order.Add("late");
        EngineLoop.Tick(1f / 60f);
        // One frame must run the timers, then the game clock, then the scheduler queue, then the
        // update and late-update handlers. Entries after the first five are not checked.
        Assert.Equal(new[] { "timer", "date", "looper", "update", "late" }, order.GetRange(0, 5));
        // DateMgr.Game is static, so it is cleared to keep this clock out of later tests.
        DateMgr.Game = null;

        var raised = new List<string>();
        behaviour.OnApplicationPauseEvents += p => raised.Add("pause " + p);
        behaviour.OnApplicationFocusEvents += f => raised.Add("focus " + f);
        behaviour.OnApplicationQuitEvents += () => raised.Add("quit");
        // Each broadcast engine message reaches the behaviour, which forwards it to its matching
        // event with the argument it received.
        EngineLoop.Broadcast("OnApplicationPause", true);
        EngineLoop.Broadcast("OnApplicationFocus", false);
        EngineLoop.Broadcast("OnApplicationQuit");
        Assert.Equal(new[] { "pause True", "focus False", "quit" }, raised);
    }

    [Fact]
    public void ScriptRootReportsProgressAndHidesTheDialog()
    {
        Launch();
        var dlg = GameObject.Find("LauncherDlg");
        var text = dlg.transform.Find("SA/ProgText").GetComponent<Text>();
        var fill = dlg.transform.Find("SA/ProgBar/Prog").GetComponent<Image>();
        // After the launch tick the script root has reported half its progress, and the next tick
        // reaches 100%.
        Assert.Equal("50%", text.text);
        Assert.True(fill.transform.parent.gameObject.activeSelf);
        EngineLoop.Tick(1f / 60f);
        Assert.Equal("100%", text.text);
        // Forty more frames let the fill catch up with the text and let the dialog hide itself.
        for (int i = 0; i < 40; i++)
            EngineLoop.Tick(1f / 60f);
        Assert.Equal(1f, fill.fillAmount, 3);
        Assert.False(dlg.activeSelf);
    }

    [Fact]
    public void AClickInTheStartedSceneHandsTheScenesSelectedObjectToItsHandler()
    {
        Launch();
        var target = new GameObject("Target");
        EventSystem.current.SetSelectedGameObject(target);
        Assert.Equal("EventSystem", EventSystem.current.name);
        var got = new List<GameObject>();
        new GameObject("Click").AddComponent<UIClick>().RegisterClickEvent(got.Add);
        // With the mouse button held, the next tick's UIClick passes the EventSystem's selected
        // object to the registered handler.
        Input.SetMouseButton(0, true);
        EngineLoop.Tick(1f / 60f);
        Assert.Equal(new[] { target }, got);
    }

    [Fact]
    public void GameMainLoadsScenesAndShowsFps()
    {
        var behaviour = Launch();
        var args = new Dbase("level", 3);
        GameMain.I.LoadScene("GameScene", args);
        // LoadScene keeps the same args object and marks the game as running.
        Assert.Same(args, GameMain.I.LoadSceneArgs);
        Assert.True(behaviour.IsGameRunning);

        GameMain.I.ShowFps();
        // Calling ShowFps a second time does not add a second HUDFPS.
        GameMain.I.ShowFps();
        Assert.Single(GameMain.I.GetComponents<HUDFPS>());
        GameMain.I.HideFps();
        // HideFps's removal only shows up after a tick, because destroying a component takes
        // effect at the end of the frame.
        EngineLoop.Tick(1f / 60f);
        Assert.Empty(GameMain.I.GetComponents<HUDFPS>());

        int guis = 0;
        // OnGUIEvents fires once per tick.
        GameMain.I.OnGUIEvents += () => guis++;
        EngineLoop.Tick(1f / 60f);
        Assert.Equal(1, guis);
    }

    [Fact]
    public void LoadingDlgMovesTheFillShowsTextsAndPausesItsScrollers()
    {
        EngineLoop.Reset();
        var dlg = LoadingDlg.I;
        dlg.ShowProgressText(true);
        var fill = dlg.transform.Find("SA/ProgBar/Prog").GetComponent<Image>();
        // The text changes at once, but the fill eases toward its target. A quarter second in it
        // is part of the way, and by 0.55 s it sits at 50/100 = 0.5.
        dlg.SetProgress(50, "half");
        EngineLoop.Tick(0.25f);
        Assert.InRange(fill.fillAmount, 0.01f, 0.49f);
        EngineLoop.Tick(0.3f);
        Assert.Equal(0.5f, fill.fillAmount, 3);
        Assert.Equal("half", dlg.transform.Find("SA/ProgText").GetComponent<Text>().text);

        dlg.ShowProgressText(false);
        Assert.False(fill.transform.parent.gameObject.activeSelf);
        var warning = dlg.transform.Find("SA/WarningPanel").gameObject;
        // The warning panel starts shown unless the build is the oversea version.
        Assert.Equal(!Platform.IsOverseaVersion(), warning.activeSelf);
        dlg.ShowWarnText(false);
        Assert.False(warning.activeSelf);
        dlg.Hide();
        Assert.False(dlg.gameObject.activeSelf);
        dlg.Show();
        Assert.True(dlg.gameObject.activeSelf);

        var scroll = dlg.GetComponentInChildren<CyclicScroll>();
        // The scroller starts still; ResumeMovable and StopMovable switch it on and off.
        Assert.False(scroll.IsMovable);
        dlg.ResumeMovable();
        Assert.True(scroll.IsMovable);
        dlg.StopMovable();
        Assert.False(scroll.IsMovable);
    }

    [Fact]
    public void VirtualScreenCapsItsSizeShowsTheStripsAndAnchorsARect()
    {
        EngineLoop.Reset();
        // On a 1400x2000 screen the virtual size is capped at 1000x1600, and R and U become
        // active.
        Screen.SetResolution(1400, 2000, false);
        VirtualScreen.StartVirtualScreen();
        var vs = VirtualScreen.I;
        Assert.Equal(1000f, vs.width);
        Assert.Equal(1600f, vs.height);
        Assert.True(vs.R.gameObject.activeSelf);
        Assert.True(vs.U.gameObject.activeSelf);

        var sa = new GameObject("sa", typeof(RectTransform)).GetComponent<RectTransform>();
        sa.SetParent(vs.transform, false);
        sa.anchorMin = Vector2.zero;
        sa.anchorMax = Vector2.one;
        sa.sizeDelta = Vector2.zero;
        // A stretched rect is re-anchored to the virtual area. Across, (1400-1000)/2 = 200 and
        // 200+1000 = 1200, giving anchors 200/1400 and 1200/1400; the top anchor is 1600/2000 =
        // 0.8.
        vs.ShowInVirtualScreen(sa);
        Assert.Equal(200f / 1400f, sa.anchorMin.x, 4);
        Assert.Equal(1200f / 1400f, sa.anchorMax.x, 4);
        Assert.Equal(1600f / 2000f, sa.anchorMax.y, 4);

        EngineLoop.Reset();
        Screen.SetResolution(800, 1200, false);
        VirtualScreen.StartVirtualScreen();
        // 800x1200 is within the cap, so the width stays 800 and R and U stay inactive.
        Assert.Equal(800f, VirtualScreen.I.width);
        Assert.False(VirtualScreen.I.R.gameObject.activeSelf);
        Assert.False(VirtualScreen.I.U.gameObject.activeSelf);
    }

    [Fact]
    public void CanvasSizeIsCachedAndCamerasComeFromTheCanvases()
    {
        var behaviour = Launch();
        Vector2 size = behaviour.UICanvasSizeDelta;
        Assert.Equal(new Vector2(Screen.width, Screen.height), size);
        behaviour.UICanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
        // Resizing the canvas rect does not change UICanvasSizeDelta, so the size is read once and
        // then kept.
        Assert.Equal(size, behaviour.UICanvasSizeDelta);
        Assert.Same(behaviour.UICanvas.worldCamera, behaviour.UICamera);
        Assert.Same(behaviour.UITop1Canvas.worldCamera, behaviour.UITop1Camera);
    }
}
