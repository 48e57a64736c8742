/*
 * Builds scrolling lists and layout helpers in code and checks the positions, sizes and callbacks
 * they produce. MakeList sets up a ListViewEx over a ScrollRect with 100-unit items, and MakeLoop
 * sets up a LoopHorizontalScrollRect that draws its cells from a GameObjectPool; both build the
 * object inactive and switch it on once it is configured. Scrolling is driven by calling drag
 * handlers or go-to methods directly, and animations advance through EngineLoop.Tick. The last
 * tests cover the RectTransform extension methods for geometry, parenting, visibility, layout,
 * removal, texts, materials and button callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// This class shares the Engine collection with the input tests, so xUnit does not run the two
/// classes at the same time.
/// </summary>
[Collection("Engine")]
public class ListTests
{
    // A 300x300 list of 100x100 items: three rows (or columns) in view, one reserved each side.
    static ListViewEx MakeList(bool vertical, Action<ListViewEx> setup = null)
    {
        var go = new GameObject("List", typeof(RectTransform));
        // Components added to an inactive object do not wake until it is activated. Every field
        // below, including those set by setup, is therefore in place before the list first runs.
        go.SetActive(false);
        var view = (RectTransform)go.transform;
        view.sizeDelta = new Vector2(300, 300);
        var content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        content.SetParent(view, false);
        // Vertical lists pin content and items at the top centre and horizontal ones at the left
        // middle. Item offsets therefore grow downward as negative y or rightward as positive x.
        Vector2 corner = vertical ? new Vector2(0.5f, 1f) : new Vector2(0f, 0.5f);
        content.anchorMin = content.anchorMax = content.pivot = corner;
        var scroll = go.AddComponent<ScrollRect>();
        scroll.content = content;
        scroll.vertical = vertical;
        scroll.horizontal = !vertical;
        var list = go.AddComponent<ListViewEx>();
        list.ItemWidth = 100;
        list.ItemHeight = 100;
        list.ShowRow = 3;
        list.ShowCol = 3;
        list.ReservedRow = 1;
        list.ReservedCol = 1;
        // The factory reads ItemWidth and ItemHeight each time it makes an item, so a setup that
        // changes them, such as an ItemHeight of 50, sizes the items too.
        list.onCreateItem = () =>
        {
            var item = (RectTransform)new GameObject("Item", typeof(RectTransform)).transform;
            item.sizeDelta = new Vector2(list.ItemWidth, list.ItemHeight);
            item.anchorMin = item.anchorMax = item.pivot = corner;
            return item.gameObject;
        };
        // Naming items "item" plus their data lets the tests tell which data an item is bound to.
        list.onGetItemName = d => "item" + d;
        // setup runs after the defaults, so it can override any of them.
        setup?.Invoke(list);
        go.SetActive(true);
        return list;
    }

    static Vector2 Pos(GameObject item)
    {
        return ((RectTransform)item.transform).anchoredPosition;
    }

    /// <summary>
    /// Compares each axis to three decimal places, allowing for float error in animated positions.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    static PointerEventData Pointer(float x, float y)
    {
        return new PointerEventData(null) { position = new Vector2(x, y) };
    }

    [Fact]
    public void ListViewExBindsPooledItemsAndRecyclesRowsWhileDragged()
    {
        EngineLoop.Reset();
        var animated = new List<RectTransform>();
        int enterCalls = 0;
        var list = MakeList(true, l => l.onEnterAnimation = (lv, tfs) => { enterCalls++; animated.AddRange(tfs); });
        var content = (RectTransform)list.ContentTrans;
        var scroll = list.GetComponent<ScrollRect>();
        int top = 0, bottom = 0;
        list.onReachTop = () => top++;
        list.onReachBottom = () => bottom++;

        // Twenty data rows get only 3 + 1 + 1 = 5 pooled items. The content is 100 wide and 20 ×
        // 100 = 2000 tall, item 4 sits 4 × 100 below the top, and the enter animation receives all
        // five items.
        list.SetData(Enumerable.Range(0, 20).ToList());
        Assert.Equal(5, content.childCount);
        Assert.Equal(5, list.Count);
        Assert.Equal(new Vector2(100, 2000), content.sizeDelta);
        Assert.Equal("item4", list.GetItemByIndex(4).name);
        Assert.Equal(-400f, Pos(list.GetItemByIndex(4)).y);
        Assert.Equal(5, animated.Count);

        // Dragging an item drags the list: three rows up, so rows 0 and 1 move to the end.
        var drag = list.GetItemByIndex(2).GetComponent<EventDragListener>();
        // The drag is sent to the item's EventDragListener, not to the ScrollRect.
        drag.OnBeginDrag(Pointer(0, 0));
        drag.OnDrag(Pointer(0, 300));
        EngineLoop.Tick(0.02f);
        drag.OnEndDrag(Pointer(0, 300));
        // After the content moves 300 up, item 1 is no longer bound and item 6 is bound at 6 ×
        // -100. First is null because the first data item no longer has an item.
        Assert.Equal(300f, content.anchoredPosition.y, 2);
        Assert.Null(list.GetItemByIndex(1));
        Assert.Equal("item6", list.GetItemByIndex(6).name);
        Assert.Equal(-600f, Pos(list.GetItemByIndex(6)).y);
        Assert.Null(list.First);

        // GoToBottom fires onReachBottom once and binds the last item at 19 × -100 = -1900.
        list.GoToBottom();
        Assert.Equal(1, bottom);
        Assert.Equal("item19", list.GetItemByIndex(19).name);
        Assert.Equal(-1900f, Pos(list.GetItemByIndex(19)).y);
        Assert.True(list.IsReachBottomBound());
        // GoToTop fires onReachTop once and brings the window back to items 0..4, so item 5 is
        // unbound again.
        list.GoToTop();
        Assert.Equal(1, top);
        Assert.Equal(0f, Pos(list.GetItemByIndex(0)).y);
        Assert.Null(list.GetItemByIndex(5));

        // A new data set resets in place; the enter animation ran only once.
        list.SetData(Enumerable.Range(100, 4).ToList());
        // The four new entries reuse the pool, and the content shrinks to 4 × 100 = 400 tall.
        Assert.Equal("item103", list.GetItemByIndex(3).name);
        Assert.Equal(1, enterCalls);
        Assert.Equal(new Vector2(100, 400), content.sizeDelta);
    }

    [Fact]
    public void ListViewExShortDataAfterAScrollStartsAtTheViewsTop()
    {
        EngineLoop.Reset();
        var list = MakeList(true);
        var content = (RectTransform)list.ContentTrans;
        // 25 rows make the content 2500 tall, so the bottom offset is 2500 - 300 = 2200, the
        // content height minus the view height.
        list.SetData(Enumerable.Range(0, 25).ToList());
        list.GoToBottom();
        Assert.Equal(2200f, content.anchoredPosition.y, 2);

        // Setting two entries after that scroll brings the content back to 0. The first item's
        // top-left world corner (index 1 of GetWorldCorners) then lines up with the view's top
        // edge.
        list.SetData(Enumerable.Range(0, 2).ToList());
        Assert.Equal(0f, content.anchoredPosition.y, 2);
        var view = new Vector3[4];
        var first = new Vector3[4];
        ((RectTransform)list.transform).GetWorldCorners(view);
        ((RectTransform)list.GetItemByIndex(0).transform).GetWorldCorners(first);
        Assert.Equal(view[1].y, first[1].y, 2);
    }

    [Fact]
    public void ListViewExGoesToSteps()
    {
        EngineLoop.Reset();
        var list = MakeList(true);
        var content = (RectTransform)list.ContentTrans;
        list.SetData(Enumerable.Range(0, 20).ToList());

        // One step moves the content by one 100-unit row.
        list.GotoBottomByStep();
        Assert.Equal(100f, content.anchoredPosition.y, 2);
        // Item 10's top is at -1000, so its centre is 1050 down. Placing that centre in the middle
        // of the 300 view needs an offset of 1050 - 150 = 900.
        list.SetVerticalCenterItem(10);
        Assert.Equal(900f, content.anchoredPosition.y, 2);
        Assert.Equal(-1000f, Pos(list.GetItemByIndex(10)).y);
        // A normalized position of 0.52 leads to 800, a whole number of rows.
        list.AdjustVerticalNormalizedPosition(0.52f);
        Assert.Equal(800f, content.anchoredPosition.y, 2);
        // Stepping back up moves one row, from 800 to 700.
        list.GotoTopByStep();
        Assert.Equal(700f, content.anchoredPosition.y, 2);
        // Centring item 0 would need an offset of 50 - 150 = -100, so the content stays at its top
        // bound of 0.
        list.SetVerticalCenterItem(0);
        Assert.Equal(0f, content.anchoredPosition.y, 2);
        Assert.True(list.IsReachTopBound());
    }

    [Fact]
    public void ListViewExAddsRemovesRefreshesAndLocks()
    {
        EngineLoop.Reset();
        var refreshed = new List<object>();
        var disposed = new List<GameObject>();
        var list = MakeList(true, l =>
        {
            l.onRefreshItem = (go, d) => refreshed.Add(d);
            l.onDisposeItem = go => disposed.Add(go);
        });
        var scroll = list.GetComponent<ScrollRect>();
        var data = new List<string> { "a", "b" };
        // With no data set, First and Last are null.
        Assert.Null(list.First);
        Assert.Null(list.Last);
        list.SetData(data);
        // Only two pooled items are active for two data entries; the rest stay hidden.
        Assert.Equal(2, list.ContentTrans.Cast<Transform>().Count(t => t.gameObject.activeSelf));

        // The appended "c" takes the third row, at 2 × -100.
        list.AddItem("c");
        Assert.Equal("itemc", list.GetItemByData("c").name);
        Assert.Equal(-200f, Pos(list.GetItemByData("c")).y);
        // Removing "a" moves "b" to the first slot and "c" up to -100.
        list.RemoveItem("a");
        Assert.Equal("itemb", list.First.name);
        Assert.Equal("itemc", list.Last.name);
        Assert.Equal(-100f, Pos(list.Last).y);
        Assert.Equal(2, list.ContentTrans.Cast<Transform>().Count(t => t.gameObject.activeSelf));

        refreshed.Clear();
        // RefreshData passes only the given entry to onRefreshItem.
        list.RefreshData("c");
        Assert.Equal(new object[] { "c" }, refreshed);

        // For a vertical list, SetScrollable changes only the vertical flag, and horizontal stays
        // false.
        list.SetScrollable(false);
        Assert.False(scroll.vertical);
        list.SetScrollable(true);
        Assert.True(scroll.vertical);
        Assert.False(scroll.horizontal);

        // Null data clears the content size and hides every item.
        list.SetData(null);
        Assert.Equal(Vector2.zero, ((RectTransform)list.ContentTrans).sizeDelta);
        Assert.Equal(0, list.ContentTrans.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // PreDestroy hands all five pooled items to onDisposeItem, though none of them is active.
        list.PreDestroy();
        Assert.Equal(5, disposed.Count);
    }

    [Fact]
    public void ListViewExKeepsRowsOfHorizontalListsInTheirSlots()
    {
        EngineLoop.Reset();
        var list = MakeList(false, l =>
        {
            l.PerRowCount = 2;
            l.ItemHeight = 50;
            l.ItemSpaceY = 10;
        });
        int right = 0;
        list.onReachRight = () => right++;
        list.SetData(Enumerable.Range(0, 30).ToList());
        Assert.Equal(new Vector2(1500, 110), ((RectTransform)list.ContentTrans).sizeDelta);
        // Around the content's middle-left pivot, the upper slot's centre sits at 55 - 25 = 30 and
        // the lower slot's at -30.
        Assert.Equal(new Vector2(0, 30), Pos(list.GetItemByIndex(0)));
        Assert.Equal(new Vector2(0, -30), Pos(list.GetItemByIndex(1)));

        // GoToRight fires onReachRight once, and items 28 and 29 share the last column at 14 × 100
        // = 1400.
        list.GoToRight();
        Assert.Equal(1, right);
        Assert.Equal(new Vector2(1400, 30), Pos(list.GetItemByIndex(28)));
        Assert.Equal(new Vector2(1400, -30), Pos(list.GetItemByIndex(29)));
        // After scrolling back, item 9 is in column 9 / 2 = 4 at x 400. Being odd, it is in the
        // lower slot, so recycled items keep the row their index gives.
        list.GoToLeft();
        Assert.Equal(new Vector2(0, 30), Pos(list.GetItemByIndex(0)));
        Assert.Equal(new Vector2(0, -30), Pos(list.GetItemByIndex(1)));
        Assert.Equal(new Vector2(400, -30), Pos(list.GetItemByIndex(9)));
    }

    // A 300x100 horizontal loop list of 100 wide cells from a pool.
    static LoopHorizontalScrollRect MakeLoop(int count, Action<int, RectTransform> bind)
    {
        var go = new GameObject("Loop", typeof(RectTransform));
        // Built inactive, as in MakeList, so the pool and the loop list are configured before they
        // wake.
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(300, 100);
        var content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        content.SetParent(go.transform, false);
        // The content stretches to the view's height, grows rightward from its left pivot and
        // starts with zero width, so its width comes from the cells.
        content.anchorMin = new Vector2(0, 0);
        content.anchorMax = new Vector2(0, 1);
        content.pivot = new Vector2(0, 0.5f);
        content.sizeDelta = Vector2.zero;
        var pool = go.AddComponent<GameObjectPool>();
        var loop = go.AddComponent<LoopHorizontalScrollRect>();
        loop.content = content;
        loop.totalCount = count;
        loop.onRefreshItem = bind;
        go.SetActive(true);
        // The cell template is 100 wide, carries a RectLayoutElement so layout reads its rect
        // size, and is left inactive. It is added to the pool after the list is active, and cells
        // are requested only once RefillCells runs.
        var cell = new GameObject("Cell", typeof(RectTransform));
        ((RectTransform)cell.transform).sizeDelta = new Vector2(100, 100);
        cell.AddComponent<RectLayoutElement>();
        cell.SetActive(false);
        pool.AddPrefab(0, 0, cell);
        return loop;
    }

    static void Drag(LoopScrollRect loop, float dx)
    {
        // Sends only a delta, with no begin-drag event, then advances one 0.02 s frame before the
        // caller inspects the content.
        loop.OnDrag(new PointerEventData(null) { delta = new Vector2(dx, 0) });
        EngineLoop.Tick(0.02f);
    }

    [Fact]
    public void LoopHorizontalScrollRectAddsAndReturnsCellsAsItScrolls()
    {
        EngineLoop.Reset();
        var loop = MakeLoop(10, (i, rt) => rt.name = "cell" + i);
        var content = loop.content;
        loop.RefillCells();
        // Three 100-wide cells fill the 300 view. The third spans 200..300, so its centre is at x
        // 250.
        Assert.Equal(new[] { "cell0", "cell1", "cell2" }, content.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new Vector3(250, 0, 0), content.GetChild(2).localPosition);

        // Dragging 250 left adds cells up to cell5 and drops cell0, whose 100 width goes back into
        // the offset: -250 + 100 = -150. Five cells make the content 500 wide, and cell3, now
        // third, again has its centre at 250.
        Drag(loop, -250);
        Assert.Equal(new[] { "cell1", "cell2", "cell3", "cell4", "cell5" }, content.Cast<Transform>().Select(t => t.name));
        Assert.Equal(-150f, content.anchoredPosition.x);
        Assert.Equal(500f, content.sizeDelta.x);
        Assert.Equal(new Vector3(250, 0, 0), content.GetChild(2).localPosition);
        // The dropped cell is returned, inactive, under the pool's transform.
        var pool = loop.cellPool.transform;
        Assert.Contains(pool.Cast<Transform>(), t => t.name == "cell0" && !t.gameObject.activeSelf);

        // Dragging back 250 brings cell0 back and returns the offset to 0.
        Drag(loop, 250);
        Assert.Equal(new[] { "cell0", "cell1", "cell2", "cell3" }, content.Cast<Transform>().Select(t => t.name));
        Assert.Equal(0f, content.anchoredPosition.x);

        // The end of the data stops the cells, and a locked list does not move.
        Drag(loop, -300);
        Drag(loop, -300);
        Assert.Equal(new[] { "cell5", "cell6", "cell7", "cell8" }, content.Cast<Transform>().Select(t => t.name));
        Drag(loop, -300);
        Assert.Equal(new[] { "cell8", "cell9" }, content.Cast<Transform>().Select(t => t.name));
        // With scrolling off, a further drag leaves the offset unchanged.
        loop.SetScrollable(false);
        float x = content.anchoredPosition.x;
        Drag(loop, 100);
        Assert.Equal(x, content.anchoredPosition.x);
    }

    [Fact]
    public void RectLayoutElementIsSizedAsItsRect()
    {
        EngineLoop.Reset();
        var go = new GameObject("Element", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(120, 40);
        var element = go.AddComponent<RectLayoutElement>();
        // The element reports its rect's 120 x 40 as both preferred and minimum size, with no
        // flexible share.
        Assert.Equal(120f, LayoutUtility.GetPreferredWidth((RectTransform)go.transform));
        Assert.Equal(40f, element.minHeight);
        Assert.Equal(40f, element.preferredHeight);
        Assert.Equal(0f, element.flexibleWidth);
        Assert.Equal(0f, element.flexibleHeight);
    }

    [Fact]
    public void GraphicImmediateLayoutRebuilderLaysOutAtOnce()
    {
        EngineLoop.Reset();
        var go = new GameObject("Grid", typeof(RectTransform));
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 200);
        var image = go.AddComponent<Image>();
        var grid = go.AddComponent<GridLayoutGroup>();
        go.AddComponent<GraphicImmediateLayoutRebuilder>();
        var child = (RectTransform)new GameObject("Child", typeof(RectTransform)).transform;
        child.SetParent(go.transform, false);
        // The child is not placed when it is added. Marking the image's layout dirty lays it out
        // at once, centring it in the grid's default 100x100 first cell at (50, -50).
        Assert.Equal(Vector2.zero, child.anchoredPosition);
        image.SetLayoutDirty();
        Assert.Equal(new Vector2(50, -50), child.anchoredPosition);
    }

    [Fact]
    public void EnhanceScrollViewCentresTheClickedItem()
    {
        EngineLoop.Reset();
        // The carousel is built inactive, with five items, a centre index of 2 and its callbacks
        // set before activation.
        var root = new GameObject("Carousel", typeof(RectTransform));
        root.SetActive(false);
        var view = root.AddComponent<EnhanceScrollView>();
        var items = new List<EnhanceScrollViewItem>();
        for (int i = 0; i < 5; i++)
        {
            var go = new GameObject("Item" + i, typeof(RectTransform));
            go.transform.SetParent(root.transform, false);
            go.AddComponent<Image>();
            items.Add(go.AddComponent<EnhanceScrollViewItem>());
        }
        view.listEnhanceItems = items;
        view.startCenterIndex = 2;
        EnhanceScrollViewItem centre = null;
        view.onCenterItemChanged = item => centre = item;
        var states = new List<bool>();
        items[4].OnSetSelectStateEvent = s => states.Add(s);
        root.SetActive(true);
        EngineLoop.Tick(0.02f);

        // After one frame item 2 is centred at scale one, drawn last as sibling 4 of 5, and white.
        // Item 4, two places to the right, sits at x 200 in gray.
        Assert.Same(items[2], centre);
        Near(new Vector3(0, 0, 1), items[2].transform.localPosition);
        Near(new Vector3(1, 1, 1), items[2].transform.localScale);
        Near(new Vector3(200, 0, 1), items[4].transform.localPosition);
        Assert.Equal(4, items[2].transform.GetSiblingIndex());
        Assert.Equal(Color.white, items[2].ItemImage.color);
        Assert.Equal(Color.gray, items[4].ItemImage.color);

        // Clicking item 4 starts a move. A click on item 0 during that move does not change the
        // target, and after the later ticks item 4 is the centre, with item 2 shifted to -200.
        items[4].OnClickEnhanceItem();
        EngineLoop.Tick(0.1f);
        items[0].OnClickEnhanceItem();
        Assert.Same(items[2], centre);
        EngineLoop.Tick(0.1f);
        EngineLoop.Tick(0.02f);
        Assert.Same(items[4], centre);
        Assert.True(items[4].IsCenter);
        Assert.False(items[2].IsCenter);
        Near(new Vector3(0, 0, 1), items[4].transform.localPosition);
        Near(new Vector3(-200, 0, 1), items[2].transform.localPosition);
        Assert.Equal(4, items[4].transform.GetSiblingIndex());
        // Item 4's select-state event records false and then true.
        Assert.Equal(new[] { false, true }, states);
    }

    [Fact]
    public void ListAnimHandlerCoreLocksListsUntilTheLastItemArrives()
    {
        EngineLoop.Reset();
        // EnterFromRight turns vertical scrolling off while the items slide in. Item 4 starts 400
        // to the right and is still locked after 0.2 s; by 0.4 s it is back at x 0 and scrolling
        // is on again.
        var list = MakeList(true, l => l.onEnterAnimation = ListAnimHandlerCore.EnterFromRight);
        var scroll = list.GetComponent<ScrollRect>();
        list.SetData(Enumerable.Range(0, 20).ToList());
        Assert.False(scroll.vertical);
        Assert.Equal(400f, list.GetItemByIndex(4).transform.localPosition.x);
        EngineLoop.Tick(0.2f);
        Assert.False(scroll.vertical);
        EngineLoop.Tick(0.2f);
        Assert.True(scroll.vertical);
        Assert.Equal(0f, list.GetItemByIndex(4).transform.localPosition.x);

        // Horizontal lists do not enter from the bottom.
        var flat = MakeList(false, l => l.onEnterAnimation = ListAnimHandlerCore.EnterFormBottom);
        // The horizontal list stays scrollable, and its items keep y 0.
        flat.SetData(Enumerable.Range(0, 5).ToList());
        Assert.True(flat.GetComponent<ScrollRect>().horizontal);
        Assert.Equal(0f, flat.GetItemByIndex(0).transform.localPosition.y);

        // A loop list pops its cells in by scale, the last one after its 0.01 s stagger.
        var loop = MakeLoop(10, null);
        // Horizontal scrolling is off while the cells scale up. At 0.05 s the third cell's scale
        // is between 0.01 and 0.5, and by 0.45 s it is full size with scrolling restored.
        loop.onEnterAnimation = ListAnimHandlerCore.ShortIntervalScale;
        loop.RefillCells();
        Assert.False(loop.horizontal);
        EngineLoop.Tick(0.05f);
        Assert.InRange(loop.content.GetChild(2).localScale.x, 0.01f, 0.5f);
        EngineLoop.Tick(0.2f);
        EngineLoop.Tick(0.2f);
        Assert.Equal(Vector3.one, loop.content.GetChild(2).localScale);
        Assert.True(loop.horizontal);
    }

    [Fact]
    public void ListAnimHandlerCoreMovesEveryChildOfAParent()
    {
        EngineLoop.Reset();
        var parent = (RectTransform)new GameObject("Parent", typeof(RectTransform)).transform;
        for (int i = 0; i < 3; i++)
        {
            var child = (RectTransform)new GameObject("C" + i, typeof(RectTransform)).transform;
            child.SetParent(parent, false);
            child.sizeDelta = new Vector2(100, 100);
            child.localPosition = new Vector3(0, i * -100, 0);
        }
        bool started = false, finished = false;
        // The start callback fires at once. The third child, at y -200, starts 600 to the left, is
        // still moving at 0.3 s, and has finished back at (0, -200) by 0.6 s.
        ListAnimHandlerCore.DoEnterFromLeft2(false, parent, () => started = true, () => finished = true);
        Assert.True(started);
        Assert.Equal(-600f, parent.GetChild(2).localPosition.x);
        EngineLoop.Tick(0.3f);
        Assert.False(finished);
        EngineLoop.Tick(0.3f);
        Assert.True(finished);
        Assert.Equal(new Vector3(0, -200, 0), parent.GetChild(2).localPosition);

        finished = false;
        // EnterFromBottom2 takes null for the start callback. The third child starts at -850,
        // which is 650 below its -200 place, and is back there by 0.5 s.
        ListAnimHandlerCore.EnterFromBottom2(parent, null, () => finished = true);
        Assert.Equal(-850f, parent.GetChild(2).localPosition.y);
        EngineLoop.Tick(0.5f);
        Assert.True(finished);
        Assert.Equal(-200f, parent.GetChild(2).localPosition.y);
    }

    [Fact]
    public void CyclicScrollLoopsBetweenItsValues()
    {
        EngineLoop.Reset();
        var go = new GameObject("Scroller");
        go.transform.localPosition = new Vector3(7, 50, 0);
        var scroller = go.AddComponent<CyclicScroll>();
        // Covering 100 units in 2 s is 50 per second. From y 50, 0.5 s gives 75, and 0.6 s more
        // gives 105, which wraps past 100 to 5; x stays at 7.
        scroller.SetData(0, 100, 2);
        EngineLoop.Tick(0.5f);
        Assert.Equal(new Vector3(7, 75, 0), go.transform.localPosition);
        EngineLoop.Tick(0.6f);
        Assert.Equal(5f, go.transform.localPosition.y, 3);

        // With IsMovable off, the position holds.
        scroller.IsMovable = false;
        EngineLoop.Tick(0.5f);
        Assert.Equal(5f, go.transform.localPosition.y, 3);
        scroller.IsMovable = true;
        // SetTime(4) slows the movement to 100 / 4 = 25 per second, so 0.2 s adds 5.
        scroller.SetTime(4);
        EngineLoop.Tick(0.2f);
        Assert.Equal(10f, go.transform.localPosition.y, 3);
    }

    static RectTransform Rect(string name, Transform parent, float w, float h)
    {
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        // A null parent leaves the rect at the scene root.
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }

    [Fact]
    public void RectTransformUtilsMeasuresAndMovesRects()
    {
        EngineLoop.Reset();
        var root = Rect("Root", null, 400, 400);
        var a = Rect("A", root, 100, 50);
        // Scaled by 2, A's 100 x 50 rect becomes 200 x 100 around (10, 20), spanning x -90..110
        // and y -30..70.
        a.localScale = new Vector3(2, 2, 1);
        a.localPosition = new Vector3(10, 20, 0);
        Assert.Equal(new UnityEngine.Rect(-90, -30, 200, 100), a.WorldRect());
        var b = Rect("B", root, 20, 20);
        // At x 115, B spans 105..125 and overlaps A's right edge at 110. Moved to 125, it spans
        // 115..135 and does not overlap.
        b.localPosition = new Vector3(115, 0, 0);
        Assert.True(a.Overlaps(b));
        b.localPosition = new Vector3(125, 0, 0);
        Assert.False(a.Overlaps(b));
        // Mirrored, B spans 95..115 only once its negative width is turned round.
        b.localScale = new Vector3(-1, 1, 1);
        b.localPosition = new Vector3(105, 0, 0);
        Assert.False(a.Overlaps(b));
        Assert.True(a.Overlaps(b, true));
        // Moving the root to (500, 300) puts A's centre at (510, 320), and the GameObject overload
        // gives the same point.
        root.position = new Vector3(500, 300, 0);
        Assert.Equal(new Vector3(510, 320, 0), a.GetCenterPosition());
        Assert.Equal(new Vector3(510, 320, 0), a.gameObject.GetCenterPosition());

        // Reparenting with true keeps the world centre. Under the mirrored B, whose world x is
        // 605, A's local position becomes (-(510 - 605), 20) = (95, 20), and SetParent with false
        // then keeps that as A's position under the root.
        a.gameObject.SetParent(b.gameObject, true);
        Assert.Same(b, a.parent);
        Assert.Equal(new Vector3(510, 320, 0), a.GetCenterPosition());
        a.SetParent(root.gameObject, false);
        Assert.Equal(new Vector3(95, 20, 0), a.localPosition);

        // SetActiveEx hides the object by scaling it to zero while it stays active, and true
        // restores scale one. SetActive2 changes the active flag itself.
        a.SetActiveEx(false);
        Assert.Equal(Vector3.zero, a.localScale);
        Assert.True(a.gameObject.activeSelf);
        a.gameObject.SetActiveEx(true);
        Assert.Equal(Vector3.one, a.localScale);
        a.SetActive2(false);
        Assert.False(a.gameObject.activeSelf);
        a.gameObject.SetActive2(true);
        Assert.True(a.gameObject.activeSelf);

        var grid = a.gameObject.AddComponent<GridLayoutGroup>();
        var cell = Rect("Cell", a, 10, 10);
        var hidden = Rect("Hidden", Rect("Off", a, 10, 10), 10, 10);
        hidden.parent.gameObject.SetActive(false);
        hidden.parent.gameObject.AddComponent<GridLayoutGroup>();
        // The rebuild lays out the active grid, putting its cell at (50, -50), but leaves the
        // child of the inactive grid at zero.
        a.ForceRebuildLayoutImmediateChilds();
        Assert.Equal(new Vector2(50, -50), cell.anchoredPosition);
        Assert.Equal(Vector2.zero, hidden.anchoredPosition);

        b.gameObject.tag = "Drop";
        a.gameObject.tag = "Keep";
        // Only the child tagged "Drop" is removed. Without a tag every child goes, but destruction
        // waits for the next frame, so the count is still 1 until the tick.
        root.RemoveAllChild("Drop");
        EngineLoop.Tick(0.02f);
        Assert.Equal(new[] { "A" }, root.Cast<Transform>().Select(t => t.name));
        root.RemoveAllChild();
        Assert.Equal(1, root.childCount);
        EngineLoop.Tick(0.02f);
        Assert.Equal(0, root.childCount);
    }

    [Fact]
    public void RectTransformUtilsSetsTextsImagesAndCallbacks()
    {
        EngineLoop.Reset();
        var button = Rect("Button", null, 100, 40).gameObject.AddComponent<Button>();
        var image = button.gameObject.AddComponent<Image>();
        button.image = image;
        var label = Rect("Text", button.transform, 100, 40).gameObject.AddComponent<Text>();
        var hidden = Rect("Hidden", button.transform, 100, 40).gameObject.AddComponent<Text>();
        hidden.gameObject.SetActive(false);
        // SetButtonText reaches only the active Text and leaves the hidden one empty, while
        // SetButtonChildsText includes inactive children.
        button.SetButtonText("one");
        Assert.Equal("one", label.text);
        Assert.Equal("", hidden.text);
        button.SetButtonChildsText("two");
        Assert.Equal("two", hidden.text);
        // The other text setters all write the same visible label.
        button.SetButtonText2("three");
        Assert.Equal("three", label.text);
        image.SetImageText("four");
        Assert.Equal("four", label.text);
        button.transform.SetTransformChildText("five");
        Assert.Equal("five", label.text);
        label.SetText("six");
        Assert.Equal("six", label.text);

        // Graying sets a material with the "UI/SetImageGray" shader, and a second call on the
        // image keeps that same material. SetImageBlack swaps the shader, and SetImageRaw clears
        // the material.
        button.SetImageGray();
        Material gray = image.material;
        Assert.Equal("UI/SetImageGray", gray.shader.name);
        image.SetImageGray();
        Assert.Same(gray, image.material);
        button.transform.SetImageBlack();
        Assert.Equal("UI/SetImageBlack", image.material.shader.name);
        button.SetImageRaw();
        Assert.Null(image.material);

        image.SetImageSize(new Vector2(30, 20));
        Assert.Equal(new Vector2(30, 20), ((RectTransform)image.transform).sizeDelta);

        int clicks = 0;
        // Both callbacks attach to the one button, the image's through the Button on its object,
        // so one invoke adds 1 + 10 = 11.
        image.BindImageButtonCallback(() => clicks++);
        button.BindButtonCallback(() => clicks += 10);
        button.onClick.Invoke();
        Assert.Equal(11, clicks);
        // These two calls have nothing to act on: the first image has no Button and the button has
        // no Text. The test only requires that they do not throw.
        Rect("Plain", null, 1, 1).gameObject.AddComponent<Image>().BindImageButtonCallback(() => clicks++);
        Rect("Bare", null, 1, 1).gameObject.AddComponent<Button>().SetButtonText2("none");
    }
}
