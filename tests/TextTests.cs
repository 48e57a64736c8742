/*
 * Checks the text components. UIText and LocalizeText apply per-language fonts, sizes, texts and
 * colours when their object activates; VerticalText and OutlineEight rewrite glyph meshes;
 * DropText and DropTextMgr fly numbers along lanes; TmpUitils turns clicks into link callbacks.
 * Label builds an inactive object with a 20-point Text, so components added to it only wake on
 * SetActive(true), after the test has set their fields. Glyphs builds a VertexHelper of 10x20
 * quads, and Centres reads them back. CameraCanvas and Run give DropText a camera canvas and step
 * it until it destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class TextTests : IDisposable
{
    /// <summary>
    /// Captured when the test object is built, before the test changes the language, so Dispose can
    /// put it back.
    /// </summary>
    readonly string language = Localize.Language;

    public TextTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        Localize.Language = language;
    }

    static (GameObject, Text) Label(string font, string text)
    {
        var go = new GameObject("Label", typeof(RectTransform));
        go.SetActive(false);
        var t = go.AddComponent<Text>();
        t.font = new Font { name = font };
        t.fontSize = 20;
        t.text = text;
        return (go, t);
    }

    [Fact]
    public void UIText_AwakeSetsLanguageFontSizeTextAndColour_ToggleRepaints()
    {
        Localize.Language = "en";
        Localize.LoadLocalizeCfgs();
        var (go, text) = Label("MY", "旧");
        var ui = go.AddComponent<UIText>();
        ui.localText = "Hello";
        ui.cnFontSize = 30;
        ui.enFontSize = 24;
        ui.color = TextColor.GREEN;
        ui.toggleColor = TextColor.TOGGLEON;
        go.SetActive(true);
        // Under "en", the font named MY becomes MY_en and enFontSize takes precedence over
        // cnFontSize.
        Assert.Equal("MY_en", text.font.name);
        Assert.Equal(24, text.fontSize);
        Assert.Equal("Hello", text.text);
        Assert.Equal(UIText.Green, text.color);
        // ToggleOn switches to the toggle colour, and clearing it restores the base colour.
        ui.ToggleOn = true;
        Assert.Equal(UIText.ColorToggleOn, text.color);
        ui.ToggleOn = false;
        Assert.Equal(UIText.Green, text.color);
    }

    [Fact]
    public void UIText_KeepsOtherFontsZeroSizeEmptyTextAndNoneColour()
    {
        // Under "cn", with an Arial font, a zero cnFontSize, no localText and no colour set,
        // nothing changes. A zero size and empty text mean the Text keeps what it already has.
        Localize.Language = "cn";
        var (go, text) = Label("Arial", "旧");
        text.color = Color.red;
        var ui = go.AddComponent<UIText>();
        ui.enFontSize = 24;
        go.SetActive(true);
        Assert.Equal("Arial", text.font.name);
        Assert.Equal(20, text.fontSize);
        Assert.Equal("旧", text.text);
        Assert.Equal(Color.red, text.color);
    }

    [Fact]
    public void UIText_RichTextConstantsMatchThePalette()
    {
        var fields = typeof(UIText).GetFields(BindingFlags.Public | BindingFlags.Static);
        int checkedCount = 0;
        // For each public constant whose name ends in STRING, the key is the name without those
        // six letters. The test finds the Color field whose upper-cased name equals the key and
        // the field named exactly the key. It then checks that the constant is that colour's tag
        // followed by {0}</color>, and that the key field is the bare tag. For example, a colour
        // of (255,0,0) gives "<color=#FF0000>".
        foreach (var f in fields.Where(f => f.IsLiteral && f.Name.EndsWith("STRING")))
        {
            string key = f.Name.Substring(0, f.Name.Length - 6);
            var colour = fields.First(c => c.FieldType == typeof(Color) && c.Name.ToUpperInvariant() == key);
            Color32 c32 = (Color)colour.GetValue(null);
            string tag = string.Format("<color=#{0:X2}{1:X2}{2:X2}>", c32.r, c32.g, c32.b);
            Assert.Equal(tag + "{0}</color>", f.GetValue(null));
            Assert.Equal(tag, fields.First(b => b.Name == key).GetValue(null));
            checkedCount++;
        }
        // Exactly twenty such constants must exist, so adding or removing one fails the count.
        Assert.Equal(20, checkedCount);
    }

    [Fact]
    public void LocalizeText_TranslatesKey_DebugLabelShowsKeyBelow()
    {
        Localize.Language = "en";
        Localize.LoadLocalizeCfgs();
        var parent = new GameObject("Parent", typeof(RectTransform));
        var (go, text) = Label("MY", "");
        go.transform.SetParent(parent.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 30);
        go.transform.localPosition = new Vector3(5, 50, 0);
        var lt = go.AddComponent<LocalizeText>();
        lt.localText = "请求超时";
        lt.enFontSize = 26;
        // The flag is static and is cleared in finally, so a failed activation cannot leave it on
        // for other tests.
        LocalizeText.ShowNumberForDebug = true;
        try
        {
            go.SetActive(true);
        }
        finally
        {
            LocalizeText.ShowNumberForDebug = false;
        }
        Assert.Equal("Request timed out", text.text);
        Assert.Equal(26, text.fontSize);
        Assert.Equal("MY_en", text.font.name);
        // Showing the number adds a second child to the parent that holds the untranslated key.
        Assert.Equal(2, parent.transform.childCount);
        var debug = parent.transform.GetChild(1);
        Assert.Equal("请求超时", debug.GetComponent<Text>().text);
        // The debug label sits one text height below the text: y 50 - 30 = 20, with x unchanged.
        Assert.Equal(new Vector3(5, 20, 0), debug.localPosition);
    }

    static VertexHelper Glyphs(params Rect[] glyphs)
    {
        var vh = new VertexHelper();
        foreach (var g in glyphs)
        {
            // Each quad is written white, in the order top-left, top-right, bottom-right,
            // bottom-left.
            var quad = new UIVertex[4];
            for (int i = 0; i < 4; i++)
                quad[i].color = new Color32(255, 255, 255, 255);
            quad[0].position = new Vector3(g.xMin, g.yMax);
            quad[1].position = new Vector3(g.xMax, g.yMax);
            quad[2].position = new Vector3(g.xMax, g.yMin);
            quad[3].position = new Vector3(g.xMin, g.yMin);
            vh.AddUIVertexQuad(quad);
        }
        return vh;
    }

    static Vector2[] Centres(VertexHelper vh)
    {
        var stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        // The stream expands each quad into two triangles, six vertices in all, and vertices 0 and
        // 2 are its top-left and bottom-right corners. For Rect(0,0,10,20) they are (0,20) and
        // (10,0), so the centre is (5,10). The size check confirms a glyph was moved, not resized.
        var result = new Vector2[stream.Count / 6];
        for (int i = 0; i < result.Length; i++)
        {
            var a = stream[i * 6].position;
            var c = stream[i * 6 + 2].position;
            Assert.Equal(10f, c.x - a.x, 3);
            Assert.Equal(-20f, c.y - a.y, 3);
            result[i] = new Vector2((a.x + c.x) / 2, (a.y + c.y) / 2);
        }
        return result;
    }

    [Fact]
    public void VerticalText_LinesBecomeColumnsWithGlyphsUpright()
    {
        var go = new GameObject("V", typeof(RectTransform));
        go.AddComponent<Text>();
        var vt = go.AddComponent<VerticalText>();
        // line 1: two glyphs left to right; line 2 below it: one glyph
        Rect[] glyphs = { new Rect(0, 0, 10, 20), new Rect(10, 0, 10, 20), new Rect(0, -20, 10, 20) };
        foreach (var type in new[] { VerticalText.VerticalType.RightToLeft, VerticalText.VerticalType.LeftToRight })
        {
            vt.Type = type;
            var vh = Glyphs(glyphs);
            vt.ModifyMesh(vh);
            var c = Centres(vh);
            Assert.Equal(c[0].x, c[1].x, 3);
            Assert.True(c[1].y < c[0].y);
            if (type == VerticalText.VerticalType.RightToLeft)
                Assert.True(c[2].x < c[0].x);
            else
                Assert.True(c[2].x > c[0].x);
        }
        // With None the mesh is left as built, so the first glyph still centres at (5,10).
        vt.Type = VerticalText.VerticalType.None;
        var plain = Glyphs(glyphs);
        vt.ModifyMesh(plain);
        Assert.Equal(new Vector2(5, 10), Centres(plain)[0]);
    }

    static Canvas CameraCanvas()
    {
        var camGo = new GameObject("Camera");
        camGo.transform.position = new Vector3(0, 0, -10);
        var cam = camGo.AddComponent<Camera>();
        var canvasGo = new GameObject("Canvas", typeof(RectTransform));
        var canvas = canvasGo.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = cam;
        // a frame of no time places the canvas; the first step of a flight then moves nothing
        EngineLoop.Tick(0f);
        return canvas;
    }

    static Vector3 Run(GameObject go, List<Vector3> path, List<float> scales)
    {
        // Records up to 100 frames of 0.02 s and stops once the object is gone; Unity's == reports
        // a destroyed object as null. The method returns the first recorded position.
        for (int i = 0; i < 100 && go != null; i++)
        {
            path.Add(go.transform.localPosition);
            scales.Add(go.transform.localScale.x);
            EngineLoop.Tick(0.02f);
        }
        Assert.True(go == null);
        return path[0];
    }

    [Fact]
    public void DropText_OutlinedNumberArcsOnAFreeLaneAndFreesIt()
    {
        var canvas = CameraCanvas();
        var left = new Vector3(-1, 0, 0);
        // This lane is taken for a point left of centre before the drop exists; the drop should
        // hold that lane and free it when it finishes.
        int lane = DropTextMgr.I.GetFreeParabola(left);
        var red = new Color(1, 0, 0, 1);
        var drop = DropText.Create("-42", new Vector3(1, 2, 0), DropTextPopUpType.POPUP_LEFT, true, red, false, null, canvas);
        var go = GameObject.Find("DropText");
        Assert.Same(canvas.transform, go.transform.parent);
        Assert.Equal("-42", go.GetComponent<Text>().text);
        Assert.Equal(red, go.GetComponent<OutlineEight>().effectColor);
        // the canvas shows orthographicSize 5 over 1080 pixels: 108 pixels a unit
        Assert.Equal(108f, go.transform.localPosition.x, 2);
        Assert.Equal(216f, go.transform.localPosition.y, 2);
        // While the drop is flying it holds its lane, so a new request gets a different one.
        Assert.NotEqual(lane, DropTextMgr.I.GetFreeParabola(left));
        var path = new List<Vector3>();
        var scales = new List<float>();
        var start = Run(go, path, scales);
        // The drop grows from below 1 to full scale, ends left of where it started, and rises
        // above its start before coming down again.
        Assert.True(scales[0] < 1f && scales.Last() == 1f);
        Assert.True(path.Last().x < start.x);
        float top = path.Max(p => p.y);
        Assert.True(top > start.y && path.Last().y < top);
        // Once the drop is gone, the same lane is free again.
        Assert.Equal(lane, DropTextMgr.I.GetFreeParabola(left));
    }

    [Fact]
    public void DropText_WithoutACanvasShowsOnTheRootUICanvas()
    {
        var canvas = CameraCanvas();
        var root = new GameObject("root");
        root.SetActive(false);
        // The root singleton is set by hand only for this call and cleared straight after, so no
        // later test sees it.
        GameRootBehaviour.I = root.AddComponent<GameRootBehaviour>();
        GameRootBehaviour.I.UICanvas = canvas;
        DropText.CreateWithoutOutline("7", new Vector3(1, 2, 0), DropTextPopUpType.POPUP_UP, false, null);
        GameRootBehaviour.I = null;
        var go = GameObject.Find("DropText");
        Assert.Same(canvas.transform, go.transform.parent);
        Assert.Equal(108f, go.transform.localPosition.x, 2);
    }

    [Fact]
    public void DropText_ArtNumberDamagePopsRecoveryDriftsUp()
    {
        var canvas = CameraCanvas();
        var parent = new GameObject("Parent", typeof(RectTransform));
        parent.transform.SetParent(canvas.transform, false);
        DropText.CreateArtNumer(-120, Vector3.zero, DropTextPopUpType.POPUP_RIGHT, Color.red, true, parent.transform, canvas);
        var go = GameObject.Find("DropText");
        Assert.Equal("-120", go.GetComponent<Text>().text);
        // Art numbers have no eight-way outline.
        Assert.Null(go.GetComponent<OutlineEight>());
        var scales = new List<float>();
        Run(go, new List<Vector3>(), scales);
        // A damage number swells past 1.5 times its scale during its flight.
        Assert.True(scales.Max() > 1.5f);

        DropText.CreateArtNumer(50, Vector3.zero, DropTextPopUpType.POPUP_RIGHT, Color.red, false, parent.transform, canvas);
        go = GameObject.Find("DropText");
        // A positive value gets a leading plus sign.
        Assert.Equal("+50", go.GetComponent<Text>().text);
        var path = new List<Vector3>();
        scales.Clear();
        var start = Run(go, path, scales);
        // The recovery number starts about one unit (108 px) above the given point, drifts
        // straight up at x 0, and keeps a scale of 1 throughout.
        Assert.InRange(start.y, 107.5f, 109f);
        Assert.Equal(0f, path.Last().x, 2);
        Assert.True(path.Last().y > start.y);
        Assert.All(scales, s => Assert.Equal(1f, s));
    }

    [Fact]
    public void DropTextMgr_LanesMatchOnBothSides_FullSideFallsBackToLaneOne()
    {
        var mgr = DropTextMgr.I;
        // Lanes 1-5 and 6-10 hold pairwise equal parabolas; left points get lanes from 1-5 and
        // right points from 6-10.
        for (int k = 1; k <= 5; k++)
            Assert.Equal(mgr.Parabolas[k], mgr.Parabolas[k + 5]);
        for (int k = 1; k <= 5; k++)
            mgr.SetParabolaBusy(k);
        // With lanes 1-5 all busy, the left side still returns lane 1, while the right side is
        // unaffected and gives 6.
        Assert.Equal(1, mgr.GetFreeParabola(new Vector3(-1, 0, 0)));
        Assert.Equal(6, mgr.GetFreeParabola(new Vector3(1, 0, 0)));
        for (int k = 1; k <= 5; k++)
            mgr.SetParabolaFree(k);
        Assert.Equal(1, mgr.GetFreeParabola(new Vector3(-1, 0, 0)));
    }

    [Fact]
    public void OutlineEight_DrawsEightOffsetCopiesUnderTheGlyphs()
    {
        var go = new GameObject("T", typeof(RectTransform));
        go.AddComponent<Text>();
        var outline = go.AddComponent<OutlineEight>();
        outline.effectColor = new Color(0, 0, 1, 1);
        outline.effectDistance = new Vector2(2, -2);
        var vh = Glyphs(new Rect(0, 0, 10, 20));
        outline.ModifyMesh(vh);
        var stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        // One quad is six stream vertices, and eight outline copies plus the glyph give 9 x 6 =
        // 54.
        Assert.Equal(54, stream.Count);
        var offsets = new HashSet<Vector2>();
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(new Color(0, 0, 1, 1), (Color)stream[i * 6].color);
            // The glyph comes last, at index 48. Each copy's first vertex minus the glyph's first
            // vertex gives that copy's offset.
            offsets.Add((Vector2)(stream[i * 6].position - stream[48].position));
        }
        Assert.Equal(8, offsets.Count);
        // The eight offsets are distinct and each lies at Chebyshev distance 2, the size of
        // effectDistance, so together they are the eight points around the glyph.
        Assert.All(offsets, o => Assert.True(Math.Max(Math.Abs(o.x), Math.Abs(o.y)) == 2));
        // The glyph keeps its place, with its top-left at (0,20), and keeps its white colour.
        Assert.Equal(new Vector3(0, 20, 0), stream[48].position);
        Assert.Equal(Color.white, (Color)stream[48].color);
    }

    [Fact]
    public void TMProLink_ClickOnALinkCallsBackWithIt()
    {
        var es = new GameObject("EventSystem").AddComponent<EventSystem>();
        var go = new GameObject("Tmp", typeof(RectTransform));
        go.transform.position = new Vector3(100, 100, 0);
        var tmp = go.AddComponent<TextMeshProUGUI>();
        var got = new List<string>();
        TmpUitils.BindLink(tmp, info => got.Add(info.GetLinkID()));
        tmp.text = "Go to the <link=\"shop\">shop</link> or <link=\"bag\">bag</link>";
        // Link areas are set in the object's local space; the object sits at (100,100).
        tmp.textInfo.linkInfo[0].area = new Rect(40, -10, 40, 20);
        tmp.textInfo.linkInfo[1].area = new Rect(100, -10, 30, 20);
        // Clicks at x 150, 210 and 120 map to local 50, 110 and 20. The first falls in shop's
        // 40-80 span, the second in bag's 100-130 span, and the third in neither.
        foreach (var x in new[] { 150f, 210f, 120f })
        {
            var data = new PointerEventData(es) { position = new Vector2(x, 100) };
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        }
        Assert.Equal(new[] { "shop", "bag" }, got);

        // On a canvas drawn by a camera the tap is mapped through the press camera.
        var cam = CameraCanvas().worldCamera;
        go.transform.position = Vector3.zero;
        // Bag now spans 0.5 to 1.5 units right of the origin. A press 108 pixels right of the
        // screen centre maps to one unit, which is inside that span.
        tmp.textInfo.linkInfo[1].area = new Rect(0.5f, -0.5f, 1, 1);
        var press = new PointerEventData(es) { position = new Vector2(Screen.width / 2f + 108, Screen.height / 2f), pressEventCamera = cam };
        ExecuteEvents.Execute(go, press, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "shop", "bag", "bag" }, got);
    }
}
