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

        public static UIVertex simpleVert = new UIVertex
        {
            position = Vector3.zero,
            color = new Color32(255, 255, 255, 255)
        };
    }
}

namespace UnityEngine.UI
{
    public partial class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Vertices.Count; }
        }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            var vertex = UIVertex.simpleVert;
            vertex.position = position;
            vertex.color = color;
            vertex.uv0 = uv0;
            m_Vertices.Add(vertex);
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int startIndex = currentVertCount;
            for (int i = 0; i < 4; i++)
                AddVert(verts[i]);
            AddTriangle(startIndex, startIndex + 1, startIndex + 2);
            AddTriangle(startIndex + 2, startIndex + 3, startIndex);
        }

        // Each vertex of the stream is a triangle corner: three per triangle.
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = currentVertCount;
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
                m_Indices.Add(start + i);
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in m_Indices)
                stream.Add(m_Vertices[index]);
        }
    }
}
