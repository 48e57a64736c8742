/*
 * Turns a Text's horizontal lines into vertical columns by rewriting its glyph quads. ModifyMesh
 * reads the vertex stream six vertices at a time, one glyph quad as two triangles. It moves each
 * glyph's center through a fixed matrix, then rebuilds the quad upright around the new center with
 * the glyph's original size. The static constructor prepares the two matrices once. Type picks the
 * matrix; None leaves the mesh as it was.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 竖排组件 
/// </summary>
public class VerticalText : BaseMeshEffect
{
    public enum VerticalType
    {
        None = 0,
        LeftToRight,//从左排列到右
        RightToLeft,//从右排列到左
    }

    private static Matrix4x4 LeftMatrix;
    private static Matrix4x4 RightMatrix;

    public VerticalType Type = VerticalType.None;

    /// <summary>
    /// RightMatrix maps a center (x,y) to about (y,-x). LeftMatrix, the product of a -90° turn
    /// about z and a 180° turn about y, maps it to about (-y,-x,-z). Example: (10,4) becomes
    /// (4,-10) or (-4,-10). Characters along one line move down a column in both cases. A later
    /// line at y=-20 lands at x=-20 for RightToLeft and x=+20 for LeftToRight, which gives the
    /// column order.
    /// </summary>
    static VerticalText()
    {
        //左转起来矩阵
        float angle = Mathf.PI / 2f;
        RightMatrix = new Matrix4x4();
        RightMatrix.SetRow(0, new Vector4(Mathf.Cos(angle), Mathf.Sin(angle), 0f, 0f));//没法真的旋转每个顶点 这里取巧的乘以这个矩阵
        RightMatrix.SetRow(1, new Vector4(-Mathf.Sin(angle), Mathf.Cos(angle), 0f, 0f));
        RightMatrix.SetRow(2, new Vector4(0f, 0f, 1f, 0f));
        RightMatrix.SetRow(3, new Vector4(0f, 0f, 0f, 1f));
        //右转起来矩阵
        angle = -Mathf.PI / 2f;
        Matrix4x4 rotate_0_1 = new Matrix4x4();
        rotate_0_1.SetRow(0, new Vector4(Mathf.Cos(angle), Mathf.Sin(angle), 0f, 0f));
        rotate_0_1.SetRow(1, new Vector4(-Mathf.Sin(angle), Mathf.Cos(angle), 0f, 0f));
        rotate_0_1.SetRow(2, new Vector4(0f, 0f, 1f, 0f));
        rotate_0_1.SetRow(3, new Vector4(0f, 0f, 0f, 1f));

        angle = Mathf.PI;
        Matrix4x4 rotate_1_3 = new Matrix4x4();
        rotate_1_3.SetRow(0, new Vector4(Mathf.Cos(angle), 0f, Mathf.Sin(angle), 0f));
        rotate_1_3.SetRow(1, new Vector4(0f, 1f, 0f, 0f));
        rotate_1_3.SetRow(2, new Vector4(-Mathf.Sin(angle), 0f, Mathf.Cos(angle), 0f));
        rotate_1_3.SetRow(3, new Vector4(0f, 0f, 0f, 1f));

        LeftMatrix = rotate_0_1 * rotate_1_3;
    }

    public override void ModifyMesh(VertexHelper toFill)
    {
        if (toFill == null)
            return;
        if (Type == VerticalType.None)
            return;
        // Any Type other than LeftToRight, here RightToLeft, uses RightMatrix.
        Matrix4x4 curMathrix = Type == VerticalType.LeftToRight ? LeftMatrix : RightMatrix;

        List<UIVertex> verteies = new List<UIVertex>();
        toFill.GetUIVertexStream(verteies);
        UIVertex[] quadVerties = verteies.ToArray();
        // Assumes the stream length is a multiple of six, in the order top-left, top-right,
        // bottom-right, bottom-right, bottom-left, top-left. That order is why each slot below
        // gets the corner shown.
        for (var i = 0; i < quadVerties.Length; i += 6)
        {
            // Size is read from the original corners, so glyphs keep their width and height; only
            // their centers move, and the glyphs themselves are not turned.
            var halfHeight = Mathf.Abs(quadVerties[i + 1].position.y - quadVerties[i + 2].position.y) / 2;
            var halfWidth = Mathf.Abs(quadVerties[i + 1].position.x - quadVerties[i].position.x) / 2;
            Vector3 center = (quadVerties[i].position + quadVerties[i + 2].position) / 2f;
            // MultiplyVector ignores translation, so positions rotate around the Text's local
            // origin.
            center = curMathrix.MultiplyVector(center);
            quadVerties[i].position = center + new Vector3(-halfWidth, halfHeight, 0f);
            quadVerties[i + 1].position = center + new Vector3(halfWidth, halfHeight, 0f);
            quadVerties[i + 2].position = center + new Vector3(halfWidth, -halfHeight, 0f);
            quadVerties[i + 3].position = center + new Vector3(halfWidth, -halfHeight, 0f);
            quadVerties[i + 4].position = center + new Vector3(-halfWidth, -halfHeight, 0f);
            quadVerties[i + 5].position = center + new Vector3(-halfWidth, halfHeight, 0f);
            verteies[i] = quadVerties[i];
            verteies[i + 1] = quadVerties[i + 1];
            verteies[i + 2] = quadVerties[i + 2];
            verteies[i + 3] = quadVerties[i + 3];
            verteies[i + 4] = quadVerties[i + 4];
            verteies[i + 5] = quadVerties[i + 5];
        }
        // The modified stream replaces the whole mesh, so anything added to it earlier is rebuilt
        // from these vertices.
        toFill.Clear();
        toFill.AddUIVertexTriangleStream(verteies);
    }
}
