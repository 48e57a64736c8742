// Stands in for EasyTouch's ComponentExtensions (the rectTransform extension its binding names).
using UnityEngine;

public static partial class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }
}
