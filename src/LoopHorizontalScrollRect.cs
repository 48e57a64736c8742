/*
 * Builds LoopScrollRect for the horizontal direction. It gives each cell's width, maps a scroll
 * value to a negated x, and checks the content layout in Awake. UpdateItems fills the view from
 * both ends: it adds cells where the viewport goes past the content. It removes cells that sit
 * more than threshold beyond the viewport.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
[DisallowMultipleComponent]
public class LoopHorizontalScrollRect : LoopScrollRect {

    protected override float GetSize(RectTransform item) {
        // A cell's size is its spacing plus its width. For example, spacing 10 with cellSize.x 100
        // gives 110.
        float size = contentSpacing;
        if (m_GridLayout != null) {
            size += m_GridLayout.cellSize.x;
        } else {
            size += LayoutUtility.GetPreferredWidth(item);
        }
        return size;
    }

    protected override float GetDimension(Vector2 vector) {
        // x is negated, and GetVector does the reverse, so GetDimension(GetVector(v)) equals v.
        return -vector.x;
    }

    protected override Vector2 GetVector(float value) {
        return new Vector2(-value, 0);
    }

    protected override void Awake() {
        base.Awake();
        directionSign = 1;
        if (cellPool == null) {
            // If no pool is assigned, the GameObjectPool on this object is used.
            cellPool = GetComponent<GameObjectPool>();
        }
        if (content != null) {
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            // For a grid, only FixedRowCount is supported. Other constraints log an error, but
            // setup goes on.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount) {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
            if (layout == null) {
                // Without a grid, sizes come from each prefab's preferred width, so every pooled
                // prefab is checked.
                foreach (GameObject prefab in cellPool.InternalGetPrefabs()) {
                    ValidatePrefab(prefab.transform);
                }
            }
        }
    }

    protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds) {
        bool changed = false;
        if (viewBounds.max.x > contentBounds.max.x) {
            float size = NewItemAtBack();
            float offset = size;
            // New cells are added until the content reaches the viewport edge, or until a size of
            // 0 means none are left. For example, with view max 500, content max 300 and cells of
            // 110, two cells are added (offset 110, then 220).
            while (size > 0 && viewBounds.max.x > contentBounds.max.x + offset) {
                size = NewItemAtBack();
                offset += size;
            }
            if (offset > 0)
                changed = true;
        }

        if (viewBounds.min.x < contentBounds.min.x) {
            float size = NewItemAtFront();
            float offset = size;
            // The same as above, mirrored for the front edge.
            while (size > 0 && viewBounds.min.x < contentBounds.min.x - offset) {
                size = NewItemAtFront();
                offset += size;
            }
            if (offset > 0)
                changed = true;
        }

        // Cells are only removed past threshold, so a cell near an edge is not removed and added
        // again each frame.
        if (viewBounds.max.x < contentBounds.max.x - threshold) {
            float size = DeleteItemAtBack();
            float offset = size;
            while (size > 0 && viewBounds.max.x < contentBounds.max.x - threshold - offset) {
                size = DeleteItemAtBack();
                offset += size;
            }
            if (offset > 0)
                changed = true;
        }

        if (viewBounds.min.x > contentBounds.min.x + threshold) {
            float size = DeleteItemAtFront();
            float offset = size;
            while (size > 0 && viewBounds.min.x > contentBounds.min.x + threshold + offset) {
                size = DeleteItemAtFront();
                offset += size;
            }
            if (offset > 0)
                changed = true;
        }
        // The result is true when any pass added or removed a cell with a nonzero size.
        return changed;
    }

}
