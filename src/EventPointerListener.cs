/*
 * Forwards pointer down, up, click, enter and exit callbacks to public UnityEvents, and can drop
 * clicks that came from a drag or a long press. Pointer down stamps the time, pointer up measures
 * the hold, and the click reads that result, which relies on the event system sending up before
 * click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class EventPointerListener : MonoBehaviour,IPointerDownHandler,IPointerClickHandler,IPointerUpHandler,IPointerEnterHandler ,IPointerExitHandler
{
	public class PointerEvent :UnityEvent<PointerEventData>{};

	public PointerEvent onPointerDown = new PointerEvent();
	public PointerEvent onPointerClick = new PointerEvent();
	public PointerEvent onPointerUp = new PointerEvent();
	public PointerEvent onPointerEnter = new PointerEvent();
	public PointerEvent onPointerExit = new PointerEvent();

	public bool ignoreDragginClick = false;
	public bool ignoreLongTimePress = false;

	public float longTimePressTime = 0.25f;
	protected bool isLongTimePress = false;
	protected float longTimePressStartTime;

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if(onPointerDown!=null)
			onPointerDown.Invoke(eventData);

		isLongTimePress = false;
		longTimePressStartTime = Time.time;
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if(onPointerClick!=null && !(ignoreDragginClick && eventData.dragging)  && !(ignoreLongTimePress && isLongTimePress)  )
			onPointerClick.Invoke(eventData);
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		if(onPointerUp!=null)
			onPointerUp.Invoke(eventData);

		// Example: with longTimePressTime 0.25, down at 3.0 s and up at 3.4 s gives 0.4 > 0.25, so
		// this counts as a long press, and with ignoreLongTimePress set the click that follows is
		// dropped.
		isLongTimePress = (Time.time - longTimePressStartTime) > longTimePressTime;
	}

	public virtual void OnPointerEnter(PointerEventData eventData)
	{
		if(onPointerEnter!=null)
			onPointerEnter.Invoke(eventData);
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		if(onPointerExit!=null)
			onPointerExit.Invoke(eventData);
	}
}
