/*
 * Forces an immediate layout rebuild of this RectTransform whenever the attached Graphic marks its
 * layout dirty, instead of waiting for the next layout pass.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 立刻刷新布局
/// </summary>
[RequireComponent(typeof(Graphic))]
public class GraphicImmediateLayoutRebuilder : MonoBehaviour
{
    Graphic graphic;
    RectTransform rectTransform;

    void Awake()
    {
        rectTransform = transform as RectTransform;
        graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.RegisterDirtyLayoutCallback(OnGraphicLayoutDirty);
        }
    }
    private void OnGraphicLayoutDirty()
    {
        // Skipped while inactive or disabled.
        if (isActiveAndEnabled)
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}     
