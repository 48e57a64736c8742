/*
 * Shows a long IList in a Unity ScrollRect through a fixed pool of item objects that are recycled
 * as the content scrolls, laid out either as a vertical grid of PerColCount columns or a
 * horizontal grid of PerRowCount rows. The first non-null SetData creates the pool through
 * onCreateItem; SetBouns then sizes the content and builds one normalized scroll step per row or
 * column of overflow, and ResetItems lays the active items out from data index 0. On each position
 * change OnScrollValueChange moves whole rows or columns from one end of the active list to the
 * other once they pass the reserved bounds set in Awake, gives them new data indices and has
 * onRefreshItem repaint them. The step list drives snapping, step-wise navigation, centering and
 * the reach callbacks. Awake must run before any other member is used, and the scroll flag that is
 * on when data is set decides which layout branch runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class ListViewEx : MonoBehaviour {
    // instance 
    public float ItemWidth;
    /// <summary>
    /// Sizes and spacing are in content units and give the row pitch ItemHeight + ItemSpaceY and
    /// the column pitch ItemWidth + ItemSpaceX used by every position and bound below.
    /// </summary>
    public float ItemHeight;
    public float ItemSpaceX;
    public float ItemSpaceY;
    // show number = ShowRow * PerRowCount, show number is horizontal
    public int ShowRow;
    // show number = ShowCol * PerColCount, show number is vertical
    public int ShowCol;
    // record scroll's default setting
    private bool DfHorizontal;
    private bool DfVertical;
    // count = PerColCount * (ReservedRow*2 + ShowRow)
    public int PerColCount = 1;
    // count = PerRowCount * (ReservedCol*2 + ShowCol)
    public int PerRowCount = 1;
    // it has two uses: 1. reservedPerHalfCount * itemHeight equals from bounds to top item 2. from bounds to bottom item 
    public int ReservedRow = 3;
    // it has two uses: 1. reservedPerHalfCount * itemWidth equals from bounds to left item 2. from bounds to right item
    public int ReservedCol = 3;
    // callback
    public Func<GameObject> onCreateItem;
    /// <summary>
    /// onDisposeItem is invoked only from PreDestroy, once for each child of the content.
    /// </summary>
    public Action<GameObject> onDisposeItem;
    /// <summary>
    /// onRefreshItem receives an item object and the entry it now shows each time the item is
    /// assigned; onGetItemName, when set, renames the object from that entry.
    /// </summary>
    public Action<GameObject, object> onRefreshItem;
    public Func<object, string> onGetItemName;
    /// <summary>
    /// The reach callbacks fire from the step-index calculation only when the index changes onto
    /// the first or last step, so resting at an end does not repeat them.
    /// </summary>
    public Action onReachTop;
    public Action onReachBottom;
    public Action onReachLeft;
    public Action onReachRight;
    /// <summary>
    /// Receives the laid-out item transforms of the first non-empty layout only.
    /// </summary>
    public Action<ListViewEx, List<RectTransform>> onEnterAnimation;

    // listview item
    public class ListViewItem {
        /// <summary>
        /// Position in the parent's Data that this item shows; indices outside 0..Data.Count-1 make
        /// the refresh and compare methods do nothing.
        /// </summary>
        public int dataIndex;
        public RectTransform itemTrans;
        private ListViewEx parent;

        public ListViewItem(ListViewEx parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Both operands are typed object, so == is reference equality here, unlike
        /// RefreshData(object), which uses Equals.
        /// </summary>
        public bool IsEqualData(object data) {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count) {
                return false;
            }
            return parent.Data[dataIndex] == data;
        }

        public void RefreshData() {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count) {
                return;
            }

            object data = parent.Data[dataIndex];
            if (null != parent.onRefreshItem) {
                parent.onRefreshItem(itemTrans.gameObject, data);
            }
            if (null != parent.onGetItemName) {
                itemTrans.gameObject.name = parent.onGetItemName(data);
            }
        }

        /// <summary>
        /// Repaints only when this item shows data equal to the argument by Equals, so calling it
        /// on every item updates just the matching ones.
        /// </summary>
        public void RefreshData(object data) {
            if (dataIndex < 0 || dataIndex >= parent.Data.Count) {
                return;
            }

            object rawData = parent.Data[dataIndex];
            if (!rawData.Equals(data)) {
                return;
            }

            if (null != parent.onRefreshItem) {
                parent.onRefreshItem(itemTrans.gameObject, rawData);
            }
            if (null != parent.onGetItemName) {
                itemTrans.gameObject.name = parent.onGetItemName(rawData);
            }
        }
    }

    /// <summary>
    /// The list being shown; AddItem and RemoveItem change it in place, so the list the caller
    /// passed in changes too.
    /// </summary>
    private IList datas;
    /// <summary>
    /// Count recorded at the last full reset; SetData compares it with the incoming list's count to
    /// tell a size change of the same list from a plain content refresh.
    /// </summary>
    private int dataAmount;

    /// <summary>
    /// Set once the pool exists so it is never built twice, even after ClearAll.
    /// </summary>
    private bool isCreateCache = false;
    /// <summary>
    /// Set after the first non-empty layout so the enter animation runs at most once per component.
    /// </summary>
    private bool isAnimCache = false;

    private ScrollRect scroll;
    private RectTransform scrollRectTrans;
    private RectTransform content;

    /// <summary>
    /// Last normalized positions handled by OnScrollValueChange; the sign of the difference from
    /// the current position gives the scroll direction. They start at the top (1) and the left (0).
    /// </summary>
    private float verticalNormalizedValue = 1f;
    private float horizontalNormalizedValue = 0f;

    /// <summary>
    /// Computed once in Awake from the viewport size at that moment and measured from the content
    /// anchor: a row or column is recycled once it lies more than ReservedRow rows or ReservedCol
    /// columns beyond the visible area.
    /// </summary>
    private float Top_Bound_Value;
    private float Bottom_Bound_Value;
    private float Left_Bound_Value;
    private float Right_Bound_Value;

    public bool IsFullSlide = true;
    /// <summary>
    /// Active items in ascending, consecutive dataIndex order; ScrollMove relies on First and Last
    /// being the two ends of the laid-out range.
    /// </summary>
    internal LinkedList<ListViewItem> itemList;
    /// <summary>
    /// Pooled items parked inactive while there is less data than pool slots.
    /// </summary>
    private LinkedList<ListViewItem> unUsedItemList;
    /// <summary>
    /// One normalized position per possible top row or left column, index 0 being the top or left
    /// end; rebuilt by SetBouns.
    /// </summary>
    private List<float> verticalNormalizedSteps;
    private List<float> horizontalNormalizedSteps;
    
    private int totalRowCount;
    private int totalColCount;
    
    /// <summary>
    /// Index of the step nearest the last handled position, kept by CalcVerticalIndex and
    /// CalcHorizontalIndex and read by the IsReach and ByStep methods.
    /// </summary>
    private int verticalStepIndex;
    private int horizontalStepIndex;

    public Transform ContentTrans {
        get {
            return content;
        }
    }
    public GameObject First {
        get {
            return GetItemByIndex(0);
        }
    }
    public GameObject Last {
        // The item of the last data entry, null while it is scrolled out of the pooled range.
        get {
            if (null != datas) {
                return GetItemByIndex(datas.Count - 1);
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the vertical setting captured in Awake, so it stays true while SetScrollable(false)
    /// has scrolling switched off.
    /// </summary>
    public bool IsVertical {
        get {
            return DfVertical;
        }
    }

    /// <summary>
    /// Says which way the content moved: Up and Left recycle items from the front to the back, Down
    /// and Right from the back to the front.
    /// </summary>
    private enum Direction {
        Left,
        Right,
        Up,
        Down
    }

    void Awake() {
        itemList = new LinkedList<ListViewItem>();    
        unUsedItemList = new LinkedList<ListViewItem>();

        // Needs a ScrollRect on this object; this object's rect is taken as the viewport size for
        // the bounds.
        scroll = GetComponent<ScrollRect>();
        scrollRectTrans = transform as RectTransform;
        content = scroll.content;
        scroll.onValueChanged.AddListener(OnScrollValueChange);

        // Example: ItemHeight 100, ItemSpaceY 10 and ReservedRow 3 give Top_Bound_Value 330, and a
        // 500-high viewport gives Bottom_Bound_Value -830.
        Top_Bound_Value = ReservedRow * (ItemHeight + ItemSpaceY);
        Bottom_Bound_Value = - (ReservedRow * (ItemHeight + ItemSpaceY) + scrollRectTrans.rect.height);
        Left_Bound_Value = - ReservedCol * (ItemWidth + ItemSpaceX);
        Right_Bound_Value = ReservedCol * (ItemWidth + ItemSpaceX) + scrollRectTrans.rect.width;

        verticalNormalizedSteps = new List<float>();
        horizontalNormalizedSteps = new List<float>();

        DfHorizontal = scroll.horizontal;
        DfVertical = scroll.vertical;
    }

    /// <summary>
    /// 最后一个节点的index
    /// </summary>
    public bool IsLastItem(int index) {
        // The last active index is the smaller of the data count and the pool size, minus one: 5
        // entries with a 22-item pool give 4, and 40 entries give 21.
        return index == Math.Min(Data.Count, Count) - 1;
    }

    /// <summary>
    /// Pool size, cached on first read using whichever scroll flag is on at that moment; later
    /// changes to the layout fields or flags do not alter it, and with both flags off it caches 0.
    /// </summary>
    private int _Count = -1;
    public int Count {
        get {
            if (_Count != -1) {
                return _Count;
            }
            int count = 0;
            if (scroll.vertical) {
                // Example: PerColCount 2, ReservedRow 3 and ShowRow 5 give 2 * (3 * 2 + 5) = 22
                // pooled items.
                count = PerColCount * (ReservedRow * 2 + ShowRow);
            } else if (scroll.horizontal) {
                count = PerRowCount * (ReservedCol * 2 + ShowCol);
            }
            _Count = count;
            return count;
        }
    }

    public IList Data {
        get {
            return datas;
        }
        set {
            SetData(value, false);
        }
    }

    /// <summary>
    /// The pool is created on the first non-null list only, so onCreateItem must be assigned before
    /// that call.
    /// </summary>
    public void SetData(IList value, bool doRemove = true) {
        if (null == datas && null != value && !isCreateCache) {
            CreateItems();
            isCreateCache = true;
        }

        // With doRemove and an empty new list, the old entries go one by one through RemoveItem,
        // which empties the old list object itself and lays the items out again after each
        // removal.
        if (doRemove && null != datas && null != value && value.Count == 0) {
            while (datas.Count > 0) {
                RemoveItem(datas[0]);
            }
        }

        // A different list, or the same list whose count differs from the recorded amount,
        // triggers a full reset: content resize, jump to the top or left, and layout from index 0.
        // The same list with an unchanged count only repaints the active items where they are.
        if (datas != value || dataAmount != (null != value ? value.Count : 0)) {
            datas = value;
            dataAmount = null != datas ? datas.Count : 0;
            SetBouns(null != datas ? datas.Count : 0);

            ResetScrollInfo();
            ResetItems();
            RefreshItems();
        } else {
            RefreshItems();
        }
    }

    /// <summary>
    /// While both flags are off, the vertical and horizontal branches in OnScrollValueChange,
    /// SetBouns, ResetItems, ScrollMove and the Add methods all fall through, so data set then is
    /// not positioned.
    /// </summary>
    public void SetScrollable(bool enable) {
        if (enable) {
            scroll.horizontal = DfHorizontal;
            scroll.vertical = DfVertical;
        } else {
            scroll.horizontal = false;
            scroll.vertical = false;
        }
    }

    /// <summary>
    /// Parks every active item in the unused pool and keeps the pool for later data; no object is
    /// destroyed.
    /// </summary>
    public void ClearAll() {
        Data = null;
    }

    /// <summary>
    /// Runs SetData again on the current list: a full relayout if its count changed since the last
    /// reset, otherwise a repaint in place.
    /// </summary>
    public void RefreshData() {
        Data = datas;
    }

    public void RefreshData(object data) {
        RefreshItem(data);
    }

    /// <summary>
    /// Repaints the active items from the current data without changing their positions or indices.
    /// </summary>
    public void RefreshExistingItems() {
        var node = itemList.First;
        while (null != node) {
            node.Value.RefreshData();
            node = node.Next;
        }
    }

    /// <summary>
    /// Children are collected before any callback runs, so onDisposeItem can detach or destroy them
    /// without shifting the indices of the walk. Inactive pooled items are children too and are
    /// passed as well, and the item lists are left unchanged.
    /// </summary>
    public void PreDestroy() {
        if (null == content) {
            return;
        }

        GameObject go = null;
        List<GameObject> destrotGos = new List<GameObject>(content.childCount);
        for (int i = 0; i < content.childCount; i++) {
            go = content.GetChild(i).gameObject;
            destrotGos.Add(go);
        }
        
        for (int i = 0; i < destrotGos.Count; i++) {
            go = destrotGos[i];
            if (null != onDisposeItem) {
                onDisposeItem(go);
            }
        }
    }

    /// <summary>
    /// Data must already be set, because the entries are appended to the current list.
    /// </summary>
    public void AddItem(IList list) {
        if (null == list || list.Count == 0) {
            return;
        }

        foreach (var data in list) {
            datas.Add(data);
        }

        // Resizes the content and steps but keeps the scroll position; dataAmount follows along so
        // that a later SetData with this list only repaints.
        SetBouns(datas.Count);
        dataAmount += list.Count;

        // Free pool slots exist only while the data was shorter than the pool; each one fills the
        // index after the last active item.
        int canAddCount = Math.Min(list.Count, unUsedItemList.Count);
        for (int i = 0; i < canAddCount; i++) {
            TakeUnUsedItem();
        }

        // When the pool is fully used, ScrollMove recycles front rows or columns that are already
        // past the bound, now that more data lies beyond the last item; other new entries appear
        // as they are scrolled to.
        if (canAddCount < list.Count) {
            if (scroll.vertical) {
                ScrollMove(Direction.Up);
            } else if (scroll.horizontal) {
                ScrollMove(Direction.Left);
            }
        }
    }

    public void AddItem(object data) {
        datas.Add(data);
        SetBouns(datas.Count);
        dataAmount++;

        if (unUsedItemList.Count > 0) {
            TakeUnUsedItem();
        } else if (scroll.vertical) {
            ScrollMove(Direction.Up);
        } else if (scroll.horizontal) {
            ScrollMove(Direction.Left);
        }
    }

    /// <summary>
    /// Needs a non-empty unUsedItemList. The item takes the index after the last active one, or 0
    /// when none is active, and the next grid cell from InsertLastPos.
    /// </summary>
    private ListViewItem TakeUnUsedItem() {
        ListViewItem item = unUsedItemList.First.Value;
        ListViewItem last = itemList.Count != 0 ? itemList.Last.Value : null;
        item.itemTrans.gameObject.SetActive(true);
        item.dataIndex = null == last ? 0 : last.dataIndex + 1;
        item.itemTrans.anchoredPosition = InsertLastPos(last);
        itemList.AddLast(item);
        unUsedItemList.RemoveFirst();
        item.RefreshData();

        return item;
    }

    /// <summary>
    /// Removes the first entry equal to data, lays everything out again, which resets to the top or
    /// left, and then restores the earlier normalized position.
    /// </summary>
    public void RemoveItem(object data) {
        if (null != datas) {
            datas.Remove(data);
        }

        // The saved value is a fraction, so with fewer rows it maps to a different pixel offset
        // than before.
        float normalizedPos = 0f;
        if (scroll.vertical) {
            normalizedPos = scroll.verticalNormalizedPosition;
        } else if (scroll.horizontal) {
            normalizedPos = scroll.horizontalNormalizedPosition;
        }
        RefreshData();
        // No direct OnScrollValueChange call follows this assignment, unlike the GoTo methods.
        if (scroll.vertical) {
            scroll.verticalNormalizedPosition = normalizedPos;
        } else if (scroll.horizontal) {
            scroll.horizontalNormalizedPosition = normalizedPos;
        }
    }

    /// for smooth slide between items
    public void AdjustVerticalNormalizedPosition(float rawValue) {
        // Snaps to the nearest step, and a tie keeps the earlier step because only a strictly
        // smaller gap wins. Example: steps 1, 0.667, 0.333, 0 and rawValue 0.6 give gaps 0.4,
        // 0.067, 0.267, 0.6, so 0.667 is chosen.
        int nearestIndex = 0;
        if (verticalNormalizedSteps.Count == 0) {
            return;
        }
        float gap = Mathf.Abs(rawValue - verticalNormalizedSteps[nearestIndex]);
        for (int i = 0; i < verticalNormalizedSteps.Count; i++) {
            float newGap = Mathf.Abs(rawValue - verticalNormalizedSteps[i]);
            if (newGap < gap) {
                nearestIndex = i;
                gap = newGap;
            }
        }

        scroll.verticalNormalizedPosition = verticalNormalizedSteps[nearestIndex];
        // The direct call recycles items and updates the step index within this call.
        OnScrollValueChange(default(Vector2));
    }

    /// for smooth slide between items
    public void AdjustHorizontalNormalizedPosition(float rawValue) {
        int nearestIndex = 0;
        if (horizontalNormalizedSteps.Count == 0) {
            return;
        }
        float gap = Mathf.Abs(rawValue - horizontalNormalizedSteps[nearestIndex]);
        for (int i = 0; i < horizontalNormalizedSteps.Count; i++) {
            float newGap = Mathf.Abs(rawValue - horizontalNormalizedSteps[i]);
            if (newGap < gap) {
                nearestIndex = i;
                gap = newGap;
            }
        }

        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[nearestIndex];
        OnScrollValueChange(default(Vector2));
    }

    /// <summary>
    /// These read the cached step index, so they reflect the position last handled by
    /// OnScrollValueChange; with no steps the bottom and right checks report true.
    /// </summary>
    public bool IsReachTopBound() {
        return verticalStepIndex == 0;
    }
    public bool IsReachBottomBound() {
        return verticalNormalizedSteps.Count == 0 || verticalStepIndex == verticalNormalizedSteps.Count - 1;
    }
    public bool IsReachLeftBound() {
        return horizontalStepIndex == 0;
    }
    public bool IsReachRightBound() {
        return horizontalNormalizedSteps.Count == 0 || horizontalStepIndex == horizontalNormalizedSteps.Count - 1;
    }

    /// <summary>
    /// With no steps only the index is reset; when already at the top nothing moves.
    /// </summary>
    public void GoToTop() {
        if (verticalNormalizedSteps.Count == 0) {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachTopBound()) {
            return;
        }
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[0];
        OnScrollValueChange(default(Vector2));
    }

    public void GoToBottom() {
        if (verticalNormalizedSteps.Count == 0) {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachBottomBound()) {
            return;
        }
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[verticalNormalizedSteps.Count - 1];
        OnScrollValueChange(default(Vector2));
    }

    public void GoToLeft() {
        if (horizontalNormalizedSteps.Count == 0) {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachLeftBound()) {
            return;
        }
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[0];
        OnScrollValueChange(default(Vector2));
    }

    public void GoToRight() {
        if (horizontalNormalizedSteps.Count == 0) {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachRightBound()) {
            return;
        }
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[horizontalNormalizedSteps.Count - 1];
        OnScrollValueChange(default(Vector2));
    }

    public void GotoTopByStep() {
        if (verticalNormalizedSteps.Count == 0) {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachTopBound()) {
            return;
        }
        // Moves one step up; a stale index at or past the end of the steps lands on the last step
        // instead. Example: 4 steps and index 6 go to step 3.
        int index = verticalStepIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : verticalStepIndex - 1;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[index];
        OnScrollValueChange(default(Vector2)); 
    }

    /// <summary>
    /// Same as GotoTopByStep toward the bottom: one step down, with the same clamp.
    /// </summary>
    public void GotoBottomByStep() {
        if (verticalNormalizedSteps.Count == 0) {
            verticalStepIndex = 0;
            return;
        }
        if (IsReachBottomBound()) {
            return;
        }
        int index = verticalStepIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : verticalStepIndex + 1;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[index];
        OnScrollValueChange(default(Vector2));
    }

    /// <summary>
    /// Horizontal counterparts: step 0 is the left end, so left is index - 1 and right is index +
    /// 1.
    /// </summary>
    public void GotoLeftByStep() {
        if (horizontalNormalizedSteps.Count == 0) {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachLeftBound()) {
            return;
        }
        int index = horizontalStepIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : horizontalStepIndex - 1;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[index];
        OnScrollValueChange(default(Vector2));
    }

    public void GotoRightByStep() {
        if (horizontalNormalizedSteps.Count == 0) {
            horizontalStepIndex = 0;
            return;
        }
        if (IsReachRightBound()) {
            return;
        }
        int index = horizontalStepIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : horizontalStepIndex + 1;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[index];
        OnScrollValueChange(default(Vector2));
    }

    /// <summary>
    /// Scrolls so the row holding the data index sits in the middle of ShowRow visible rows;
    /// rowIndex is 1-based and the half is (ShowRow + 1) / 2. Example: PerColCount 2, ShowRow 5,
    /// index 9 give rowIndex 5 and step 2, showing 0-based rows 2 to 6 with row 4 in the middle.
    /// </summary>
    public void SetVerticalCenterItem(int index) {
        // When every row fits there is nothing to scroll.
        if (totalRowCount <= ShowRow) {
            return;
        }
        int rowIndex = index / PerColCount + 1;
        if (rowIndex < (ShowRow + 1) / 2) {
            scroll.verticalNormalizedPosition = verticalNormalizedSteps[0];
            OnScrollValueChange(default(Vector2));
            return;
        }

        int activeRowIndex = rowIndex - (ShowRow + 1) / 2;
        // Rows near the end clamp to the last step: 8 rows and ShowRow 5 give 4 steps, so index 15
        // asks for step 5 and gets step 3.
        activeRowIndex = activeRowIndex >= verticalNormalizedSteps.Count ? verticalNormalizedSteps.Count - 1 : activeRowIndex;
        scroll.verticalNormalizedPosition = verticalNormalizedSteps[activeRowIndex];
        OnScrollValueChange(default(Vector2));
    }

    /// <summary>
    /// Same rule for columns, using PerRowCount and ShowCol.
    /// </summary>
    public void SetHorizontalCenterItem(int index) {
        if (totalColCount <= ShowCol) {
            return;
        }
        int colIndex = index / PerRowCount + 1;
        if (colIndex < (ShowCol + 1) / 2) {
            scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[0];
            OnScrollValueChange(default(Vector2));
            return;
        }

        int activeColIndex = colIndex - (ShowCol + 1) / 2;
        activeColIndex = activeColIndex >= horizontalNormalizedSteps.Count ? horizontalNormalizedSteps.Count - 1 : activeColIndex;
        scroll.horizontalNormalizedPosition = horizontalNormalizedSteps[activeColIndex];
        OnScrollValueChange(default(Vector2));
    }

    /// <summary>
    /// The offset argument is ignored; the direction comes from comparing the ScrollRect's
    /// normalized position with the last one handled. A rising vertical value means the content
    /// moved down, so rows come from the end to the front, and a rising horizontal value means it
    /// moved left, so columns go from the front to the end. Equal values do nothing.
    /// </summary>
    public void OnScrollValueChange(Vector2 offset) {
        if (scroll.vertical) {
            // to top
            if (scroll.verticalNormalizedPosition - verticalNormalizedValue > 0f) {
                ScrollMove(Direction.Down);
                verticalNormalizedValue = scroll.verticalNormalizedPosition;
                CalcVerticalIndex();
            } else if(scroll.verticalNormalizedPosition - verticalNormalizedValue < 0f) {    // to down
                ScrollMove(Direction.Up);
                verticalNormalizedValue = scroll.verticalNormalizedPosition;
                CalcVerticalIndex();
            }
        } else if (scroll.horizontal) {
            // to left
            if (scroll.horizontalNormalizedPosition - horizontalNormalizedValue > 0f) {
                ScrollMove(Direction.Left);
                horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
                CalcHorizontalIndex();
            } else if(scroll.horizontalNormalizedPosition - horizontalNormalizedValue < 0f) {    // to right
                ScrollMove(Direction.Right);
                horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
                CalcHorizontalIndex();
            }
        }
    }

    /// <summary>
    /// 计算当前所在的高度的Index
    /// </summary>
    private void CalcVerticalIndex() {
        // Fewer than two steps leaves nothing to scroll; the index is zeroed without callbacks.
        if (verticalNormalizedSteps.Count <= 1) {
            verticalStepIndex = 0;
            return;
        }
        int currentIndex = 0;
        // A starting gap of 1 is the widest distance between two points in 0..1, so a position in
        // range always picks a step.
        float gap = 1f;
        for (int i = 0; i < verticalNormalizedSteps.Count; i++) {
            float curGap = Mathf.Abs(verticalNormalizedValue - verticalNormalizedSteps[i]);
            if (curGap < gap) {
                currentIndex = i;
                gap = curGap;
            }
        }

        // Callbacks fire only when the index changes, and with two or more steps the first and
        // last indices differ, so at most one fires per call.
        if (verticalStepIndex != currentIndex) {
            verticalStepIndex = currentIndex;
            if (currentIndex == 0) {
                if (null != onReachTop) {
                    onReachTop();
                }
            }
            if (currentIndex == verticalNormalizedSteps.Count - 1) {
                if (null != onReachBottom) {
                    onReachBottom();
                }
            }
        }
    }

    /// <summary>
    /// 计算当前所在的宽度的Index
    /// </summary>
    private void CalcHorizontalIndex() {
        // Same as CalcVerticalIndex, with step 0 as the left end and onReachLeft and onReachRight.
        if (horizontalNormalizedSteps.Count <= 1) {
            horizontalStepIndex = 0;
            return;
        }
        int currentIndex = 0;
        float gap = 1f;
        for (int i = 0; i < horizontalNormalizedSteps.Count; i++) {
            float curGap = Mathf.Abs(horizontalNormalizedValue - horizontalNormalizedSteps[i]);
            if (curGap < gap) {
                currentIndex = i;
                gap = curGap;
            }
        }

        if (horizontalStepIndex != currentIndex) {
            horizontalStepIndex = currentIndex;
            if (currentIndex == 0) {
                if (null != onReachLeft) {
                    onReachLeft();
                }
            }
            if (currentIndex == horizontalNormalizedSteps.Count - 1) {
                if (null != onReachRight) {
                    onReachRight();
                }
            }
        }
    }

    /// <summary>
    /// Recycles whole rows (PerColCount items) or columns (PerRowCount items) until the end item is
    /// back inside its bound or the data runs out; content position plus item position places the
    /// item relative to the content anchor. Example: Top_Bound_Value 330 and content scrolled up by
    /// 450 put the first row (y 0) at 450 and the second (y -110) at 340, so both move to the end;
    /// the third, at 230, stays.
    /// </summary>
    private void ScrollMove(Direction dir) {
        if (itemList.Count == 0) {
            return;
        }
        if (scroll.vertical) {
            switch (dir) {
                case Direction.Up:
                    while (content.anchoredPosition.y + itemList.First.Value.itemTrans.anchoredPosition.y > Top_Bound_Value) {
                        if (!MoveFristItemToLast(PerColCount)) {
                            break;
                        }
                    }
                    break;
                case Direction.Down:
                    while (content.anchoredPosition.y + itemList.Last.Value.itemTrans.anchoredPosition.y < Bottom_Bound_Value) {
                        // A failed move means the front already shows index 0, which ends the
                        // loop.
                        if (!MoveLastItemToFrist(PerColCount)) {
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        } else if (scroll.horizontal) {
            switch (dir) {
                case Direction.Left:
                    // Horizontally x grows to the right, so the front column is recycled once it
                    // is left of Left_Bound_Value and the back one once it is right of
                    // Right_Bound_Value.
                    while(content.anchoredPosition.x + itemList.First.Value.itemTrans.anchoredPosition.x < Left_Bound_Value) {
                        if (!MoveFristItemToLast(PerRowCount)) {
                            break;
                        }
                    }
                    break;
                case Direction.Right:
                    while(content.anchoredPosition.x + itemList.Last.Value.itemTrans.anchoredPosition.x > Right_Bound_Value) {
                        if (!MoveLastItemToFrist(PerRowCount)) {
                            break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void RefreshItems() {
        var node = itemList.First;
        while (null != node) {
            node.Value.RefreshData();
            node = node.Next;
        }
    }

    /// <summary>
    /// Each active item checks for itself, so every item showing data equal to the argument is
    /// repainted.
    /// </summary>
    private void RefreshItem(object data) {
        var node = itemList.First;
        while (null != node) {
            node.Value.RefreshData(data);
            node = node.Next;
        }
    }

    /// <summary>
    /// Searches only the active items, so an index that is valid in Data but outside the laid-out
    /// range returns null.
    /// </summary>
    public GameObject GetItemByIndex(int index) {
        if (null == Data || index < 0 || index >= Data.Count) {
            return null;
        }
        var node = itemList.First;
        while (null != node) {
            if (node.Value.dataIndex == index) {
                return node.Value.itemTrans.gameObject;
            }
            node = node.Next;
        }

        return null;
    }

    /// <summary>
    /// Returns the first active item whose data is the same reference as the argument, or null.
    /// </summary>
    public GameObject GetItemByData(object data) {
        var node = itemList.First;
        while (null != node) {
            if (node.Value.IsEqualData(data)) {
                return node.Value.itemTrans.gameObject;
            }
            node = node.Next;
        }

        return null;
    }

    #region Init
    /// <summary>
    /// Creates up to Count objects once; each starts with its slot number as dataIndex, which
    /// ResetItems later reassigns. Nothing is created when onCreateItem is unset.
    /// </summary>
    private void CreateItems() {
        GameObject go = null;
        int count = Count;
        for (int i = 0; i < count; i++) {
            if (null != onCreateItem) {
                go = onCreateItem();
                
                // With IsFullSlide, drag events reported by the item's EventDragListener are
                // forwarded to the ScrollRect, so dragging on an item scrolls the list.
                if (IsFullSlide && null != go) {
                    var listener = go.GetComponent<EventDragListener>();
                    if (null == listener) {
                        listener = go.AddComponent<EventDragListener>();
                    }
                    listener.onBeginDrag.AddListener((PointerEventData eventData) => {
                        scroll.OnBeginDrag(eventData);
                    });
                    listener.onDrag.AddListener((PointerEventData eventData) => {
                        scroll.OnDrag(eventData);
                    });
                    listener.onEndDrag.AddListener((PointerEventData eventData) => {
                        scroll.OnEndDrag(eventData);
                    });
                }
            }
            // Slots for which no object was made are skipped, leaving a pool smaller than Count.
            if (null != go) {
                // Parenting with false keeps the local values, and the scale is set to 1 so the
                // item is sized in content units.
                go.transform.SetParent(content.transform, false);
                ListViewItem item = new ListViewItem(this);
                item.dataIndex = i;
                item.itemTrans = go.transform as RectTransform;
                item.itemTrans.localScale = Vector3.one;
                itemList.AddLast(item);
            }
        }
    }

    /// <summary>
    /// Sizes the content for dataCount entries and rebuilds the step list for the active axis; rows
    /// are the ceiling of dataCount / PerColCount. Example: 15 entries, PerColCount 2, ItemHeight
    /// 100 and ItemSpaceY 10 give 8 rows and a height of 8 * 100 + 7 * 10 = 870.
    /// </summary>
    private void SetBouns(int dataCount) {
        if (scroll.vertical) {
            verticalNormalizedSteps = new List<float>();
            if (dataCount != 0) {
                float width = PerColCount * ItemWidth + (PerColCount - 1) * ItemSpaceX;
                int totalRow = (dataCount + PerColCount - 1) / PerColCount;
                float height = totalRow * ItemHeight + (totalRow - 1) * ItemSpaceY;
                totalColCount = PerColCount;
                totalRowCount = totalRow;
                content.sizeDelta = new Vector2(width, height);

                // Example: 8 rows with ShowRow 5 give size 3 and steps 1, 0.667, 0.333, 0, one per
                // possible top row; when all rows fit, the single step is the top.
                if (totalRow <= ShowRow) {
                    verticalNormalizedSteps.Add(1f);
                } else {
                    int size = totalRow - ShowRow;
                    for (int i = 0; i <= size; i++) {
                        verticalNormalizedSteps.Add((float)(size - i) / size);
                    }
                }
            } else {
                // Empty data leaves a zero-size content and a single step at the start.
                content.sizeDelta = Vector2.zero;
                verticalNormalizedSteps.Add(1f);
            }
        } else if (scroll.horizontal) {
            horizontalNormalizedSteps = new List<float>();
            if (dataCount != 0) {
                float height = PerRowCount * ItemHeight + (PerRowCount - 1) * ItemSpaceY;
                int totalCol = (dataCount + PerRowCount - 1) / PerRowCount;
                float width = totalCol * ItemWidth + (totalCol - 1) * ItemSpaceX;
                totalColCount = totalCol;
                totalRowCount = PerRowCount;
                content.sizeDelta = new Vector2(width, height);

                // Horizontal steps rise from 0 at the left: 7 columns with ShowCol 4 give 0,
                // 0.333, 0.667, 1.
                if (totalCol <= ShowCol) {
                    horizontalNormalizedSteps.Add(0f);
                } else {
                    int size = totalCol - ShowCol;
                    for (int i = 0; i <= size; i++) {
                        horizontalNormalizedSteps.Add((float)i / size);
                    }
                }
            } else {
                content.sizeDelta = Vector2.zero;
                horizontalNormalizedSteps.Add(0f);
            }
        }
    }

    /// <summary>
    /// Jumps to the start and records that position, so the value-change handler sees no movement
    /// from this jump and leaves the items laid out from index 0 alone.
    /// </summary>
    private void ResetScrollInfo() {
        if (scroll.vertical) {
            scroll.verticalNormalizedPosition = 1f;
            verticalNormalizedValue = scroll.verticalNormalizedPosition;
        } else if (scroll.horizontal) {
            scroll.horizontalNormalizedPosition = 0f;
            horizontalNormalizedValue = scroll.horizontalNormalizedPosition;
        }
    }

    /// <summary>
    /// Lays the active items out in data order from index 0, killing any DOTween tweens on each
    /// transform first so a running tween does not go on moving it.
    /// </summary>
    private void ResetItems() {
        RecoverOrRemoveUnUsedItems();
        List<RectTransform> animItems = new List<RectTransform>();
        if (scroll.vertical) {
            int dataIndex = 0;
            float xInit = GetVerticalItemStartXPos();
            var node = itemList.First;
            while (null != node) {
                ListViewItem item = node.Value;
                item.itemTrans.DOKill();
                item.dataIndex = dataIndex;

                int colIndex = dataIndex % PerColCount;
                int rowIndex = dataIndex / PerColCount;
                // Example: PerColCount 3, ItemWidth 100 and ItemSpaceX 10 give a content width of
                // 320, a start x of -110 and columns at -110, 0 and 110; y goes down from 0 by the
                // row pitch.
                float x = colIndex * ItemWidth + (colIndex == 0 ? 0f : colIndex * (ItemSpaceX)) + xInit;
                float y = -(rowIndex * ItemHeight + (rowIndex == 0 ? 0f : rowIndex * ItemSpaceY));
                item.itemTrans.anchoredPosition3D = new Vector3(x, y, 0f);
                animItems.Add(item.itemTrans);
                dataIndex++;
                node = node.Next;
            }
        } else if (scroll.horizontal) {
            int dataIndex = 0;
            float yInit = GetHorizontalItemStartYPos();
            var node = itemList.First;
            while (null != node) {
                ListViewItem item = node.Value;
                item.itemTrans.DOKill();
                item.dataIndex = dataIndex;

                // The horizontal grid fills each column from top to bottom before moving right, so
                // index / PerRowCount is the column.
                int colIndex = dataIndex / PerRowCount;
                int rowIndex = dataIndex % PerRowCount;
                float x = colIndex * ItemWidth + (colIndex == 0 ? 0f : (colIndex * ItemSpaceX));
                // Rows run down from the top row at yInit: row r sits at yInit - r * (ItemHeight + ItemSpaceY).
                float y = yInit - rowIndex * (ItemHeight + ItemSpaceY);
                item.itemTrans.anchoredPosition3D = new Vector3(x, y, 0f);
                animItems.Add(item.itemTrans);
                dataIndex++;
                node = node.Next;
            }
        }
        PlayerEnterAnimation(animItems);
    }

    /// <summary>
    /// isAnimCache is set before the null check, so when the first non-empty layout happens without
    /// a callback, an onEnterAnimation assigned later is never called.
    /// </summary>
    private void PlayerEnterAnimation(List<RectTransform> tfs) {
        if (isAnimCache || tfs.Count == 0) {
            return;
        }
        isAnimCache = true;
        if (null == onEnterAnimation) {
            return;
        }
        onEnterAnimation(this, tfs);
    }

    /// <summary>
    /// Puts the first column's center half a content width left of the content's middle, plus half
    /// an item, which centers the grid on x = 0.
    /// </summary>
    private float GetVerticalItemStartXPos() {
        return - content.sizeDelta.x / 2f + ItemWidth / 2f; 
    }

    /// <summary>
    /// Puts the top row's center half an item below the content's top edge, measured from the
    /// content's middle.
    /// </summary>
    private float GetHorizontalItemStartYPos() {
        return content.sizeDelta.y / 2 - ItemHeight / 2f;
    }

    /// <summary>
    /// Matches the active count to the data count within the pool: extra items leave from the back
    /// into the unused list and are hidden, and missing ones return from the unused list while any
    /// remain. Example: a 22-item pool with 5 entries parks 17 items.
    /// </summary>
    private void RecoverOrRemoveUnUsedItems() {
        int count = null == datas ? 0 : datas.Count;
        if (itemList.Count > count) {
            int recoveryCount = itemList.Count - count;
            for (int i = 0; i < recoveryCount; i++) {
                ListViewItem item = itemList.Last.Value;
                unUsedItemList.AddLast(item);
                itemList.RemoveLast();
                item.itemTrans.gameObject.SetActive(false);
            }
        } else if (itemList.Count < count) {
            int addCount = count - itemList.Count;
            for (int i = 0; i < addCount; i++) {
                if (unUsedItemList.Count <= 0) {
                    break;
                }
                ListViewItem item = unUsedItemList.First.Value;
                itemList.AddLast(item);
                unUsedItemList.RemoveFirst();
                item.itemTrans.gameObject.SetActive(true);
            }
        }
    }
    #endregion


    #region Scroll Move Functions
    /// <summary>
    /// Cell before the given front item. Vertically, from column 0 it wraps to the last column of
    /// the row above, otherwise one column left; horizontally, from row 0 it wraps to the bottom
    /// row of the column to the left, otherwise one row up.
    /// </summary>
    private Vector2 InsertFristPos(ListViewItem frist) {
        float x = 0f;
        float y = 0f;
        if (scroll.vertical) {
            if (frist.dataIndex % PerColCount == 0) {
                x = (PerColCount - 1) * (ItemWidth + ItemSpaceX) + GetVerticalItemStartXPos();
                y = frist.itemTrans.anchoredPosition.y + (ItemSpaceY + ItemHeight);
            } else {
                x = frist.itemTrans.anchoredPosition.x - (ItemSpaceX + ItemWidth);
                y = frist.itemTrans.anchoredPosition.y;
            }
        } else if (scroll.horizontal) {
            if (frist.dataIndex % PerRowCount == 0) {
                x = frist.itemTrans.anchoredPosition.x - (ItemSpaceX + ItemWidth);
                y = GetHorizontalItemStartYPos() - (PerRowCount - 1) * (ItemHeight + ItemSpaceY);
            } else {
                x = frist.itemTrans.anchoredPosition.x;
                y = frist.itemTrans.anchoredPosition.y + (ItemSpaceY + ItemHeight);
            }
        }

        return new Vector2(x, y);
    }
    /// <summary>
    /// Cell after the given back item, or the first cell when there is none. Example: PerColCount 3
    /// and a last index of 5 (5 % 3 == 2) wrap to the start x one row lower, while index 4 goes one
    /// column right on the same row.
    /// </summary>
    private Vector2 InsertLastPos(ListViewItem last) {
        float x = 0f;
        float y = 0f;
        if (scroll.vertical) {
            if (null == last) {
                x = GetVerticalItemStartXPos();
                y = 0f;
            } else if (last.dataIndex % PerColCount == PerColCount - 1) {
                x = GetVerticalItemStartXPos();
                y = last.itemTrans.anchoredPosition.y - (ItemSpaceY + ItemHeight);
            } else {
                x = last.itemTrans.anchoredPosition.x + ItemSpaceX + ItemWidth;
                y = last.itemTrans.anchoredPosition.y;
            }
        } else if (scroll.horizontal) {
            if (null == last) {
                x = 0f;
                y = GetHorizontalItemStartYPos();
            } else if (last.dataIndex % PerRowCount == PerRowCount - 1) {
                x = last.itemTrans.anchoredPosition.x + (ItemSpaceX + ItemWidth);
                y = GetHorizontalItemStartYPos();
            } else {
                x = last.itemTrans.anchoredPosition.x;
                y = last.itemTrans.anchoredPosition.y - (ItemSpaceY + ItemHeight);
            }
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// Moves up to count items one at a time from the front to the cell after the back item, with
    /// the next data index. It returns false once the back item already shows the last entry,
    /// possibly after part of a row has moved, which ends the caller's loop.
    /// </summary>
    private bool MoveFristItemToLast(int count) {
        for (int i = 0; i < count; i++) {
            ListViewItem frist = itemList.First.Value;
            ListViewItem last = itemList.Last.Value;
            if (last.dataIndex + 1 >= Data.Count) {
                return false;
            }

            frist.itemTrans.anchoredPosition = InsertLastPos(last);
            frist.dataIndex = last.dataIndex + 1;
            itemList.RemoveFirst();
            itemList.AddLast(frist);
            frist.RefreshData();
        }
        return true;
    }

    /// <summary>
    /// Mirror of MoveFristItemToLast: back items go before the front item with the previous data
    /// index, and it stops once the front shows index 0.
    /// </summary>
    private bool MoveLastItemToFrist(int count) {
        for (int i = 0; i < count; i++) {
            ListViewItem frist = itemList.First.Value;
            ListViewItem last = itemList.Last.Value;
            if (frist.dataIndex <= 0) {
                return false;
            }

            last.itemTrans.anchoredPosition = InsertFristPos(frist);
            last.dataIndex = frist.dataIndex - 1;
            itemList.RemoveLast();
            itemList.AddFirst(last);
            last.RefreshData();
        }

        return true;
    }
    #endregion
}
