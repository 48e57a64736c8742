// Stands in for the UnityEngine.UI layout types the code reads: LayoutElement's sizes, GridLayoutGroup
// (equal cells in rows from the top-left corner), LayoutRebuilder.ForceRebuildLayoutImmediate (lays out
// the grids under a root) and LayoutUtility.GetPreferredWidth.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;

        public virtual float minWidth { get { return m_MinWidth; } }
        public virtual float minHeight { get { return m_MinHeight; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } }

        // A changed element has the grid it sits in laid out again.
        protected void SetDirty()
        {
            var grid = transform.parent == null ? null : transform.parent.GetComponent<GridLayoutGroup>();
            if (IsActive() && grid != null && grid.isActiveAndEnabled)
                grid.Arrange();
        }
    }

    public partial class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } }
        public Vector2 spacing { get { return m_Spacing; } }
        public Constraint constraint { get { return m_Constraint; } }
        public int constraintCount { get { return m_ConstraintCount; } }

        // Active children fill the rows left to right, top to bottom, each anchored at the top-left
        // corner and sized to a cell. A row holds as many cells as the width takes unless the
        // constraint fixes the columns or rows.
        internal void Arrange()
        {
            var cells = new System.Collections.Generic.List<RectTransform>();
            foreach (Transform child in transform)
            {
                if (child is RectTransform rect && child.gameObject.activeInHierarchy)
                    cells.Add(rect);
            }
            Vector2 step = m_CellSize + m_Spacing;
            int count = Math.Max(1, m_ConstraintCount);
            int perRow = m_Constraint == Constraint.FixedColumnCount ? count
                : m_Constraint == Constraint.FixedRowCount ? (cells.Count + count - 1) / count
                : step.x <= 0 ? cells.Count : (int)Math.Floor((((RectTransform)transform).rect.width + m_Spacing.x + 0.001f) / step.x);
            perRow = Math.Max(1, perRow);
            for (int i = 0; i < cells.Count; i++)
            {
                RectTransform cell = cells[i];
                cell.anchorMin = cell.anchorMax = new Vector2(0f, 1f);
                cell.sizeDelta = m_CellSize;
                cell.anchoredPosition = new Vector2(step.x * (i % perRow) + m_CellSize.x * cell.pivot.x,
                                                    -step.y * (i / perRow) - m_CellSize.y * (1f - cell.pivot.y));
            }
        }
    }

    public static partial class LayoutRebuilder
    {
        // Lays out every enabled grid under layoutRoot, parents before their children.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy)
                return;
            var grid = layoutRoot.GetComponent<GridLayoutGroup>();
            if (grid != null && grid.isActiveAndEnabled)
                grid.Arrange();
            for (int i = 0; i < layoutRoot.childCount; i++)
                ForceRebuildLayoutImmediate(layoutRoot.GetChild(i) as RectTransform);
        }
    }

    public static partial class LayoutUtility
    {
        // The largest min or preferred width of the enabled layout elements on rect.
        public static float GetPreferredWidth(RectTransform rect)
        {
            float width = 0f;
            foreach (var element in rect.GetComponents<LayoutElement>())
            {
                if (element.isActiveAndEnabled)
                    width = Math.Max(width, Math.Max(element.minWidth, element.preferredWidth));
            }
            return width;
        }
    }
}
