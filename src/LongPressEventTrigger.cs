/*
 * Adds long-press handling to EventPointerListener. A press starts on pointer down, and Update
 * checks the time each frame. Once longTimePressTime seconds pass, onLongPress fires once. After
 * that, the first pointer up or exit fires onLongPressCancel and also stops the click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressEventTrigger : EventPointerListener {

    private bool isPointerDown;
    private bool longPressTriggered;
    public EventPointerListener.PointerEvent onLongPress = new EventPointerListener.PointerEvent();
    public EventPointerListener.PointerEvent onLongPressCancel = new EventPointerListener.PointerEvent();
    private bool longPressCancelled;
    private float timePressStarted;
    /// <summary>
    /// This is the pointer-down event. It is saved because Update gets no event of its own to pass
    /// to onLongPress.
    /// </summary>
    private PointerEventData data;

    private void Update() {
        if (isPointerDown && !longPressTriggered) {
            // The check is strictly greater. With longTimePressTime 0.5 and a press at 10.0, it
            // fires on the first frame after 10.5.
            if (Time.time - timePressStarted > longTimePressTime) {
                // The flag is set before the invoke, so each press fires only once.
                longPressTriggered = true;
                onLongPress.Invoke(data);
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData) {
        timePressStarted = Time.time;
        isPointerDown = true;
        // Each new press clears both flags, so the next press can fire and cancel again.
        longPressTriggered = false;
        longPressCancelled = false;
        data = eventData;
        if (onPointerDown != null) {
            onPointerDown.Invoke(eventData);
        }
    }

    public override void OnPointerUp(PointerEventData eventData) {
        isPointerDown = false;
        // The cancel event only fires after a long press. longPressCancelled keeps up and exit
        // from both firing it.
        if (longPressTriggered && !longPressCancelled) {
            longPressCancelled = true;
            onLongPressCancel.Invoke(eventData);
        }
        if (onPointerUp != null) {
            onPointerUp.Invoke(eventData);
        }
    }

    public override void OnPointerExit(PointerEventData eventData) {
        isPointerDown = false;
        if (longPressTriggered && !longPressCancelled) {
            longPressCancelled = true;
            onLongPressCancel.Invoke(eventData);
        }
        if (onPointerExit != null) {
            onPointerExit.Invoke(eventData);
        }
    }

    public override void OnPointerClick(PointerEventData eventData) {
        // longPressTriggered stays true until the next pointer down, so the click after a long
        // press is dropped.
        if (!longPressTriggered) {
            base.OnPointerClick(eventData);
        }
    }
}
