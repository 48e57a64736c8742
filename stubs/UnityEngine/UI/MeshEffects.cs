// Stands in for UnityEngine.UI.IMeshModifier, BaseMeshEffect and Shadow: effects that rewrite a
// Graphic's VertexHelper when it rebuilds.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract partial class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public abstract partial class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; Redraw(); }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; Redraw(); }
        }

        private void Redraw()
        {
            var graphic = GetComponent<Graphic>();
            if (graphic != null)
                graphic.SetVerticesDirty();
        }

        // verts[start..end) become copies moved by (x, y), in color with its alpha scaled by
        // theirs, and the originals are appended after them, so they are drawn on top.
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex copy = verts[i];
                verts.Add(copy);
                copy.position += new Vector3(x, y, 0f);
                copy.color = new Color32(color.r, color.g, color.b, (byte)(color.a * copy.color.a / 255));
                verts[i] = copy;
            }
        }
    }
}
