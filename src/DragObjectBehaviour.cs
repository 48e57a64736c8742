/*
 * Moves this RectTransform by how far the pointer has travelled since the drag began, measured in
 * Area's local space. With no Area set, all events go straight to the base EventDragListener.
 * OnBeginDrag records the starting anchored position and pointer point. Each OnDrag adds the
 * pointer delta to that start and applies the result only if it lies inside Area's rect. The base
 * handler is called after each step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Mars.Core;

public class DragObjectBehaviour : EventDragListener
{
    private bool isDraging = false;
    public bool IsDraging
    {
        get { return isDraging; }
    }
    private Vector2 StartTransPos;
    private Vector2 StartHandPos;

    private RectTransform RectTrans;
    public DragAreaBehaviour Area;

    // Use this for initialization
    void Start()
    {
        RectTrans = transform as RectTransform;
    }

    public void SetDragArea(DragAreaBehaviour area)
    {
        Area = area;
    }


    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (Area == null)
        {
            base.OnBeginDrag(eventData);
            return;
        }

        LogMgr.I.Debug("OnBeginDrag:{0}", gameObject.name);

        isDraging = true;
        StartTransPos = RectTrans.anchoredPosition;
        // The success result is ignored; on failure StartHandPos is zero, so later deltas are
        // measured from Area's origin.
        Area.GetPosition(eventData.position, out StartHandPos);
        base.OnBeginDrag(eventData);

    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (Area == null)
        {
            base.OnDrag(eventData);
            return;
        }

        Vector2 endHandPos;
        Area.GetPosition(eventData.position, out endHandPos);
        Vector2 delta = endHandPos - StartHandPos;

        // E.g. a start of (10,20) with the pointer moving from (0,0) to (30,-5) gives (40,15); a
        // result outside Area's rect leaves the object at its last accepted position.
        Vector2 endTransPos = StartTransPos + delta;
        if (Area.ContainsAtArea(endTransPos))
        {
            RectTrans.anchoredPosition = endTransPos;
        }
        else
        {
            LogMgr.I.Debug("Touch out of area, omit.");
        }
        base.OnDrag(eventData);

    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (Area == null)
        {
            base.OnEndDrag(eventData);
            return;
        }

        LogMgr.I.Debug("OnEndDrag:{0}", gameObject.name);
        isDraging = false;
        base.OnEndDrag(eventData);
    }
}
