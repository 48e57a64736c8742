using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Adds a click handler on top of the inherited press scaling; every instance raises the same
/// static callback.
/// </summary>
public class UIButton : UIPointerDown, IPointerClickHandler
{
    public static Action OnButtonPointerClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnButtonPointerClick != null) { OnButtonPointerClick(); }
    }
}
