using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outline drawn as eight copies of the mesh in effectColor, moved by effectDistance to the four
/// sides and the four corners, under the original.
/// </summary>
public class OutlineEight : Shadow
{
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;
        var verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);
        float x = effectDistance.x;
        float y = effectDistance.y;
        float[,] offsets = { { x, y }, { x, -y }, { -x, y }, { -x, -y }, { x, 0 }, { -x, 0 }, { 0, y }, { 0, -y } };
        int start = 0;
        int end = verts.Count;
        for (int i = 0; i < 8; i++)
        {
            // Each pass turns the originals into a copy and appends them again, so they stay last.
            ApplyShadowZeroAlloc(verts, effectColor, start, end, offsets[i, 0], offsets[i, 1]);
            start = end;
            end = verts.Count;
        }
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
