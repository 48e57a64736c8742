/*
 * Exercises visual components on EngineLoop: reparenting through ItweenUtils, the FostedGlass blur
 * pass, card flips alone and in a FlipTweenGroup, FramePlayer's frame stepping, and two
 * mesh-building Graphics, ImageVertexAni and DrowPolygon. Each test resets EngineLoop and then
 * moves time only through EngineLoop.Tick, so positions, frames and callbacks are checked at exact
 * moments. Mesh forces a rebuild and reads the vertices back, while AssertFacing and AssertNear
 * compare vectors by squared distance.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Sharing the "Engine" collection makes xUnit run these tests one after another with the other
/// engine test classes, because they all reset and tick the same EngineLoop.
/// </summary>
[Collection("Engine")]
public class EffectTests
{
    [Fact]
    public void SetParentTakesParentLayerAndResetsLocals()
    {
        EngineLoop.Reset();
        var parent = new GameObject("parent") { layer = 5 };
        parent.transform.localPosition = new Vector3(10, 0, 0);
        var child = new GameObject("child");
        child.transform.localPosition = new Vector3(3, 4, 5);
        child.transform.localEulerAngles = new Vector3(0, 30, 0);
        child.transform.localScale = new Vector3(2, 2, 2);

        ItweenUtils.SetParent(child, parent.transform);

        Assert.Same(parent.transform, child.transform.parent);
        Assert.Equal(5, child.layer);
        Assert.Equal(Vector3.zero, child.transform.localPosition);
        Assert.Equal(Vector3.zero, child.transform.localEulerAngles);
        Assert.Equal(Vector3.one, child.transform.localScale);
        // With its local position at zero, the child's world position equals the parent's (10, 0,
        // 0).
        Assert.Equal(new Vector3(10, 0, 0), child.transform.position);
    }

    [Fact]
    public void FrostedGlassBlursThroughItsMaterialOrPassesThrough()
    {
        EngineLoop.Reset();
        var glass = new GameObject("camera").AddComponent<FostedGlass>();
        var source = new RenderTexture(1920, 1080, 0) { filterMode = FilterMode.Point };
        // OnRenderImage is non-public, so it is reached through reflection. Null is passed as the
        // destination.
        var render = typeof(FostedGlass).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic);

        // Without a shader there is no material: the frame is copied as it is.
        render.Invoke(glass, new object[] { source, null });
        Assert.Null(glass.Mat);
        // The filter mode is still Point, which shows the source was left unchanged.
        Assert.Equal(FilterMode.Point, source.filterMode);

        // Spread 2.5 at a quarter of the size, plus 1 for the second of two iterations.
        glass.shader = Shader.Find("Custom/Blur");
        render.Invoke(glass, new object[] { source, null });
        // With a material present, the source is switched to bilinear filtering.
        Assert.Equal(FilterMode.Bilinear, source.filterMode);
        Assert.Equal(2.5f / 4 + 1, glass.Mat.GetFloat("_DownSampleValue"));
        Assert.Equal(HideFlags.DontSave, glass.Mat.hideFlags);
    }

    /// <summary>
    /// Builds a card whose children are Front at index 0 and Back at index 1, the layout
    /// AssertFacing reads.
    /// </summary>
    static FlipTweenBehaviour Card(string name)
    {
        var card = new GameObject(name, typeof(RectTransform));
        new GameObject("Front", typeof(RectTransform)).transform.SetParent(card.transform);
        new GameObject("Back", typeof(RectTransform)).transform.SetParent(card.transform);
        return card.AddComponent<FlipTweenBehaviour>();
    }

    static void AssertFacing(FlipTweenBehaviour card, Vector3 forward, string top)
    {
        var f = card.transform.localRotation * Vector3.forward;
        Assert.True(Vector3.Dot(f - forward, f - forward) < 1e-6f, "facing " + f);
        // Index 1 is the last sibling, which is where the face being shown is expected to be.
        Assert.Equal(top, card.transform.GetChild(1).name);
    }

    [Fact]
    public void CardFlipsHalfThenSwapsFaceThenFinishes()
    {
        EngineLoop.Reset();
        var card = Card("card");
        int finished = 0;
        card.ToBack(() => finished++);

        EngineLoop.Tick(0.5f);
        // At 0.5 s, half of the one-second flip, forward has turned to +x (edge-on). The card
        // still counts as at the front, and the callback has not run.
        AssertFacing(card, new Vector3(1, 0, 0), "Back");
        Assert.True(card.IsAtFront);
        Assert.Equal(0, finished);

        EngineLoop.Tick(0.5f);
        // At 1 s the turn is 180 degrees, so forward points to -z, and the callback has run once.
        AssertFacing(card, new Vector3(0, 0, -1), "Back");
        Assert.False(card.IsAtFront);
        Assert.False(card.IsTweening);
        Assert.Equal(1, finished);

        // The no-tween variant applies the end state and runs its callback before it returns.
        card.ToFrontNoTween(() => finished++);
        AssertFacing(card, Vector3.forward, "Front");
        Assert.True(card.IsAtFront);
        Assert.Equal(2, finished);
    }

    [Fact]
    public void CompletingBeforeHalfwayStillSwapsFace()
    {
        EngineLoop.Reset();
        var card = Card("card");
        card.ToBack();
        EngineLoop.Tick(0.2f);

        // Complete jumps to the end state after only 0.2 s, and the face swap that belongs at
        // halfway is still applied.
        card.Complete();
        AssertFacing(card, new Vector3(0, 0, -1), "Back");
        Assert.False(card.IsAtFront);
    }

    [Fact]
    public void GroupFlipsEveryCardAndCallsBackOnce()
    {
        EngineLoop.Reset();
        var group = new GameObject("group", typeof(RectTransform)).AddComponent<FlipTweenGroup>();
        var a = Card("a");
        var b = Card("b");
        // Assigning Group is what puts these cards under the group's flips.
        a.Group = group;
        b.Group = group;
        int finished = 0;

        group.ToBack(() => finished++);
        EngineLoop.Tick(0.5f);
        EngineLoop.Tick(0.5f);
        Assert.False(a.IsAtFront || b.IsAtFront);
        // Both cards flipped, but the group callback ran once rather than once per card.
        Assert.Equal(1, finished);

        // Already at the back: nothing flips and the callback runs at once.
        group.ToBack(() => finished++);
        Assert.Equal(2, finished);
    }

    [Fact]
    public void FramePlayerStepsInUnscaledTimeAndKeepsLast()
    {
        EngineLoop.Reset();
        var go = new GameObject("fx", typeof(RectTransform));
        var image = go.AddComponent<Image>();
        var player = go.AddComponent<FramePlayer>();
        // 0.3 s spread over three sprites gives 0.1 s per frame.
        player.playTime = 0.3f;
        player.sprites = new[] { new Sprite { name = "f0" }, new Sprite { name = "f1" }, new Sprite { name = "f2" } };
        int finished = 0;
        // The first finish plays the frames again.
        player.OnFinish = () => { if (++finished == 1) player.Play(); };
        // With a time scale of 0, scaled time stands still, so the frames advancing below show the
        // player uses unscaled time.
        Time.timeScale = 0;

        player.Play();
        // Play shows the first frame at once, before any tick.
        Assert.Equal("f0", image.sprite.name);
        EngineLoop.Tick(0.1f);
        Assert.Equal("f1", image.sprite.name);
        EngineLoop.Tick(0.1f);
        Assert.Equal("f2", image.sprite.name);
        EngineLoop.Tick(0.1f);
        // At 0.3 s the run ends, OnFinish restarts it, and f0 shows again.
        Assert.Equal("f0", image.sprite.name);
        EngineLoop.Tick(0.1f);
        Assert.Equal("f1", image.sprite.name);
        EngineLoop.Tick(0.1f);
        EngineLoop.Tick(0.1f);
        EngineLoop.Tick(0.1f);
        // The second finish, at 0.6 s, does not replay, so the last frame f2 is kept through the
        // extra tick.
        Assert.Equal("f2", image.sprite.name);
        Assert.Equal(2, finished);
    }

    /// <summary>
    /// Marks the vertices dirty and rebuilds at PreRender, so the vertices read back reflect the
    /// current settings.
    /// </summary>
    static List<UIVertex> Mesh(Graphic graphic)
    {
        graphic.SetVerticesDirty();
        graphic.Rebuild(CanvasUpdate.PreRender);
        var verts = new List<UIVertex>();
        graphic.canvasRenderer.GetVertices(verts);
        return verts;
    }

    [Fact]
    public void SimpleImageTopEdgeSwaysOnSine()
    {
        EngineLoop.Reset();
        var go = new GameObject("flag", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        var ani = go.AddComponent<ImageVertexAni>();
        var sprite = new Sprite();
        // The sprite is given a 64 by 64 rect by setting its rect property through reflection.
        typeof(Sprite).GetProperty("rect").SetValue(sprite, new Rect(0, 0, 64, 64));
        ani.sprite = sprite;

        // Duration 2, strength 15: a quarter turn in at time 0.5 the top is 15 to the right.
        EngineLoop.Tick(0.5f);
        var verts = Mesh(ani);
        // The 100 by 100 rect is centred on its pivot, so the corners sit at plus or minus 50. The
        // bottom-left corner does not move.
        Assert.Equal(new Vector3(-50, -50), verts[0].position);
        // The top-left corner moves 15 to the right, -50 + 15 = -35, and the top-right corner
        // moves the same, 50 + 15 = 65.
        Assert.Equal(-35f, verts[1].position.x, 3);
        Assert.Equal(65f, verts[2].position.x, 3);
        Assert.Equal(new Vector3(50, -50), verts[4].position);

        ani.type = Image.Type.Sliced;
        // A sliced image is not swayed, so its top-left corner stays at (-50, 50).
        Assert.Equal(new Vector3(-50, 50), Mesh(ani)[1].position);
    }

    [Fact]
    public void PolygonPutsEachCornerAtItsDistance()
    {
        EngineLoop.Reset();
        var go = new GameObject("radar", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        var polygon = go.AddComponent<DrowPolygon>();
        polygon.sides = 4;
        // Each corner's distance is a fraction of the radius 50: 1 gives 50 and 0.5 gives 25.
        polygon.VerticesDistances = new float[] { 1, 0.5f, 1, 0.5f };

        // Filled: one triangle per side, from a corner to the next and the centre.
        var verts = Mesh(polygon);
        Assert.Equal(12, verts.Count);
        // Corners run clockwise from the top: (0, 50) first, then the right corner at half
        // distance, (25, 0). The third vertex of each triangle is the centre, and verts[9] is the
        // left corner.
        AssertNear(new Vector3(0, 50), verts[0].position);
        AssertNear(new Vector3(25, 0), verts[1].position);
        AssertNear(Vector3.zero, verts[2].position);
        AssertNear(new Vector3(-25, 0), verts[9].position);

        // Outline: a quad per side, its inner edge thickness inside.
        polygon.fill = false;
        polygon.thickness = 5;
        verts = Mesh(polygon);
        // The outline draws six vertices per side, so 4 * 6 = 24.
        Assert.Equal(24, verts.Count);
        // The inner edge is pulled in by the thickness of 5: 50 - 5 = 45 at the top and 25 - 5 =
        // 20 on the right.
        AssertNear(new Vector3(0, 45), verts[2].position);
        AssertNear(new Vector3(20, 0), verts[4].position);
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares by squared distance within a small tolerance, because float rounding rules out
        // exact equality.
        Assert.True(Vector3.Dot(expected - actual, expected - actual) < 1e-6f, expected + " != " + actual);
    }
}
