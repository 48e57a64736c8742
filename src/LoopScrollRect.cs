using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A scroll rect over totalCount cells that keeps as children of content only the cells in view,
/// plus a threshold, taken from cellPool and bound to their index through onRefreshItem. Cells are
/// laid out from the content's leading edge in index order; adding or removing a cell at the front
/// moves the content by its size, so the rest stay where they are.
/// </summary>
public abstract class LoopScrollRect : UIBehaviour, IDragHandler
{
    public RectTransform content;
    public RectTransform viewport;
    public bool horizontal = true;
    public bool vertical = false;
    public GameObjectPool cellPool;
    public int cellType;
    public int totalCount;
    public float threshold = 100f;
    public Action<int, RectTransform> onRefreshItem;
    public Action<LoopScrollRect, List<RectTransform>> onEnterAnimation;

    protected int directionSign;
    protected float contentSpacing;
    protected GridLayoutGroup m_GridLayout;
    protected int itemTypeStart;
    protected int itemTypeEnd;

    private bool DfHorizontal;
    private bool DfVertical;

    protected abstract float GetSize(RectTransform item);
    protected abstract float GetDimension(Vector2 vector);
    protected abstract Vector2 GetVector(float value);

    protected override void Awake()
    {
        DfHorizontal = horizontal;
        DfVertical = vertical;
        if (content != null)
        {
            m_GridLayout = content.GetComponent<GridLayoutGroup>();
            if (m_GridLayout != null)
            {
                contentSpacing = Mathf.Abs(GetDimension(m_GridLayout.spacing));
            }
        }
    }

    /// <summary>
    /// A grid with a fixed count puts that many cells side by side across the scroll axis.
    /// </summary>
    private int ConstraintCount
    {
        get
        {
            return m_GridLayout != null ? Mathf.Max(1, m_GridLayout.constraintCount) : 1;
        }
    }

    /// <summary>
    /// Restores the axis flags recorded in Awake, or clears both.
    /// </summary>
    public void SetScrollable(bool enable)
    {
        horizontal = enable && DfHorizontal;
        vertical = enable && DfVertical;
    }

    /// <summary>
    /// Returns every cell to the pool and fills the view again from index offset, then plays the
    /// enter animation over the new cells.
    /// </summary>
    public void RefillCells(int offset = 0)
    {
        ClearCells();
        itemTypeStart = itemTypeEnd = Mathf.Clamp(offset - offset % ConstraintCount, 0, Mathf.Max(0, totalCount));
        content.anchoredPosition = Vector2.zero;
        float viewSize = Mathf.Abs(GetDimension(ViewRect.rect.size));
        float filled = 0f;
        while (filled < viewSize)
        {
            float size = NewItemAtBack();
            if (size <= 0f)
            {
                break;
            }
            filled += size;
        }
        LayoutCells();

        List<RectTransform> cells = new List<RectTransform>();
        foreach (Transform cell in content)
        {
            cells.Add(cell as RectTransform);
        }
        if (onEnterAnimation != null && cells.Count > 0)
        {
            onEnterAnimation(this, cells);
        }
    }

    public void ClearCells()
    {
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            cellPool.Recycle(content.GetChild(i));
        }
        itemTypeStart = itemTypeEnd = 0;
    }

    /// <summary>
    /// Moves the content along the scroll axis only, and only while that axis is scrollable.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!horizontal && !vertical)
        {
            return;
        }
        content.anchoredPosition += GetVector(GetDimension(eventData.delta));
    }

    protected virtual void LateUpdate()
    {
        if (content == null || cellPool == null)
        {
            return;
        }
        Rect viewRect = ViewRect.rect;
        Rect contentRect = content.rect;
        Bounds viewBounds = new Bounds(viewRect.center, viewRect.size);
        Bounds contentBounds = new Bounds((Vector3)contentRect.center + content.localPosition, contentRect.size);
        if (UpdateItems(viewBounds, contentBounds))
        {
            LayoutCells();
        }
    }

    protected virtual bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
    {
        return false;
    }

    private RectTransform ViewRect
    {
        get
        {
            return viewport != null ? viewport : transform as RectTransform;
        }
    }

    private RectTransform TakeCell(int index)
    {
        RectTransform cell = cellPool.Take(cellType).transform as RectTransform;
        cell.SetParent(content, false);
        if (onRefreshItem != null)
        {
            onRefreshItem(index, cell);
        }
        return cell;
    }

    protected float NewItemAtBack()
    {
        if (itemTypeEnd >= totalCount)
        {
            return 0f;
        }
        float size = 0f;
        for (int i = 0; i < ConstraintCount && itemTypeEnd < totalCount; i++)
        {
            RectTransform cell = TakeCell(itemTypeEnd);
            cell.SetAsLastSibling();
            size = Mathf.Max(GetSize(cell), size);
            itemTypeEnd++;
        }
        threshold = Mathf.Max(threshold, size * 1.5f);
        return size;
    }

    protected float NewItemAtFront()
    {
        if (itemTypeStart <= 0)
        {
            return 0f;
        }
        float size = 0f;
        for (int i = 0; i < ConstraintCount && itemTypeStart > 0; i++)
        {
            itemTypeStart--;
            RectTransform cell = TakeCell(itemTypeStart);
            cell.SetAsFirstSibling();
            size = Mathf.Max(GetSize(cell), size);
        }
        threshold = Mathf.Max(threshold, size * 1.5f);
        content.anchoredPosition += GetVector(size);
        return size;
    }

    protected float DeleteItemAtBack()
    {
        if (content.childCount == 0)
        {
            return 0f;
        }
        int count = (itemTypeEnd - itemTypeStart) % ConstraintCount;
        count = count == 0 ? ConstraintCount : count;
        float size = 0f;
        for (int i = 0; i < count && content.childCount > 0; i++)
        {
            RectTransform cell = content.GetChild(content.childCount - 1) as RectTransform;
            size = Mathf.Max(GetSize(cell), size);
            cellPool.Recycle(cell);
            itemTypeEnd--;
        }
        return size;
    }

    protected float DeleteItemAtFront()
    {
        if (content.childCount == 0)
        {
            return 0f;
        }
        float size = 0f;
        for (int i = 0; i < ConstraintCount && content.childCount > 0; i++)
        {
            RectTransform cell = content.GetChild(0) as RectTransform;
            size = Mathf.Max(GetSize(cell), size);
            cellPool.Recycle(cell);
            itemTypeStart++;
        }
        content.anchoredPosition -= GetVector(size);
        return size;
    }

    /// <summary>
    /// Without a LayoutElement a cell has no size of its own to lay it out by.
    /// </summary>
    protected void ValidatePrefab(Transform prefab)
    {
        if (prefab.GetComponent<LayoutElement>() == null)
        {
            Debug.LogError("[LoopScrollRect] cell prefab " + prefab.name + " needs a LayoutElement");
        }
    }

    /// <summary>
    /// Sizes the content along the axis to fit the cells, then places them from its top-left
    /// corner, one line of ConstraintCount cells per step along the axis.
    /// </summary>
    private void LayoutCells()
    {
        Vector2 along = GetVector(-1f);
        Vector2 across = new Vector2(Mathf.Abs(along.y), -Mathf.Abs(along.x));
        float lineSize = m_GridLayout != null ? Mathf.Abs(Vector2.Dot(m_GridLayout.cellSize + m_GridLayout.spacing, across)) : 0f;
        int count = ConstraintCount;
        List<float> offsets = new List<float>();
        float offset = 0f;
        for (int k = 0; k < content.childCount; k += count)
        {
            offsets.Add(offset);
            float size = 0f;
            for (int j = k; j < k + count && j < content.childCount; j++)
            {
                size = Mathf.Max(GetSize(content.GetChild(j) as RectTransform), size);
            }
            offset += size;
        }
        float length = Mathf.Max(0f, offset - contentSpacing);
        Vector2 sizeDelta = content.sizeDelta;
        content.sizeDelta = along.x != 0f ? new Vector2(length, sizeDelta.y) : new Vector2(sizeDelta.x, length);

        Rect rect = content.rect;
        for (int j = 0; j < content.childCount; j++)
        {
            RectTransform cell = content.GetChild(j) as RectTransform;
            Rect cellRect = cell.rect;
            Vector2 topLeft = new Vector2(rect.xMin, rect.yMax) + along * offsets[j / count] + across * (lineSize * (j % count));
            cell.localPosition = topLeft + new Vector2(cellRect.width * cell.pivot.x, -cellRect.height * (1f - cell.pivot.y));
        }
    }
}
