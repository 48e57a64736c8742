using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A regular polygon of sides corners inside the rect, filled or drawn as an outline thickness wide.
/// VerticesDistances scales each corner's distance from the centre: 1 reaches the rect's edge, and a
/// corner without an entry sits at 1.
/// </summary>
public class DrowPolygon : Graphic
{
    public bool fill = true;
    public int sides = 3;
    public float thickness = 5;
    public float[] VerticesDistances = new float[] { 1, 1, 1 };

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        Rect r = GetPixelAdjustedRect();
        Vector2 center = r.center;
        float radius = Mathf.Min(r.width, r.height) / 2;
        Color32 color32 = color;

        // Two vertices per corner, outer then inner; a filled polygon puts every inner vertex at the
        // centre, so the same triangles fill it.
        for (int i = 0; i < sides; i++)
        {
            // The first corner points straight up and the rest follow clockwise.
            float angle = Mathf.PI / 2 - i * 2 * Mathf.PI / sides;
            var dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            float outer = radius * (VerticesDistances != null && i < VerticesDistances.Length ? VerticesDistances[i] : 1);
            float inner = fill ? 0 : Mathf.Max(outer - thickness, 0);
            vh.AddVert(center + dir * outer, color32, Vector2.zero);
            vh.AddVert(center + dir * inner, color32, Vector2.zero);
        }
        for (int i = 0; i < sides; i++)
        {
            int a = i * 2;
            int b = (i + 1) % sides * 2;
            vh.AddTriangle(a, b, a + 1);
            if (!fill)
            {
                vh.AddTriangle(b, b + 1, a + 1);
            }
        }
    }
}
