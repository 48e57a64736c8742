/*
 * Drives CameraMovable through chosen screen and orthographic sizes, checking half extents,
 * dead-zone following, map clamping, drag panning and glide, then which Canvas
 * MatchUtils.GetWidgetCanvas picks. The root behaviour sits on an inactive object, so the drag
 * glide advances only when Frame ticks EngineLoop and then calls its private LateUpdate by
 * reflection.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Needs GameRootBehaviour.
[Collection("Engine")]
public class CameraAndCanvasTests
{
    // A script root that never wakes (its object is inactive); its LateUpdate is raised by hand.
    static GameRootBehaviour Root()
    {
        var go = new GameObject("root");
        go.SetActive(false);
        GameRootBehaviour.I = go.AddComponent<GameRootBehaviour>();
        return GameRootBehaviour.I;
    }

    static void Frame(GameRootBehaviour root)
    {
        EngineLoop.Tick(1f / 60);
        typeof(GameRootBehaviour).GetMethod("LateUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(root, null);
    }

    static PointerEventData At(float x, float y)
    {
        return new PointerEventData(null) { position = new Vector2(x, y) };
    }

    static CameraMovable Movable(bool centreMode, float size, int width, int height)
    {
        Transform cam;
        return Movable(centreMode, size, width, height, out cam);
    }

    static CameraMovable Movable(bool centreMode, float size, int width, int height, out Transform camTrans)
    {
        Screen.SetResolution(width, height, false);
        var cam = new GameObject("cam").AddComponent<Camera>();
        cam.orthographicSize = size;
        camTrans = cam.transform;
        var movable = new CameraMovable(cam, centreMode);
        movable.Adaptation();
        return movable;
    }

    [Fact]
    public void AdaptationTakesHalfExtentsFromCameraAndScreen()
    {
        EngineLoop.Reset();
        var tall = Movable(false, 6.4f, 1080, 2400);
        // The expected values fit a half width of 6.4 × 9/16 = 3.6 and a half height of 3.6 ×
        // 2400/1080 = 8 on the tall screen, while the wide screen keeps 6.4 as its half height.
        Assert.Equal(3.6f, tall.HW, 3);
        Assert.Equal(8f, tall.HH, 3);
        var wide = Movable(false, 6.4f, 1920, 1080);
        Assert.Equal(6.4f, wide.HH, 3);
        Assert.Equal(6.4f * 1920 / 1080, wide.HW, 3);
    }

    [Fact]
    public void SetCameraPositionCentresOrKeepsTheTargetInTheDeadZone()
    {
        EngineLoop.Reset();
        Transform cam;
        var centred = Movable(true, 5, 1000, 1000, out cam);
        centred.SetCameraPosition(new Vector2(7, 8), false);
        Assert.Equal(new Vector2(7, 8), (Vector2)cam.localPosition);

        // Size 5 on a square 1000 by 1000 screen gives half extents of 5 each, so on a 40 by 40
        // map the camera centre can go no further than 40 − 5 = 35.
        var movable = Movable(false, 5, 1000, 1000, out cam);
        movable.SetMapRect(Vector2.zero, new Vector2(40, 40));
        cam.localPosition = new Vector3(10, 10, 0);
        // A target 1 unit off centre moves nothing, one 10 units off pulls the camera to 18, which
        // is 2 units short of it, and near the far corner the camera stops at 35.
        movable.SetCameraPosition(new Vector2(11, 9), false);
        Assert.Equal(new Vector2(10, 10), (Vector2)cam.localPosition);
        movable.SetCameraPosition(new Vector2(20, 10), false);
        Assert.Equal(new Vector2(18, 10), (Vector2)cam.localPosition);
        movable.SetCameraPosition(new Vector2(39, 39), false);
        Assert.Equal(new Vector2(35, 35), (Vector2)cam.localPosition);

        // Followed: the camera glides; a target stepping back while still in view leaves the glide be.
        cam.localPosition = new Vector3(10, 10, 0);
        // The second target at 14 is still in view of the camera heading for 18, so after 0.5 s
        // the camera sits at 18 rather than coming back.
        movable.SetCameraPosition(new Vector2(20, 10), true);
        movable.SetCameraPosition(new Vector2(14, 10), true);
        for (int i = 0; i < 5; i++)
            EngineLoop.Tick(0.1f);
        Assert.Equal(new Vector2(18, 10), (Vector2)cam.localPosition);
    }

    [Fact]
    public void DragPansWithClampingThenGlidesUntilStopped()
    {
        EngineLoop.Reset();
        var root = Root();
        Transform cam;
        var movable = Movable(false, 5, 1000, 1000, out cam);
        movable.SetMapRect(Vector2.zero, new Vector2(100, 20));
        cam.localPosition = new Vector3(10, 10, 0);
        movable.InitCameraMotion();

        movable.OnStartDragCamera(At(0, 0));
        // Ten units over 1000 pixels is 100 pixels a unit, so a 2000 pixel drag asks for 20 units,
        // far past the limit of 20 − 5 = 15 on the map's height.
        movable.OnDragCamera(At(0, -2000));
        Assert.Equal(new Vector2(10, 15), (Vector2)cam.localPosition);
        for (int i = 1; i <= 10; i++)
        {
            // The drag ends 300 pixels from where it started, which at 100 pixels a unit moves the
            // camera from 10 to 13.
            movable.OnDragCamera(At(-30 * i, 0));
            Frame(root);
        }
        Assert.Equal(13f, cam.localPosition.x, 3);
        movable.OnEndDragCamera(At(0, 0));
        Assert.True(movable.IsDraging());
        Frame(root);
        float glided = cam.localPosition.x;
        Assert.True(glided > 13f);
        Frame(root);
        Assert.True(cam.localPosition.x > glided);
        // IsDraging stays true through the glide until TryToStopDragCamera stops it, and the frame
        // after that leaves the camera still.
        Assert.True(movable.TryToStopDragCamera());
        Assert.False(movable.IsDraging());
        glided = cam.localPosition.x;
        Frame(root);
        Assert.Equal(glided, cam.localPosition.x);
        movable.DisposeCameraMotion();
    }

    [Fact]
    public void WidgetCanvasPrefersTheRootUICanvas()
    {
        EngineLoop.Reset();
        Assert.Null(MatchUtils.GetWidgetCanvas(null));
        var parent = new GameObject("canvas").AddComponent<Canvas>();
        var widget = new GameObject("widget").AddComponent<CutoutMatching>();
        widget.transform.SetParent(parent.transform, false);
        // With no root behaviour the widget's parent canvas is found, and once a root with a
        // UICanvas exists that canvas wins.
        GameRootBehaviour.I = null;
        Assert.Same(parent, MatchUtils.GetWidgetCanvas(widget));
        var root = Root();
        root.UICanvas = new GameObject("ui").AddComponent<Canvas>();
        Assert.Same(root.UICanvas, MatchUtils.GetWidgetCanvas(widget));
    }
}
