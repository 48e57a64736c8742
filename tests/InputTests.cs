/*
 * Drives the input components with hand-built PointerEventData sent through ExecuteEvents, and
 * moves time only through EngineLoop.Tick, so every timing check rests on explicit elapsed
 * seconds. Each test calls EngineLoop.Reset first and builds its GameObjects in code. Most tests
 * record what listeners receive in a list or counter and compare that record with the expected
 * sequence. The geometry tests set up drag areas and map cameras so that one world unit equals one
 * screen pixel or a known half-screen size, which makes each expected position a plain sum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another. These tests need that because they
/// write shared static values such as Platform.HalfOfScreenWidth and the screen resolution.
/// </summary>
[Collection("Engine")]
public class InputTests
{
    /// <summary>
    /// Both coordinates default to zero, and the event is built with no EventSystem; it is passed
    /// straight to ExecuteEvents.
    /// </summary>
    static PointerEventData Pointer(float x = 0, float y = 0)
    {
        return new PointerEventData(null) { position = new Vector2(x, y) };
    }

    /// <summary>
    /// With a null parent the rect stays at the scene root, and the size is applied after
    /// parenting.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, Vector2 size)
    {
        var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        if (parent != null)
            rt.SetParent(parent, false);
        rt.sizeDelta = size;
        return rt;
    }

    [Fact]
    public void PointerListenerForwardsEventsAndDropsDragAndLongPressClicks()
    {
        // When neither ignore flag is set, each pointer callback is forwarded one-to-one, in the
        // order it was sent.
        EngineLoop.Reset();
        var go = new GameObject("btn");
        var listener = go.AddComponent<EventPointerListener>();
        var got = new List<string>();
        listener.onPointerEnter.AddListener(e => got.Add("enter"));
        listener.onPointerDown.AddListener(e => got.Add("down"));
        listener.onPointerUp.AddListener(e => got.Add("up"));
        listener.onPointerClick.AddListener(e => got.Add("click"));
        listener.onPointerExit.AddListener(e => got.Add("exit"));
        var data = Pointer();
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
        Assert.Equal(new[] { "enter", "down", "up", "click", "exit" }, got);

        // With dragging set, the first click still arrives because ignoreDragginClick is off; once
        // that flag is on, the second click is dropped, leaving one entry.
        got.Clear();
        data.dragging = true;
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        listener.ignoreDragginClick = true;
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "click" }, got);

        // With ignoreLongTimePress on, a press held for 0.3 s loses its click while a 0.1 s press
        // keeps it. Down and up are forwarded both times, so the cut-off lies between those two
        // durations.
        got.Clear();
        data.dragging = false;
        listener.ignoreLongTimePress = true;
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        EngineLoop.Tick(0.3f);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        EngineLoop.Tick(0.1f);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "down", "up", "down", "up", "click" }, got);
    }

    [Fact]
    public void DragListenerForwardsDragAndDrop()
    {
        EngineLoop.Reset();
        var go = new GameObject("item");
        var listener = go.AddComponent<EventDragListener>();
        var got = new List<string>();
        listener.onBeginDrag.AddListener(e => got.Add("begin"));
        listener.onDrag.AddListener(e => got.Add("drag"));
        listener.onEndDrag.AddListener(e => got.Add("end"));
        listener.onDrop.AddListener(e => got.Add("drop"));
        var data = Pointer();
        // Each drag callback is forwarded to its own event, in the order it was sent.
        ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.dropHandler);
        Assert.Equal(new[] { "begin", "drag", "end", "drop" }, got);
    }

    [Fact]
    public void LongPressFiresOnceThenCancelsAndDropsTheClick()
    {
        EngineLoop.Reset();
        var go = new GameObject("press");
        var trigger = go.AddComponent<LongPressEventTrigger>();
        var got = new List<string>();
        PointerEventData longData = null;
        // The long-press handler also stores the event it receives, so the test can check which
        // pointer data it carries.
        trigger.onLongPress.AddListener(e => { got.Add("long"); longData = e; });
        trigger.onLongPressCancel.AddListener(e => got.Add("cancel"));
        trigger.onPointerClick.AddListener(e => got.Add("click"));
        EngineLoop.Tick(0.02f);

        var down = Pointer();
        ExecuteEvents.Execute(go, down, ExecuteEvents.pointerDownHandler);
        // After 0.1 s of holding nothing has fired. By 0.5 s exactly one "long" has been recorded
        // across the two later ticks, so it is not repeated while the hold continues.
        EngineLoop.Tick(0.1f);
        Assert.Empty(got);
        EngineLoop.Tick(0.2f);
        EngineLoop.Tick(0.2f);
        Assert.Equal(new[] { "long" }, got);
        // The long-press event carries the PointerEventData from the down event, not a new one.
        Assert.Same(down, longData);
        var up = Pointer();
        // Releasing after a long press raises onLongPressCancel. Neither the exit nor the click
        // that follows adds an entry, so the click is swallowed.
        ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, up, ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute(go, up, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "long", "cancel" }, got);

        got.Clear();
        // The same down data then makes a 0.1 s press that yields a plain click with no cancel, so
        // the earlier long press left nothing behind.
        ExecuteEvents.Execute(go, down, ExecuteEvents.pointerDownHandler);
        EngineLoop.Tick(0.1f);
        ExecuteEvents.Execute(go, up, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, up, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "click" }, got);
    }

    // An orthographic camera at the origin showing one world unit per screen pixel.
    static Camera PixelCamera()
    {
        var cam = new GameObject("cam").AddComponent<Camera>();
        // orthographicSize is half the view height in world units, so half of Screen.height gives
        // one unit per pixel; a 1080-pixel screen gets a size of 540.
        cam.orthographicSize = Screen.height / 2f;
        // The camera sits 10 units back along z, facing the plane z = 0 where the test rects lie.
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    [Fact]
    public void DragObjectFollowsThePointerInsideItsArea()
    {
        EngineLoop.Reset();
        // The 200x200 area has no canvas, so its screen-to-local mapping comes only from the
        // attached camera.
        var area = Rect("area", null, new Vector2(200, 200)).gameObject.AddComponent<DragAreaBehaviour>();
        area.AttachedCamera = PixelCamera();
        var obj = Rect("obj", area.transform, new Vector2(20, 20)).gameObject.AddComponent<DragObjectBehaviour>();
        obj.SetDragArea(area);
        var drags = 0;
        obj.onDrag.AddListener(e => drags++);
        // With the camera at the origin and the area's default centred pivot, the screen centre
        // maps to local (0, 0).
        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 local;
        Assert.True(area.GetPosition(centre, out local));
        EngineLoop.Tick(0.02f);

        // A point 30 pixels right of and 40 pixels below the centre gives local (30, -40) at one
        // unit per pixel.
        Assert.True(area.GetPosition(centre + new Vector2(30, -40), out local));
        Assert.Equal(30f, local.x, 2);
        Assert.Equal(-40f, local.y, 2);
        // The area spans -100..100 on each axis around its centre, so (30, -40) is inside and x =
        // 120 is outside.
        Assert.True(area.ContainsAtArea(local));
        Assert.False(area.ContainsAtArea(new Vector2(120, 0)));

        var data = Pointer(centre.x, centre.y);
        // Dragging starts at the screen centre. Moving the pointer by (50, 30) puts the object at
        // anchoredPosition (50, 30), so it follows the pointer's offset.
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.beginDragHandler);
        Assert.True(obj.IsDraging);
        data.position = centre + new Vector2(50, 30);
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.dragHandler);
        var rt = (RectTransform)obj.transform;
        Assert.Equal(50f, rt.anchoredPosition.x, 2);
        Assert.Equal(30f, rt.anchoredPosition.y, 2);
        // At +150 the pointer is past the area's right edge at 100, so this step leaves x at 50
        // instead of moving the object out.
        data.position = centre + new Vector2(150, 30);
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.dragHandler);
        Assert.Equal(50f, rt.anchoredPosition.x, 2);
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.endDragHandler);
        Assert.False(obj.IsDraging);
        // onDrag counts both drag steps, including the one outside the area that left the object
        // in place.
        Assert.Equal(2, drags);
    }

    [Fact]
    public void DragWithoutAreaOrCameraOnlyForwards()
    {
        EngineLoop.Reset();
        // The area sits under a Canvas but gets no camera, and the object is never given a drag
        // area.
        var canvas = new GameObject("canvas", typeof(RectTransform)).AddComponent<Canvas>();
        var area = Rect("area", canvas.transform, new Vector2(200, 200)).gameObject.AddComponent<DragAreaBehaviour>();
        var obj = Rect("obj", area.transform, new Vector2(20, 20)).gameObject.AddComponent<DragObjectBehaviour>();
        var drags = 0;
        obj.onDrag.AddListener(e => drags++);
        EngineLoop.Tick(0.02f);

        Vector2 local;
        // Without a camera the conversion fails, returning false with local left at zero.
        Assert.False(area.GetPosition(new Vector2(960, 540), out local));
        Assert.Equal(Vector2.zero, local);
        var data = Pointer(0, 0);
        // Beginning the drag does not mark the object as dragging. The drag event is still
        // forwarded once, and the object keeps its zero position.
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.beginDragHandler);
        data.position = new Vector2(50, 50);
        ExecuteEvents.Execute(obj.gameObject, data, ExecuteEvents.dragHandler);
        Assert.False(obj.IsDraging);
        Assert.Equal(1, drags);
        Assert.Equal(Vector2.zero, ((RectTransform)obj.transform).anchoredPosition);
    }

    [Fact]
    public void DragOnAChildScrollsTheParentScrollRect()
    {
        EngineLoop.Reset();
        // A 100x100 scroll view holds content 300 tall, pivoted at its top edge and starting 50
        // units up, with horizontal scrolling off.
        var scroll = Rect("scroll", null, new Vector2(100, 100)).gameObject.AddComponent<ScrollRect>();
        var content = Rect("content", scroll.transform, new Vector2(100, 300));
        content.pivot = new Vector2(0.5f, 1f);
        content.anchoredPosition = new Vector2(0, 50);
        scroll.content = content;
        scroll.horizontal = false;
        // The drag-forwarding item sits inside the content, so events sent to it are expected to
        // move the parent ScrollRect.
        var item = Rect("item", content, new Vector2(100, 50)).gameObject.AddComponent<DragEventForward>();
        EngineLoop.Tick(0.02f);

        var data = Pointer(10, 0);
        // The potential-drag event goes first, as an EventSystem sends it before a drag begins.
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.initializePotentialDrag);
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.beginDragHandler);
        // The pointer moves by (30, 80). The vertical 80 adds to the starting 50 to give 130, and
        // the 30 across is ignored because horizontal is false.
        data.position = new Vector2(40, 80);
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(item.gameObject, data, ExecuteEvents.endDragHandler);
        Assert.Equal(0f, content.anchoredPosition.x, 2);
        Assert.Equal(130f, content.anchoredPosition.y, 2);
    }

    [Fact]
    public void CameraOfMapKeepsTheCameraInsideTheMap()
    {
        EngineLoop.Reset();
        // Half the screen is 5 by 3 world units, so in a 20x10 map the camera centre is held to x
        // 5..15 and y 3..7.
        Platform.HalfOfScreenWidth = 5;
        Platform.HalfOfScreenHeight = 3;
        var cam = new GameObject("cam").AddComponent<CameraOfMap>();
        cam.transform.position = new Vector3(0, 0, -10);
        EngineLoop.Tick(0.02f);
        cam.SetMapRect(new Rect(0, 0, 20, 10));
        // (1, 1) is pulled up to the lower-left limit (5, 3), and z stays at -10.
        cam.SetPosition(new Vector2(1, 1));
        Assert.Equal(new Vector3(5, 3, -10), cam.transform.position);
        // (30, 8) is pulled back to the upper-right limit (15, 7).
        cam.SetPosition(new Vector2(30, 8));
        Assert.Equal(new Vector3(15, 7, -10), cam.transform.position);
        // (9, 4) is already inside the limits and is kept.
        cam.SetPosition(new Vector2(9, 4));
        Assert.Equal(new Vector3(9, 4, -10), cam.transform.position);
        // An 8x4 map is smaller than the 10x6 view on both axes, so the camera goes to the map
        // centre (4, 2) whatever position is asked for.
        cam.SetMapRect(new Rect(0, 0, 8, 4));
        cam.SetPosition(new Vector2(1, 1));
        Assert.Equal(new Vector3(4, 2, -10), cam.transform.position);
    }

    [Fact]
    public void MapBehavioursGrabTheirPartsAndDropListenersOnCleanup()
    {
        EngineLoop.Reset();
        // All the parts share one GameObject, and each behaviour's Init(null) is expected to find
        // the trigger and collider there.
        var go = new GameObject("map");
        go.AddComponent<BoxCollider2D>();
        var trigger = go.AddComponent<LongPressEventTrigger>();
        var map = go.AddComponent<MapBehaviour>();
        var obj = go.AddComponent<MapObjectBehaviour>();
        var room = go.AddComponent<RoomBehaviour>();
        var sprite = go.AddComponent<RoomSpriteBehaviour>();
        map.Init(null);
        obj.Init(null);
        room.Init(null);
        sprite.Init(null);
        Assert.Same(trigger, map._EventTrigger);
        Assert.Same(go.GetComponent<BoxCollider2D>(), sprite._Collider);

        // The size set through the map shows on the collider the room holds; the object has just
        // one BoxCollider2D.
        map.SetCollideSize(new Vector2(1, 2), new Vector2(3, 4));
        Assert.Equal(new Vector2(1, 2), room._Collider.offset);
        Assert.Equal(new Vector2(3, 4), room._Collider.size);
        // Turning interaction off through the room is reported by the object and the sprite, and
        // turning it on through the sprite is reported by the object.
        room.SetInteractive(false);
        Assert.False(obj.IsInteractive());
        Assert.False(sprite.IsInteractive());
        sprite.SetInteractive(true);
        Assert.True(obj.IsInteractive());

        // These listeners are added after Init. After Cleanup, neither a click nor a 0.5 s hold
        // reaches them.
        int clicks = 0;
        trigger.onPointerClick.AddListener(e => clicks++);
        trigger.onLongPress.AddListener(e => clicks++);
        map.Cleanup();
        ExecuteEvents.Execute(go, Pointer(), ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, Pointer(), ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, Pointer(), ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(go, Pointer(), ExecuteEvents.pointerDownHandler);
        EngineLoop.Tick(0.5f);
        Assert.Equal(0, clicks);
    }

    /// <summary>
    /// Advances the wheel at 60 frames per second until neither turning flag is set, and returns
    /// every TurningState seen. The 3000-frame cap (50 s) ends the loop if the wheel never stops.
    /// </summary>
    static HashSet<int> Spin(TurntableDrawBehaviour wheel)
    {
        var states = new HashSet<int>();
        for (int frames = 0; (wheel.IsTurning || wheel.IsTurning2) && frames < 3000; frames++)
        {
            EngineLoop.Tick(1f / 60);
            states.Add(wheel.TurningState);
        }
        return states;
    }

    [Fact]
    public void TurntableSpinsThroughItsPhasesAndStopsAtTheTarget()
    {
        EngineLoop.Reset();
        var wheel = new GameObject("wheel").AddComponent<TurntableDrawBehaviour>();
        int ends = 0;
        wheel.OnEndTurning = () => ends++;
        // The second StartTurn comes one frame into the first spin. The wheel still stops within
        // 30..32 degrees with one end callback, so the mid-spin call does not replace the target.
        wheel.StartTurn(30);
        EngineLoop.Tick(1f / 60);
        wheel.StartTurn(200);
        // The full spin passes through all four phases, 0 to 3.
        Assert.Equal(new HashSet<int> { 0, 1, 2, 3 }, Spin(wheel));
        Assert.False(wheel.IsTurning);
        Assert.Equal(1, ends);
        Assert.InRange(wheel.GetClockwiseAngle(), 30, 32);

        // The second mode passes only through phases 0 to 2, fires the end callback again, and
        // leaves Speed at MinSpeed.
        wheel.StartTurn2();
        Assert.Equal(new HashSet<int> { 0, 1, 2 }, Spin(wheel));
        Assert.False(wheel.IsTurning2);
        Assert.Equal(2, ends);
        Assert.Equal(wheel.MinSpeed, wheel.Speed);
    }

    [Fact]
    public void SceenMatchUsesWidthThenHeight()
    {
        EngineLoop.Reset();
        // On the tall 1080x2400 screen the half width is 3.6 and the half height follows the
        // aspect: 3.6 × 2400 / 1080 = 8. That value also becomes the orthographic size.
        Screen.SetResolution(1080, 2400, false);
        var cam = new GameObject("cam").AddComponent<Camera>();
        cam.orthographicSize = 6.4f;
        cam.gameObject.AddComponent<SceenMatchExtendMode>();
        EngineLoop.Tick(0.02f);
        Assert.Equal(3.6f, Platform.HalfOfScreenWidth, 3);
        Assert.Equal(8f, Platform.HalfOfScreenHeight, 3);
        Assert.Equal(8f, cam.orthographicSize, 3);

        // On the wide 1920x1080 screen the half height keeps the camera's 6.4, the half width
        // becomes 6.4 × 1920 / 1080 ≈ 11.38, and the size is unchanged.
        Screen.SetResolution(1920, 1080, false);
        var wide = new GameObject("wide").AddComponent<Camera>();
        wide.orthographicSize = 6.4f;
        wide.gameObject.AddComponent<SceenMatchExtendMode>();
        EngineLoop.Tick(0.02f);
        Assert.Equal(6.4f, Platform.HalfOfScreenHeight, 3);
        Assert.Equal(6.4f * 1920 / 1080, Platform.HalfOfScreenWidth, 3);
        Assert.Equal(6.4f, wide.orthographicSize, 3);
    }
}
