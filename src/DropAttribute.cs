/*
 * Holds one floating text's content, style and motion state. On construction it picks the
 * horizontal velocity from the drop type, then the gravity and, for sideways drops, a vertical
 * launch speed reserved from the shared DropTextMgr arc pool, which the animation later frees
 * through parabolaKey.
 */
using UnityEngine;

// 这是一个伤害显示的属性的类
public class DropAttribute
{
    #region Variables
    public Vector3 vectorSpeed;
    public Vector3 Gravity;
    public float speed = 2f;
    public float grivity = 0f; // 这个变量会被修改原值，用的时候看清楚

    public int dropType; // 伤害类型

    public int parabolaKey = 0; // 跳动曲线key 1~5向左跳动，6~10向右跳动

    public string sourceText;
    public bool isOutline;
    public Color outlineColor;
    public bool isWarning;
    #endregion

    // 构造方法
    public DropAttribute(string text, int dropType, bool isOutline, Color outlineColor, bool warning)
    {
        this.dropType = dropType;
        sourceText = text;
        this.isOutline = isOutline;
        this.outlineColor = outlineColor;
        isWarning = warning;
        // Only left and right drops get a horizontal speed of 2.8 units per second; other types
        // leave vectorSpeed at zero.
        if (this.dropType == DropTextPopUpType.POPUP_RIGHT || this.dropType == DropTextPopUpType.POPUP_LEFT)
        {
            if (this.dropType == DropTextPopUpType.POPUP_LEFT)
            {
                vectorSpeed = new Vector3(-2.8f, 0, 0);
            }
            else
            {
                vectorSpeed = new Vector3(2.8f, 0, 0);
            }
        }
        
        GenerateParabolaKey();//会修改
    }
    
    /// <summary>
    /// 根据掉落类型生成曲线的key、和抛物线初速度vectorSpeed
    /// </summary>
    public void GenerateParabolaKey()
    {
        int parabolaKey = 0;

        switch (dropType)
        {
            case DropTextPopUpType.POPUP_RIGHT:
            case DropTextPopUpType.POPUP_LEFT:
                grivity = DropTextMgr.NUMBERGRIVITY;
                break;
            default:
                vectorSpeed = Vector3.zero;
                grivity = DropTextMgr.STRINGGRIVITY;
                break;
        }

        // A zero velocity means an upward drop, which keeps key 0; since key 0 is not in the pool,
        // freeing it later does nothing.
        if (vectorSpeed != Vector3.zero)
        {
            parabolaKey = DropTextMgr.I.GetFreeParabola(vectorSpeed);
            vectorSpeed.y = DropTextMgr.I.Parabolas[parabolaKey];
            DropTextMgr.I.SetParabolaBusy(parabolaKey);
        }

        this.parabolaKey = parabolaKey;
    }

}
