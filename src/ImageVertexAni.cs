/*
 * Draws a sprite as a single quad whose top edge sways sideways over time, like a flag or grass in
 * wind. Update marks the vertices dirty every frame, which makes the UI system call
 * OnPopulateMesh. That method checks the image type and clamps the settings.
 * OnPopulateMeshOfVertexAni then builds four vertices inside the rect from GetDrawingDimensions,
 * shifting the top two by a sine offset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;

public class ImageVertexAni : Image
{
    public float DurationOfCircle = 2;
    public int Strength = 15;

    public ImageVertexAni()
    {
    }

    void Update()
    {
        // The offset depends on Time.time, so the mesh must be rebuilt every frame or the sway
        // would freeze.
        SetVerticesDirty();
    }

    /// <summary>
    /// Maps the sprite's transparent padding into the pixel-adjusted rect and returns (left,
    /// bottom, right, top). Example: a 100x50 sprite with padding (10,5,20,0) gives fractions
    /// (0.1,0.1,0.8,1.0); in a rect at (0,0) sized 200x100 that becomes (20,10,160,100).
    /// </summary>
    private Vector4 GetDrawingDimensions()
    {
        var padding = DataUtility.GetPadding(overrideSprite);
        var size = new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);

        var r = GetPixelAdjustedRect();

        var spriteW = Mathf.RoundToInt(size.x);
        var spriteH = Mathf.RoundToInt(size.y);

        var v = new Vector4(
                padding.x / spriteW,
                padding.y / spriteH,
                (spriteW - padding.z) / spriteW,
                (spriteH - padding.w) / spriteH);

        v = new Vector4(r.x + r.width * v.x,
            r.y + r.height * v.y,
            r.x + r.width * v.z,
            r.y + r.height * v.w);
        return v;
    }

    private void OnPopulateMeshOfVertexAni(VertexHelper vh, float duration, float strength)
    {
        Vector4 v = GetDrawingDimensions();
        var uv = DataUtility.GetOuterUV(overrideSprite);
        Color32 color32 = color;

        vh.Clear();

        // One full sine cycle every duration seconds. With duration 2 and strength 15, t=0.5 gives
        // +15 and t=1.5 gives -15, while the bottom vertices stay fixed.
        var off = Mathf.Sin(Mathf.PI * 2 * Time.time / duration) * strength;

        // Vertex order is bottom-left, top-left, top-right, bottom-right, which the two triangles
        // below rely on.
        vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(uv.x, uv.y));
        vh.AddVert(new Vector3(v.x + off, v.w), color32, new Vector2(uv.x, uv.w));
        vh.AddVert(new Vector3(v.z + off, v.w), color32, new Vector2(uv.z, uv.w));
        vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(uv.z, uv.y));

        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        if (type == Type.Simple)
        {
            if (overrideSprite == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }

            var duration = DurationOfCircle;
            var strength = Strength;
            // The clamps keep the division by duration away from zero and make the sway at least
            // one unit wide, so a Strength of 0 or below still moves.
            if (duration <= 0)
            {
                duration = 0.5f;
            }
            if (strength < 1)
            {
                strength = 1;
            }

            OnPopulateMeshOfVertexAni(vh, duration, strength);
        }
        else
        {
            // This runs on every rebuild, which is every frame because of Update, so the error
            // repeats each frame.
            Debug.LogError("Only image with 'simple' imagetype are supported");
            base.OnPopulateMesh(vh);
        }
    }
}
