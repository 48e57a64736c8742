/*
 * Reports the element's own RectTransform size as its minimum and preferred size, with zero
 * flexible size, so a layout group keeps the size the rect already has instead of stretching it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RectLayoutElement : LayoutElement
{
    private RectTransform rectTransform;
    protected override void Awake()
    {
        rectTransform = this.transform as RectTransform;
    }

    public override float minHeight
    {
        get
        {
            return rectTransform.rect.height;
        }
    }

    public override float preferredHeight
    {
        get
        {
            return rectTransform.rect.height;
        }
    }

    public override float flexibleHeight
    {
        get
        {
            return 0f;
        }
    }

    public override float minWidth
    {
        get
        {
            return rectTransform.rect.width;
        }
    }

    public override float preferredWidth
    {
        get
        {
            return rectTransform.rect.width;
        }
    }

    public override float flexibleWidth
    {
        get
        {
            return 0f;
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        // When the rect is resized, the layout is marked for rebuild so that parents read the new
        // size.
        base.SetDirty();
    }
}
