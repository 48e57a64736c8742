// Stands in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material, raycast target,
// dirty flags and callbacks, and Rebuild, which fills a VertexHelper through OnPopulateMesh and the
// object's mesh effects and hands the triangle stream to the CanvasRenderer.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public abstract partial class Graphic : UIBehaviour
    {
        // The enabled graphics, which EventSystem.RaycastAll tests.
        internal static readonly List<Graphic> s_ActiveGraphics = new List<Graphic>();

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        private bool m_VertsDirty;
        private UnityAction m_OnDirtyLayoutCallback;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        // Null until a material is set, which stands for the default UI material.
        public virtual Material material
        {
            get { return m_Material; }
            set
            {
                if (m_Material == value)
                    return;
                m_Material = value;
            }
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
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            if (m_OnDirtyLayoutCallback != null)
                m_OnDirtyLayoutCallback();
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
                return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public void RegisterDirtyLayoutCallback(UnityAction action)
        {
            m_OnDirtyLayoutCallback += action;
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
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        // The canvas update registry calls this at the end of the frame for a dirty graphic.
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
                return;
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
        }

        protected virtual void UpdateGeometry()
        {
            var vh = new VertexHelper();
            var r = rectTransform;
            if (r != null && r.rect.width >= 0 && r.rect.height >= 0)
                OnPopulateMesh(vh);
            foreach (var component in GetComponents<Component>())
            {
                var modifier = component as IMeshModifier;
                var behaviour = component as Behaviour;
                if (modifier != null && (behaviour == null || behaviour.isActiveAndEnabled))
                    modifier.ModifyMesh(vh);
            }
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            canvasRenderer.SetVertices(stream);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public Rect GetPixelAdjustedRect()
        {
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
