/*
 * Tests UI controls against the engine stubs: ProgressBar countdowns and repeating cycles,
 * AmountRegulator clamping and long press, UIButton press feedback, UIClick, UIEvent pass-through,
 * UIPages selection, ButtonGroup, UIAdaptComponentSize and GraphicRaycastTarget. Each test gets a
 * reset engine and a game clock read from the clockMs field, so countdowns move only when a test
 * sets the time and then ticks EngineLoop. Small helpers build RectTransform children with named
 * components and deliver pointer events through ExecuteEvents.
 */
using System;
using System.Collections.Generic;
using Mars.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class ControlTests : IDisposable
{
    long clockMs;
    /// <summary>
    /// Captured when the test object is created, before the constructor replaces DateMgr.Game, and
    /// put back by Dispose.
    /// </summary>
    readonly DateMgr gameClock = DateMgr.Game;

    /// <summary>
    /// xUnit builds a new instance for each test and calls Dispose after it, so every test starts
    /// from a reset engine with its own clock.
    /// </summary>
    public ControlTests()
    {
        EngineLoop.Reset();
        // The seconds clock uses integer division, so 1002500 ms reads as 1002 s while the
        // millisecond clock reads 1002500.
        DateMgr.Game = new DateMgr(0, () => clockMs / 1000, () => clockMs);
    }

    public void Dispose()
    {
        DateMgr.Game = gameClock;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        foreach (var t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The Bar image and Text children exist before the ProgressBar is added.
    /// </summary>
    static ProgressBar Bar(out Image fill, out Text text)
    {
        var go = new GameObject("Progress", typeof(RectTransform));
        fill = Child(go, "Bar", typeof(Image)).GetComponent<Image>();
        text = Child(go, "Text", typeof(Text)).GetComponent<Text>();
        return go.AddComponent<ProgressBar>();
    }

    [Fact]
    public void ProgressBar_SetProgressByHandClampsAndReverses()
    {
        var bar = Bar(out var fill, out var text);
        bar.SetProgress(0.25f, "a");
        Assert.Equal(0.25f, fill.fillAmount);
        Assert.Equal("a", text.text);
        bar.SetProgress(1.5f, "b");
        Assert.Equal(1f, fill.fillAmount);
        bar.IsReverse = true;
        bar.SetProgress(0.25f, "c");
        // Reversed, a progress of 0.25 fills 1 − 0.25 = 0.75.
        Assert.Equal(0.75f, fill.fillAmount);
    }

    [Fact]
    public void ProgressBar_CountdownFollowsGameClockAndEndsOnce()
    {
        var bar = Bar(out var fill, out var text);
        clockMs = 1000000;
        // Counts down 10 s from 1000 s, which is the clock's current time.
        bar.SetData(1000, 10, false);
        bar.SetTimeFormat(1);
        int ended = 0;
        bar.StartWork(() => ended++);
        clockMs = 1002500;
        EngineLoop.Tick(0.1f);
        // 2.5 s of the 10 have passed, leaving 7.5/10 = 0.75 of the fill.
        Assert.Equal(0.75f, fill.fillAmount, 3);
        Assert.Equal("00:00:08", text.text);
        // While the countdown runs, progress and text set by hand are ignored.
        bar.SetProgress(0.1f, "ignored");
        Assert.Equal("00:00:08", text.text);
        bar.SetTimeFormat(0);
        clockMs = 1007000;
        EngineLoop.Tick(0.1f);
        Assert.Equal("00:04", text.text);
        // At 1010 s the countdown is over, and the second tick checks that the end callback is not
        // raised again.
        clockMs = 1010000;
        EngineLoop.Tick(0.1f);
        EngineLoop.Tick(0.1f);
        Assert.Equal(1, ended);
        Assert.Equal(1f, fill.fillAmount);
        // Once the countdown has ended, the bar takes values set by hand again.
        bar.SetProgress(0.5f, "free");
        Assert.Equal("free", text.text);

        // an expired countdown ends at StartWork
        bar.SetData(900, 10, false);
        bar.StartWork(() => ended++);
        Assert.Equal(2, ended);
    }

    [Fact]
    public void ProgressBar_RepeatedCallsBackOncePerCycle()
    {
        var bar = Bar(out var fill, out var text);
        bar.SetTimeFormat(-1);
        clockMs = 1000000;
        // A repeating 5 s cycle from 1000 s, with format −1 showing the fill as a percentage.
        bar.SetData(1000, 5, true);
        int cycles = 0;
        bar.StartWork(() => cycles++);
        foreach (long t in new long[] { 1000000, 1000500, 1003000, 1005200, 1005900, 1008750 })
        {
            clockMs = t;
            EngineLoop.Tick(0.1f);
        }
        Assert.Equal(2, cycles);
        // At 1008.75 s the bar is 3.75 s into its second cycle, leaving 1.25/5 = 25%.
        Assert.Equal("25.0%", text.text);
        Assert.Equal(0.25f, fill.fillAmount, 3);
        bar.StopWork();
        // StopWork leaves the bar full.
        Assert.Equal(1f, fill.fillAmount);
    }

    static AmountRegulator Regulator(bool press, out InputField input, out GameObject add, out GameObject sub, out GameObject max)
    {
        var go = new GameObject("Amount", typeof(RectTransform));
        // Inactive while built, so the regulator wakes only after its children exist and
        // EnablePress and ShowMaxButton are set.
        go.SetActive(false);
        input = Child(go, "AmountInputer", typeof(InputField)).GetComponent<InputField>();
        // Long-press regulators get LongPressEventTrigger on the add and sub buttons instead of
        // Button.
        Type btn = press ? typeof(LongPressEventTrigger) : typeof(Button);
        add = Child(go, "AddBtn", btn);
        sub = Child(go, "SubBtn", btn);
        max = Child(go, "MaxBtn", typeof(Button));
        var reg = go.AddComponent<AmountRegulator>();
        reg.EnablePress = press;
        reg.ShowMaxButton = true;
        go.SetActive(true);
        return reg;
    }

    static void Send<T>(GameObject go, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), f);
    }

    static void EndEdit(InputField input, string text)
    {
        // Setting the text and then activating and deactivating the field is how these tests end
        // an edit.
        input.text = text;
        input.ActivateInputField();
        input.DeactivateInputField();
    }

    [Fact]
    public void AmountRegulator_ClampsShowsAndRaisesOnlyOnChange()
    {
        var reg = Regulator(false, out var input, out var add, out var sub, out var max);
        var changes = new List<int>();
        reg.SetData(3, 5);
        // Hooked after SetData, so the starting value 3 is not recorded.
        reg.onValueChanged = changes.Add;
        Send(add, ExecuteEvents.pointerClickHandler);
        Assert.Equal("4", input.text);
        Send(max, ExecuteEvents.pointerClickHandler);
        // At the maximum of 5 the add click changes nothing and raises nothing, and sub then gives
        // 4.
        Send(add, ExecuteEvents.pointerClickHandler);
        Send(sub, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { 4, 5, 4 }, changes);
        // An edit above the maximum or one that is not a number restores the shown 4, while a
        // valid 2 is taken.
        EndEdit(input, "9");
        Assert.Equal("4", input.text);
        EndEdit(input, "x");
        Assert.Equal("4", input.text);
        EndEdit(input, "2");
        Assert.Equal(2, reg.Value);
        // With the last argument true the field shows value/max.
        reg.SetData(1, 5, 0, true);
        Assert.Equal("1/5", input.text);
        // Lowering the maximum to 0 brings the shown value to 0, and the sub click at 0 adds
        // nothing, so 0 is recorded once.
        reg.MaxValue = 0;
        Assert.Equal("0/0", input.text);
        Send(sub, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { 4, 5, 4, 2, 1, 0 }, changes);
    }

    [Fact]
    public void AmountRegulator_LongPressRepeatsUntilReleased()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var reg = Regulator(true, out var input, out var add, out var sub, out var max);
        reg.SetData(0, 100);
        Send(add, ExecuteEvents.pointerClickHandler);
        Assert.Equal(1, reg.Value);
        // Held for ten ticks of 0.05 s, 0.5 s in all, and the wide range leaves room for the
        // repeat timing.
        Send(add, ExecuteEvents.pointerDownHandler);
        for (int i = 0; i < 10; i++)
            EngineLoop.Tick(0.05f);
        Send(add, ExecuteEvents.pointerUpHandler);
        Send(add, ExecuteEvents.pointerClickHandler);
        int held = reg.Value;
        Assert.InRange(held, 4, 8);
        // Ticks after the release add nothing.
        EngineLoop.Tick(0.05f);
        EngineLoop.Tick(0.05f);
        Assert.Equal(held, reg.Value);
    }

    [Fact]
    public void UIButton_PressPopsScaleAndCallsBack_ClickHook()
    {
        var go = new GameObject("Btn", typeof(RectTransform));
        var button = go.AddComponent<Button>();
        var ui = go.AddComponent<UIButton>();
        int pressed = 0, clicked = 0;
        ui.OnButtonPointer = () => pressed++;
        UIButton.OnButtonPointerClick = () => clicked++;
        try
        {
            Send(go, ExecuteEvents.pointerDownHandler);
            // A press pops the scale to 1.1, which is 1.05 after 0.15 s and back at 1 after 0.35
            // s.
            Assert.Equal(1.1f, go.transform.localScale.x, 3);
            EngineLoop.Tick(0.15f);
            Assert.Equal(1.05f, go.transform.localScale.x, 3);
            EngineLoop.Tick(0.2f);
            Assert.Equal(1f, go.transform.localScale.x);
            // A press while dragging leaves the press count at 1.
            ExecuteEvents.Execute(go, new PointerEventData(null) { dragging = true }, ExecuteEvents.pointerDownHandler);
            Assert.Equal(1, pressed);
            EngineLoop.Tick(0.5f);
            // With the SpriteSwap transition there is no scale pop, but the press is still
            // reported.
            button.transition = Selectable.Transition.SpriteSwap;
            Send(go, ExecuteEvents.pointerDownHandler);
            Assert.Equal(1f, go.transform.localScale.x);
            Assert.Equal(2, pressed);
            Send(go, ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicked);
        }
        finally
        {
            // The click hook is static, so it is cleared for the other tests.
            UIButton.OnButtonPointerClick = null;
        }
    }

    [Fact]
    public void UIClick_HandsTheSelectedObjectToHandlers()
    {
        var es = new GameObject("EventSystem").AddComponent<EventSystem>();
        var target = new GameObject("Target");
        var click = new GameObject("Click").AddComponent<UIClick>();
        var got = new List<GameObject>();
        Action<GameObject> handler = got.Add;
        click.RegisterClickEvent(handler);
        es.SetSelectedGameObject(target);
        // Holding button 0 over two ticks hands the selected object over once, and after
        // unregistering a new press hands nothing.
        Input.SetMouseButton(0, true);
        EngineLoop.Tick(0.02f);
        EngineLoop.Tick(0.02f);
        click.UnregisterClickEvent(handler);
        Input.SetMouseButton(0, false);
        Input.SetMouseButton(0, true);
        EngineLoop.Tick(0.02f);
        Assert.Equal(new[] { target }, got);
    }

    [Fact]
    public void UIEvent_PassesThePointerEventToTheNextHitBelow()
    {
        var es = new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        var below = Child(canvas.gameObject, "Below", typeof(Image), typeof(Toggle));
        var top = Child(canvas.gameObject, "Top", typeof(Image), typeof(Toggle));
        foreach (var go in new[] { below, top })
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        EngineLoop.Tick(0.02f);
        var data = new PointerEventData(es) { position = new Vector2(Screen.width / 2, Screen.height / 2) };
        // The current raycast names the top toggle, so PassEvent sends the click to the toggle
        // beneath, and only that one switches on.
        data.pointerCurrentRaycast = new RaycastResult { gameObject = top };
        UIEvent.PassEvent(data, ExecuteEvents.pointerClickHandler);
        Assert.True(below.GetComponent<Toggle>().isOn);
        Assert.False(top.GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void UIPages_SetDefaultSelectsOnePageAndColoursItsLabel()
    {
        var root = new GameObject("Pages", typeof(RectTransform));
        var pages = new List<UIPage>();
        var events = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            var tab = Child(root, "Tab" + i, typeof(Toggle));
            var label = Child(tab, "Label", typeof(Text));
            var ui = label.AddComponent<UIText>();
            ui.color = TextColor.TOGGLEOFF;
            ui.toggleColor = TextColor.TOGGLEON;
            var page = tab.AddComponent<UIPage>();
            page.UseToggleTextColor = true;
            int n = i;
            page.onValueChanged.AddListener(on => events.Add(n + ":" + on));
            pages.Add(page);
        }
        var owner = root.AddComponent<UIPages>();
        pages.ForEach(p => p.Pages = owner);
        // Tab 1 is switched on first, raising 1:True, so SetDefault has another page to switch
        // off.
        pages[1].GetComponent<Toggle>().isOn = true;
        pages[0].SetDefault();
        Assert.Same(pages[0], owner.SelectedPage);
        Assert.Same(pages[0], pages[2].SelectedPage);
        Assert.True(pages[0].IsSelected);
        Assert.False(pages[1].IsSelected);
        Assert.False(pages[1].GetComponent<Toggle>().isOn);
        // SelCount counts selections of the page, so a second SetDefault makes it 2.
        Assert.Equal(1, pages[0].SelCount);
        Assert.Equal(UIText.ColorToggleOn, pages[0].Label.color);
        Assert.Equal(UIText.ColorToggleOff, pages[1].Label.color);
        pages[0].SetDefault();
        Assert.Equal(2, pages[0].SelCount);
        // Each SetDefault raises the selected page as on and every other page as off, even page 2,
        // which was already off.
        Assert.Equal(new[] { "1:True", "0:True", "1:False", "2:False", "0:True", "1:False", "2:False" }, events);
    }

    [Fact]
    public void ButtonGroup_ShowsOneOfThePair()
    {
        var go = new GameObject("Group", typeof(RectTransform));
        var group = go.AddComponent<ButtonGroup>();
        group.Actived = Child(go, "On").transform;
        group.Deactived = Child(go, "Off").transform;
        // SetActiveEx hides by scaling to zero
        group.SetEnabled(false);
        Assert.Equal(Vector3.zero, group.Actived.localScale);
        Assert.Equal(Vector3.one, group.Deactived.localScale);
        group.SetEnabled(true);
        Assert.Equal(Vector3.one, group.Actived.localScale);
        Assert.Equal(Vector3.zero, group.Deactived.localScale);
    }

    [Fact]
    public void UIAdaptComponentSize_CopiesTheOtherSizeEachFrame()
    {
        var a = new GameObject("A", typeof(RectTransform));
        var b = new GameObject("B", typeof(RectTransform));
        a.AddComponent<UIAdaptComponentSize>().Rect = (RectTransform)b.transform;
        ((RectTransform)b.transform).sizeDelta = new Vector2(30, 40);
        // The size is copied on a tick, and copied again after B changes.
        EngineLoop.Tick(0.02f);
        Assert.Equal(new Vector2(30, 40), ((RectTransform)a.transform).sizeDelta);
        ((RectTransform)b.transform).sizeDelta = new Vector2(50, 10);
        EngineLoop.Tick(0.02f);
        Assert.Equal(new Vector2(50, 10), ((RectTransform)a.transform).sizeDelta);
    }

    [Fact]
    public void GraphicRaycastTarget_IsClearButCatchesRaycasts()
    {
        var es = new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        var go = Child(canvas.gameObject, "Catcher", typeof(GraphicRaycastTarget));
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        var g = go.GetComponent<GraphicRaycastTarget>();
        g.color = Color.red;
        // The colour set here is dropped and the graphic stays clear, yet the object is still the
        // top raycast hit at the screen centre.
        Assert.Equal(Color.clear, g.color);
        EngineLoop.Tick(0.02f);
        var hits = new List<RaycastResult>();
        es.RaycastAll(new PointerEventData(es) { position = new Vector2(Screen.width / 2, Screen.height / 2) }, hits);
        Assert.Same(go, hits[0].gameObject);
    }
}
