// Stands in for UnityEngine.UI.VertexHelper and UnityEngine.UIVertex: a real vertex and index list
// that Graphic.OnPopulateMesh fills and mesh effects rewrite.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0;
    }
}

namespace UnityEngine.UI
{
    public partial class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public void Clear()
        {
            vertices.Clear();
            indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        // Corners in order round the quad: two triangles, 0-1-2 and 2-3-0.
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int first = vertices.Count;
            vertices.AddRange(verts);
            AddTriangle(first, first + 1, first + 2);
            AddTriangle(first + 2, first + 3, first);
        }

        // Each vertex of the stream is a triangle corner: three per triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            for (int i = 0; i < verts.Count; i++)
                indices.Add(vertices.Count + i);
            vertices.AddRange(verts);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in indices)
                stream.Add(vertices[index]);
        }
    }
}
