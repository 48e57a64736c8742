/*
 * Forwards the event system's begin-drag, drag, end-drag and drop callbacks for this object to
 * public UnityEvents, so handlers can be added from code or the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventDragListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
	public class PointerEvent :UnityEvent<PointerEventData>{};

	public PointerEvent onBeginDrag = new PointerEvent();
	public PointerEvent onDrag = new PointerEvent();
	public PointerEvent onEndDrag = new PointerEvent();

	public PointerEvent onDrop = new PointerEvent();

	/// <summary>
	/// Each handler is virtual; an override that skips the base call stops the matching event.
	/// </summary>
	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if(onBeginDrag!=null)
			onBeginDrag.Invoke(eventData);
	}

	public virtual void OnDrag(PointerEventData eventData)
	{
		if(onDrag!=null)
			onDrag.Invoke(eventData);
	}

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		if(onEndDrag!=null)
			onEndDrag.Invoke(eventData);
	}

	public virtual void OnDrop(PointerEventData eventData)
	{
		onDrop.Invoke(eventData);
	}
}
