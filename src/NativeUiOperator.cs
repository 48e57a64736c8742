using UnityEngine;

public static class NativeUiOperator
{
    /// <summary>
    /// Anchors the rect to the device's safe area, which off a device is the whole screen.
    /// </summary>
    public static void ShowInSafeArea(RectTransform rect, int mode)
    {
        Rect safeArea = Screen.safeArea;
        Vector2 min = safeArea.position;
        Vector2 max = safeArea.position + safeArea.size;
        min.x /= Screen.width;
        min.y /= Screen.height;
        max.x /= Screen.width;
        max.y /= Screen.height;
        rect.anchorMin = min;
        rect.anchorMax = max;
    }
}
