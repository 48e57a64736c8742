// Stands in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material and raycast target, the
// enabled graphics that EventSystem.RaycastAll tests, a layout-dirty callback, and Rebuild, which
// turns a dirty mesh into triangles (OnPopulateMesh, then the mesh modifiers) for the CanvasRenderer.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        PreRender = 3
    }

    public abstract partial class Graphic : UIBehaviour
    {
        internal static readonly List<Graphic> s_ActiveGraphics = new List<Graphic>();

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        private bool meshDirty;
        private UnityAction layoutDirty;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                // Unity marks the vertices dirty only when the colour actually changes, but this
                // stub dirties them on every set.
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        // Null stands for the default UI material.
        public virtual Material material
        {
            // Unity's getter returns defaultMaterial when no material is set, but this stub
            // returns the unset field, which is null.
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                var renderer = GetComponent<CanvasRenderer>();
                return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
        }

        public virtual void SetLayoutDirty()
        {
            // This stub only runs the registered callback, while Unity's Graphic also marks its
            // RectTransform for a layout rebuild.
            if (IsActive() && layoutDirty != null)
                layoutDirty();
        }

        public virtual void SetVerticesDirty()
        {
            // This stub only sets the flag, even on an inactive graphic, and schedules nothing, so
            // the mesh changes only when Rebuild is called, while Unity's Graphic skips inactive
            // graphics and registers itself for a canvas rebuild.
            meshDirty = true;
        }

        public void RegisterDirtyLayoutCallback(UnityAction action)
        {
            layoutDirty += action;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_ActiveGraphics.Add(this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            s_ActiveGraphics.Remove(this);
            base.OnDisable();
        }

        // Called by whoever draws (a test here) before it reads canvasRenderer's triangles.
        public virtual void Rebuild(CanvasUpdate update)
        {
            // The update argument is ignored here, while Unity's Graphic rebuilds geometry only on
            // PreRender.
            if (!meshDirty)
                return;
            meshDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var modifier in GetComponents<IMeshModifier>())
            {
                if (!(modifier is Behaviour b) || b.isActiveAndEnabled)
                    modifier.ModifyMesh(vh);
            }
            var triangles = new List<UIVertex>();
            vh.GetUIVertexStream(triangles);
            canvasRenderer.SetVertices(triangles);
        }

        // One quad over the rect.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public Rect GetPixelAdjustedRect()
        {
            // This stub never snaps the rect to pixels, while Unity's Graphic does on a
            // pixel-perfect canvas.
            return rectTransform.rect;
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }
}

namespace UnityEngine
{
    // Stands in for UnityEngine.CanvasRenderer: keeps the triangle stream of the last rebuild.
    public partial class CanvasRenderer : Component
    {
        private List<UIVertex> m_Vertices = new List<UIVertex>();

        public void SetVertices(List<UIVertex> vertices)
        {
            m_Vertices = new List<UIVertex>(vertices);
        }

        public void GetVertices(List<UIVertex> vertices)
        {
            vertices.Clear();
            vertices.AddRange(m_Vertices);
        }
    }
}
