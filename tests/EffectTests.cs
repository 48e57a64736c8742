using System.Reflection;
using UnityEngine;
using Xunit;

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
        Assert.Equal(new Vector3(10, 0, 0), child.transform.position);
    }

    [Fact]
    public void FrostedGlassBlursThroughItsMaterialOrPassesThrough()
    {
        EngineLoop.Reset();
        var glass = new GameObject("camera").AddComponent<FostedGlass>();
        var source = new RenderTexture(1920, 1080, 0) { filterMode = FilterMode.Point };
        var render = typeof(FostedGlass).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic);

        // Without a shader there is no material: the frame is copied as it is.
        render.Invoke(glass, new object[] { source, null });
        Assert.Null(glass.Mat);
        Assert.Equal(FilterMode.Point, source.filterMode);

        // Spread 2.5 at a quarter of the size, plus 1 for the second of two iterations.
        glass.shader = Shader.Find("Custom/Blur");
        render.Invoke(glass, new object[] { source, null });
        Assert.Equal(FilterMode.Bilinear, source.filterMode);
        Assert.Equal(2.5f / 4 + 1, glass.Mat.GetFloat("_DownSampleValue"));
        Assert.Equal(HideFlags.DontSave, glass.Mat.hideFlags);
    }
}
