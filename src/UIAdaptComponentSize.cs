/*
 * Each frame it copies the sizeDelta of the assigned RectTransform onto this object's own
 * RectTransform.
 */
using UnityEngine;

public class UIAdaptComponentSize : MonoBehaviour
{
    public RectTransform Rect;

    void Update()
    {
        if (Rect == null)
        {
            return;
        }

        var rect = transform as RectTransform;
        if (rect == null || rect == Rect)
        {
            return;
        }

        rect.sizeDelta = Rect.sizeDelta;
    }
}
