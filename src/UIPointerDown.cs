/*
 * On pointer down it calls OnButtonPointer unless the pointer is dragging, then plays a press
 * pulse. The scale jumps to Scaler times the rest scale and eases back over 0.3 seconds in a
 * coroutine. The pulse runs only when a Button on the same object is enabled, interactable and
 * uses the ColorTint or None transition. The rest scale is kept in localScale and restored when a
 * pulse is interrupted or the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using System;

public class UIPointerDown : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// The rest scale is captured only when a pulse starts from idle. A press in the middle of a
    /// pulse therefore does not take an enlarged scale as the new rest value.
    /// </summary>
    protected Vector3 localScale;
    protected Button Button;
    protected Coroutine coroutine;
    public Action OnButtonPointer;

    public float Scaler = 1.1f;
    public bool IsScalerEnabled = true;

    public UIPointerDown()
    {
    }

    /// <summary>
    /// The Button lookup is cached, and retried on each call while it is still null. Other
    /// transition modes are left alone so they don't conflict with the pulse.
    /// </summary>
    protected bool IsScaler()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }
        if (Button == null)
        {
            return false;
        }
        if (!Button.enabled || !Button.interactable)
        {
            return false;
        }
        return Button.transition == Selectable.Transition.ColorTint || Button.transition == Selectable.Transition.None;
    }

    /// <summary>
    /// With Scaler 1.1, the first frame shows 1.1x. Progress then grows by deltaTime/0.3, so at
    /// progress 0.5 the scale is 1.05x, about 18 frames at 60 fps. The last step can pass 1, but
    /// the loop exits and restores the rest scale before the next frame.
    /// </summary>
    protected IEnumerator CoPlayerEffect()
    {
        transform.localScale = localScale * Scaler;
        yield return null;

        var progress = 0.0f;
        while (true)
        {
            progress = progress + Time.deltaTime / 0.3f;
            transform.localScale = localScale * (1 + (Scaler - 1) * (1 - progress));
            if (progress >= 1)
            {
                break;
            }
            yield return null;
        }
        transform.localScale = localScale;
        coroutine = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The callback runs even when scaling is disabled or the button is not interactable.
        if (!eventData.dragging && OnButtonPointer != null)
        {
            OnButtonPointer();
        }

        if (!IsScalerEnabled)
        {
            return;
        }

        if (!IsScaler())
        {
            return;
        }

        // Restoring the rest scale before restarting makes each pulse begin from the true size.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            transform.localScale = localScale;
            coroutine = StartCoroutine(CoPlayerEffect());
        }
        else
        {
            localScale = transform.localScale;
            coroutine = StartCoroutine(CoPlayerEffect());
        }
    }

    /// <summary>
    /// Stopping the pulse here keeps the object from staying enlarged. Clearing the handle makes
    /// the next press capture a fresh rest scale.
    /// </summary>
    void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            transform.localScale = localScale;
            coroutine = null;
        }
    }
}
