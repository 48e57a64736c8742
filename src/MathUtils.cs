using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// The point of r nearest p: p itself when inside, else p clamped to r's edges.
    /// </summary>
    public static Vector2 NearestRect(Rect r, Vector2 p)
    {
        return new Vector2(Mathf.Clamp(p.x, r.xMin, r.xMax), Mathf.Clamp(p.y, r.yMin, r.yMax));
    }

    /// <summary>
    /// Whether p lies in the rectangle from origin spanning size, edges included.
    /// </summary>
    public static bool RectContains(Vector2 origin, Vector2 size, Vector2 p)
    {
        return p.x >= origin.x && p.x <= origin.x + size.x && p.y >= origin.y && p.y <= origin.y + size.y;
    }
}
