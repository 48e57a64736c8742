using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A carousel: the items sit on a loop of positions around the centre, each at its CenterOffSet
/// from the current value, nearer items larger and drawn on top. A clicked item moves to the centre
/// over lerpDuration.
/// </summary>
public class EnhanceScrollView : MonoBehaviour
{
    public List<EnhanceScrollViewItem> listEnhanceItems = new List<EnhanceScrollViewItem>();
    public int startCenterIndex = 0;
    public float cellWidth = 100f;
    public float yFixedPositionValue = 0f;
    public float minScale = 0.5f;
    public float lerpDuration = 0.2f;
    public int depthFactor = 5;
    public Action<EnhanceScrollViewItem> onCenterItemChanged;

    private EnhanceScrollViewItem curCenterItem;
    private float curHorizontalValue = 0.5f;
    private float originHorizontalValue;
    private float targetHorizontalValue;
    private float mCurrentDuration;
    private bool canChangeItem = true;

    public EnhanceScrollViewItem CenterItem
    {
        get { return curCenterItem; }
    }

    void Start()
    {
        int count = listEnhanceItems.Count;
        if (count == 0)
        {
            return;
        }
        float dFactor = 1f / count;
        for (int i = 0; i < count; i++)
        {
            EnhanceScrollViewItem item = listEnhanceItems[i];
            item.Init(this, item.GetComponent<Image>());
            item.CurveOffSetIndex = i;
            item.RealIndex = i;
            item.CenterOffSet = dFactor * i;
        }
        startCenterIndex = Mathf.Clamp(startCenterIndex, 0, count - 1);
        curHorizontalValue = 0.5f - listEnhanceItems[startCenterIndex].CenterOffSet;
        UpdateEnhanceScrollView(curHorizontalValue);
        SetCenterItem(listEnhanceItems[startCenterIndex]);
    }

    void Update()
    {
        if (canChangeItem)
        {
            return;
        }
        mCurrentDuration += Time.deltaTime;
        float t = lerpDuration > 0f ? Mathf.Clamp01(mCurrentDuration / lerpDuration) : 1f;
        curHorizontalValue = Mathf.Lerp(originHorizontalValue, targetHorizontalValue, t);
        UpdateEnhanceScrollView(curHorizontalValue);
        if (t >= 1f)
        {
            canChangeItem = true;
            SetCenterItem(curCenterItem);
        }
    }

    /// <summary>
    /// Position 0.5 on the loop is the centre; 0 and 1 are the far ends.
    /// </summary>
    private void UpdateEnhanceScrollView(float fValue)
    {
        int count = listEnhanceItems.Count;
        for (int i = 0; i < count; i++)
        {
            EnhanceScrollViewItem item = listEnhanceItems[i];
            float pos = Mathf.Repeat(fValue + item.CenterOffSet, 1f);
            float nearness = 1f - Mathf.Abs(pos - 0.5f) * 2f;
            float xValue = (pos - 0.5f) * count * cellWidth;
            float scaleValue = Mathf.Lerp(minScale, 1f, nearness);
            item.SetItemDepth(nearness, depthFactor, count);
            item.UpdateScrollViewItems(xValue, yFixedPositionValue, scaleValue);
        }
    }

    private void SetCenterItem(EnhanceScrollViewItem center)
    {
        curCenterItem = center;
        foreach (EnhanceScrollViewItem item in listEnhanceItems)
        {
            item.SetSelectState(item == center);
        }
        if (onCenterItemChanged != null)
        {
            onCenterItemChanged(center);
        }
    }

    /// <summary>
    /// Ignored while an item is still moving, or for the item already at the centre. The loop turns
    /// the shorter way round.
    /// </summary>
    public void SetHorizontalTargetItemIndex(EnhanceScrollViewItem selectItem)
    {
        if (!canChangeItem || selectItem == curCenterItem)
        {
            return;
        }
        float delta = 0.5f - Mathf.Repeat(curHorizontalValue + selectItem.CenterOffSet, 1f);
        originHorizontalValue = curHorizontalValue;
        targetHorizontalValue = curHorizontalValue + delta;
        curCenterItem = selectItem;
        mCurrentDuration = 0f;
        canChangeItem = false;
    }
}
