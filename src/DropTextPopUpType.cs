/*
 * Integer codes for the direction a drop text moves in.
 */
using UnityEngine;

public class DropTextPopUpType
{

    // 数字掉落方向动画
    public const int POPUP_UP = 1;
    public const int POPUP_LEFT = 2;
    public const int POPUP_RIGHT = 3;
}
