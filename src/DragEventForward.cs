/*
 * Passes drag-related pointer events from this object up to its parent's hierarchy, so a parent
 * that handles drags still receives them from this child. ExecuteHierarchy starts at the parent
 * and calls the first object up the chain that handles each event. The methods are virtual so
 * subclasses can add to the forwarding.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragEventForward : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    protected GameObject m_Parent;
    protected GameObject Parent
    {
        get
        {
            // The parent is cached on first use, so it is not updated if the object is later
            // reparented.
            if (m_Parent == null && transform.parent != null)
            {
                m_Parent = transform.parent.gameObject;
            }
            return m_Parent;

        }
    }

    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(Parent, eventData, ExecuteEvents.initializePotentialDrag);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(Parent, eventData, ExecuteEvents.beginDragHandler);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(Parent, eventData, ExecuteEvents.dragHandler);
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(Parent, eventData, ExecuteEvents.endDragHandler);
    }
}
