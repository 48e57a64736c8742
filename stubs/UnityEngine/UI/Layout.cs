// Stands in for the UnityEngine.UI layout types the code reads: ILayoutElement, LayoutElement,
// LayoutGroup with GridLayoutGroup (cells placed as Unity does, without padding), LayoutRebuilder
// (marked layouts rebuild at the end of the frame) and LayoutUtility's preferred sizes.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    public partial class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout = false;
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } }
        public virtual float minWidth { get { return m_MinWidth; } }
        public virtual float minHeight { get { return m_MinHeight; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            SetDirty();
            base.OnDisable();
        }

        protected void SetDirty()
        {
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }
    }

    public abstract partial class LayoutGroup : UIBehaviour
    {
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The active children that take part in the layout.
        protected List<RectTransform> rectChildren
        {
            get
            {
                var children = new List<RectTransform>();
                for (int i = 0; i < rectTransform.childCount; i++)
                {
                    var rect = rectTransform.GetChild(i) as RectTransform;
                    if (rect == null || !rect.gameObject.activeInHierarchy)
                        continue;
                    var ignorer = rect.GetComponent<LayoutElement>();
                    if (ignorer != null && ignorer.isActiveAndEnabled && ignorer.ignoreLayout)
                        continue;
                    children.Add(rect);
                }
                return children;
            }
        }

        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected void SetDirty()
        {
            if (!IsActive())
                return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        // Puts the child at pos along the axis from the left (axis 0) or top (axis 1) edge, sized size.
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            rect.anchorMin = new Vector2(0f, 1f);
            rect.anchorMax = new Vector2(0f, 1f);
            Vector2 sizeDelta = rect.sizeDelta;
            Vector2 anchoredPosition = rect.anchoredPosition;
            if (axis == 0)
            {
                sizeDelta.x = size;
                anchoredPosition.x = pos + size * rect.pivot.x;
            }
            else
            {
                sizeDelta.y = size;
                anchoredPosition.y = -pos - size * (1f - rect.pivot.y);
            }
            rect.sizeDelta = sizeDelta;
            rect.anchoredPosition = anchoredPosition;
        }
    }

    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] private Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] private Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] private Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); SetDirty(); } }

        public override void SetLayoutHorizontal()
        {
            SetCellsAlongAxis(0);
        }

        public override void SetLayoutVertical()
        {
            SetCellsAlongAxis(1);
        }

        private void SetCellsAlongAxis(int axis)
        {
            var children = rectChildren;
            int count = children.Count;
            if (count == 0)
                return;
            float width = rectTransform.rect.size.x;
            float height = rectTransform.rect.size.y;
            int cellCountX = 1;
            int cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                cellCountY = (int)Math.Ceiling(count / (float)cellCountX - 0.001f);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                cellCountX = (int)Math.Ceiling(count / (float)cellCountY - 0.001f);
            }
            else
            {
                cellCountX = cellSize.x + spacing.x <= 0 ? int.MaxValue : Math.Max(1, (int)Math.Floor((width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                cellCountY = cellSize.y + spacing.y <= 0 ? int.MaxValue : Math.Max(1, (int)Math.Floor((height + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            }

            int cornerX = (int)m_StartCorner % 2;
            int cornerY = (int)m_StartCorner / 2;
            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualCellCountX = Math.Clamp(cellCountX, 1, count);
                actualCellCountY = Math.Clamp(cellCountY, 1, (int)Math.Ceiling(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Math.Clamp(cellCountY, 1, count);
                actualCellCountX = Math.Clamp(cellCountX, 1, (int)Math.Ceiling(count / (float)cellsPerMainAxis));
            }

            for (int i = 0; i < count; i++)
            {
                int positionX, positionY;
                if (m_StartAxis == Axis.Horizontal)
                {
                    positionX = i % cellsPerMainAxis;
                    positionY = i / cellsPerMainAxis;
                }
                else
                {
                    positionX = i / cellsPerMainAxis;
                    positionY = i % cellsPerMainAxis;
                }
                if (cornerX == 1)
                    positionX = actualCellCountX - 1 - positionX;
                if (cornerY == 1)
                    positionY = actualCellCountY - 1 - positionY;
                if (axis == 0)
                    SetChildAlongAxis(children[i], 0, (cellSize.x + spacing.x) * positionX, cellSize.x);
                else
                    SetChildAlongAxis(children[i], 1, (cellSize.y + spacing.y) * positionY, cellSize.y);
            }
        }
    }

    public static partial class LayoutRebuilder
    {
        // Lays out every enabled layout group under layoutRoot, parents before their children.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy)
                return;
            foreach (var group in layoutRoot.GetComponents<LayoutGroup>())
            {
                if (group.isActiveAndEnabled)
                {
                    group.SetLayoutHorizontal();
                    group.SetLayoutVertical();
                }
            }
            for (int i = 0; i < layoutRoot.childCount; i++)
                ForceRebuildLayoutImmediate(layoutRoot.GetChild(i) as RectTransform);
        }

        // Queues the topmost chain of layout groups above rect for a rebuild at the end of the frame.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null)
                return;
            RectTransform layoutRoot = HasGroup(rect) ? rect : null;
            for (var parent = rect.parent as RectTransform; parent != null && HasGroup(parent); parent = parent.parent as RectTransform)
                layoutRoot = parent;
            if (layoutRoot != null)
                CanvasUpdateRegistry.RegisterLayoutRoot(layoutRoot);
        }

        private static bool HasGroup(RectTransform rect)
        {
            var group = rect.GetComponent<LayoutGroup>();
            return group != null && group.isActiveAndEnabled;
        }
    }

    public static partial class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect)
        {
            return Math.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        }

        // The largest non-negative value among the enabled layout elements of the highest priority.
        private static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue)
        {
            if (rect == null)
                return 0;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var component in rect.GetComponents<Component>())
            {
                var layoutComp = component as ILayoutElement;
                if (layoutComp == null)
                    continue;
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                    continue;
                var ignorer = component as ILayoutIgnorer;
                if (ignorer != null && ignorer.ignoreLayout)
                    continue;
                int priority = layoutComp.layoutPriority;
                if (priority < maxPriority)
                    continue;
                float prop = property(layoutComp);
                if (prop < 0)
                    continue;
                if (priority > maxPriority)
                {
                    min = prop;
                    maxPriority = priority;
                }
                else if (prop > min)
                {
                    min = prop;
                }
            }
            return min;
        }
    }
}
