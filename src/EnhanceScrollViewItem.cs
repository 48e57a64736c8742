/*
 * Holds an item's index and offset state, which its owning EnhanceScrollView assigns, and applies
 * the position, scale, draw order and center highlight that the scroll view computes. Init caches
 * the transform that UpdateScrollViewItems writes to, so Awake runs it. Clicks are passed back to
 * ScrollView.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//套皮scrollview的Item类
public class EnhanceScrollViewItem : MonoBehaviour
{
    int curveOffSetIndex;//当前的偏移Index，将会在scrollview中赋值
    int curRealIndex;//当前的 实际Index,转化number用的
    float dCurveCenterOffset;//当前曲线偏移量，将会在scrollview中赋值
    Transform mTrs;     //缓存transform
    bool isInit;        

    public System.Action<bool> OnSetSelectStateEvent;
    
    //偏移量，将会在scrollview中赋值使用
    public int CurveOffSetIndex
    {
        get { return curveOffSetIndex; }
        set { curveOffSetIndex = value; }
    }

    /// <summary>
    /// 实际的序列,显示真实序列用的，和中心无关，转化为number用
    /// </summary>
    public int RealIndex
    {
        get { return curRealIndex; }
        set { curRealIndex = value; }
    }

    /// <summary>
    /// 位于中心的偏移值
    /// </summary>
    public float CenterOffSet
    {
        get { return dCurveCenterOffset; }
        set { dCurveCenterOffset = value; }
    }

    /// <summary>
    /// 所属的scrollview,将会在scrollview中赋值使用,减小耦合
    /// </summary>
    public EnhanceScrollView ScrollView { get; set; }

    /// <summary>
    /// 物品相关image,将会在scrollview中赋值使用,减小耦合
    /// </summary>
    public Image ItemImage { get; set; }

    public bool IsCenter { get; set; }

    //awake中初始化
    void Awake()
    {
        if (isInit == false)
        {
            Init();
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(EnhanceScrollView scrollView = null, Image itemImage = null)
    {
        mTrs = transform;

        if (scrollView != null)
        {
            ScrollView = scrollView;
        }
        if (itemImage != null)
        {
            ItemImage = itemImage;
        }

        isInit = true;
    }

    /// <summary>
    /// 更新scrollview中的位置和缩放，屏蔽其z值，任何时候不能改变z值
    /// </summary>
    public void UpdateScrollViewItems(float xValue, float yValue, float scaleValue)
    {
        // Starting from Vector3.one keeps z at 1 for both position and scale, so only x and y
        // follow the passed values.
        Vector3 fPos = Vector3.one;
        Vector3 fScale = Vector3.one;

        fPos.x = xValue;
        fPos.y = yValue;
        mTrs.localPosition = fPos;

        //由于这里是圆形的缩放，rx=ry,缩放的大小也是对称的,为了保持圆的对称性
        fScale.x = fScale.y = scaleValue;
        mTrs.localScale = fScale;
    }

    //提供给外部使用的点击函数
    public void OnClickEnhanceItem()
    {
        // ScrollView must already be set through Init or the property, or this throws a
        // NullReferenceException.
        ScrollView.SetHorizontalTargetItemIndex(this);
    }

    //设置显示深度，这里双曲线的远点将会被居中
    public virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount)
    {
        // The curve value times the item count is truncated to a sibling index, e.g. 0.5 with 5
        // items gives 2.5, cast to 2. A higher sibling index draws later, on top of lower ones.
        int index = (int)(depthCurveValue * itemCount);

        transform.SetSiblingIndex(index);
    }

    public void SetSelectState(bool isCenter)
    {
        IsCenter = isCenter;

        //是否为中心
        if (ItemImage != null)
        {
            if (isCenter)
            {
                ItemImage.color = Color.white;
            }
            else
            {
                ItemImage.color = Color.gray;
            }
        }

        if (OnSetSelectStateEvent != null)
        {
            OnSetSelectStateEvent(isCenter);
        }
    }

}
