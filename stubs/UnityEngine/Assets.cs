// Stands in for Unity's art and rendering types as blank placeholders that keep what is set (Texture, Sprite, Material, Shader, Font, Camera, Canvas, Graphics).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine;

public enum FilterMode { Point, Bilinear, Trilinear }
public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }
public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

public partial class Texture : Object
{
    public virtual int width { get; set; }
    public virtual int height { get; set; }
    public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
}

public partial class Texture2D : Texture { }

public partial class RenderTexture : Texture
{
    public RenderTextureFormat format { get; set; }
    public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    /// <summary>
    /// Each call makes a new texture here, while Unity hands out pooled ones; ReleaseTemporary here
    /// only marks the texture destroyed and returns nothing to a pool.
    /// </summary>
    public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
    {
        return new RenderTexture(width, height, depthBuffer) { format = format };
    }
    public static void ReleaseTemporary(RenderTexture temp) { temp.destroyed = true; }
}

public partial class Sprite : Object
{
    public Texture2D texture { get; internal set; }
    public Rect rect { get; internal set; }
    public Vector2 pivot { get; internal set; }
}

public partial class Shader : Object
{
    /// <summary>
    /// Every shader reports support here, and Find never gives null, while Unity's Shader.Find
    /// gives null for a name it can't find.
    /// </summary>
    public bool isSupported { get { return true; } }
    /// <summary>No shaders exist here: gives a blank placeholder of that name.</summary>
    public static Shader Find(string name) { return new Shader { name = name }; }
}

public partial class Material : Object
{
    readonly Dictionary<string, object> props = new Dictionary<string, object>();
    public Shader shader { get; set; }
    Material() { }
    public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
    public void SetFloat(string name, float value) { props[name] = value; }
    public float GetFloat(string name) { return props.TryGetValue(name, out object v) && v is float f ? f : 0f; }
}

public partial class Font : Object
{
}

// An orthographic camera looking down its forward axis.
public sealed partial class Camera : Behaviour
{
    public float orthographicSize { get; set; } = 5f;
    public float aspect { get { return (float)Screen.width / Screen.height; } }
    /// <summary>Set only while a camera renders, which never happens here.</summary>
    public static Camera current { get { return null; } }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 v = transform.InverseTransformPoint(p);
        float h = orthographicSize;
        return new Vector3((v.x / (h * aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
    }
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        float h = orthographicSize;
        return transform.TransformPoint(new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z));
    }
}

public sealed partial class Canvas : Behaviour
{
    internal static readonly List<Canvas> all = new List<Canvas>();
    public RenderMode renderMode { get; set; }
    public Camera worldCamera { get; set; }
    public int sortingOrder { get; set; }
    public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }

    public Canvas() { all.Add(this); }

    // A root screen-space canvas covers the screen, as Unity sizes it.
    internal static void SyncAll()
    {
        all.RemoveAll(c => c.destroyed);
        foreach (Canvas c in all.ToArray())
            if (c.Alive && c.renderMode != RenderMode.WorldSpace && c.isRootCanvas && c.transform is RectTransform rt)
            {
                Vector2 size = new Vector2(Screen.width, Screen.height);
                rt.anchorMin = rt.anchorMax = Vector2.zero;
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.sizeDelta = size;
                Camera cam = c.renderMode == RenderMode.ScreenSpaceCamera ? c.worldCamera : null;
                if (cam == null)
                {
                    rt.localScale = Vector3.one;
                    rt.position = new Vector3(size.x / 2f, size.y / 2f, 0f);
                    continue;
                }
                // 100 units in front of the camera, scaled to fill its view.
                rt.localScale = Vector3.one * (2f * cam.orthographicSize / size.y);
                rt.rotation = cam.transform.rotation;
                rt.position = cam.transform.position + cam.transform.forward * 100f;
            }
    }
    void Awake() { SyncAll(); }
}

public partial class Graphics
{
    /// <summary>Nothing is drawn here.</summary>
    public static void Blit(Texture source, RenderTexture dest) { }
    public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
}
