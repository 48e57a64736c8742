/*
 * Spawns a UI text prefab for a damage or recovery number, places it over a world position in a
 * canvas, and animates it by coroutine until it destroys itself. The static Create methods pick a
 * prefab and call Init, which converts the position, builds a DropAttribute that reserves an arc,
 * and starts the coroutine matching the drop type. When the animation ends, the arc is returned to
 * DropTextMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 这是一个伤害显示类
public class DropText
{
    // 入口
    public void Init(string text, Vector3 worldPosition, int dropType, bool isOutline, Color outlineColor, bool warning,Transform parent)
    {
        // A null parent falls back to the canvas root, so positions are computed in the canvas's
        // local space.
        if (null == parent) parent = Canvas.transform;
        // 父级，得到的坐标在这个坐标系下显示
        transform.SetParent(parent, false);

        // 转换坐标
        var screenPosition = Camera.WorldToScreenPoint(worldPosition);
        Vector2 outPosition;
        // Maps the screen point into the parent's local coordinates with the canvas camera, so
        // localPosition places the text over the world point.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent as RectTransform, screenPosition, Camera, out outPosition);
        transform.localPosition = outPosition;

        dropAttribute = new DropAttribute(text, dropType, isOutline, outlineColor, warning);
        WidgetText.text = dropAttribute.sourceText;
        if (isOutline)
        {
            var outline = this.gameObject.GetComponent<OutlineEight>();
            outline.effectColor = outlineColor;
        }
         
        StartDropCoroutine(dropAttribute);
    }

    #region Variables
    private DropAttribute dropAttribute;
    private Text WidgetText;
    private Canvas Canvas;
    private Camera Camera;
    private GameObject gameObject;
    private Transform transform;
    #endregion


    // 构造方法
    public DropText(GameObject depositor, Canvas canvas)
    {
        gameObject = depositor;
        transform = depositor.transform;
        // Without a canvas the game's UI canvas is used.
        Canvas = canvas != null ? canvas : GameRootBehaviour.I.UICanvas;
        Camera = Canvas.worldCamera;
        WidgetText = gameObject.GetComponent<Text>();
    }

    #region 数字掉落
    public void StartDropCoroutine(DropAttribute dropAttribute)
    {
        if (dropAttribute.dropType == DropTextPopUpType.POPUP_RIGHT || dropAttribute.dropType == DropTextPopUpType.POPUP_LEFT)
        {
            // Coroutines run on the Text component, so they stop when the GameObject is destroyed.
            WidgetText.StartCoroutine(PopUpDropTextDamage(dropAttribute));
        }
        else
        {
            WidgetText.StartCoroutine(PopUpDropTextCommon(dropAttribute));
        }
    }
    /// <summary>
    /// Elapsed unscaled time since the animation began; gravity grows linearly with it, so the
    /// vertical pull strengthens each frame.
    /// </summary>
    private float dTime = 0;
    IEnumerator PopUpDropTextCommon(DropAttribute dropAttribute)
    {
        // Progress f advances by speed times frame time, so with the default speed of 2 the text
        // lives about 0.5 seconds, and unscaled time keeps it moving when the time scale is zero.
        for (float f = 0; f < 1; f += dropAttribute.speed * Time.unscaledDeltaTime)
        {                         
            // With the positive STRINGGRIVITY of 2 the pull is upward: after 0.25 seconds
            // Gravity.y is 2 × 1.2 × 0.25 = 0.6, so the text drifts up ever faster.
            dropAttribute.Gravity.y = dropAttribute.grivity * 1.2f * (dTime += Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.vectorSpeed* Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.Gravity* Time.unscaledDeltaTime);
            yield return null;
        }
        DropTextMgr.I.SetParabolaFree(dropAttribute.parabolaKey);
        Object.Destroy(this.gameObject);
    }

    IEnumerator PopUpDropTextDamage(DropAttribute dropAttribute)
    {       
        // The first phase grows the text until f reaches 0.3, or 0.5 for warnings; at speed 2 that
        // takes about 0.15 or 0.25 seconds.
        float maxScale = dropAttribute.isWarning ? 0.5f : 0.3f;
        float f = 0;
        while (f < maxScale)
        {
            f += dropAttribute.speed * Time.unscaledDeltaTime;
            // With NUMBERGRIVITY of -18 and a launch speed such as 5.5, vertical velocity is 5.5 -
            // 18t, so the number rises until about 0.31 seconds and then falls, tracing an arc.
            dropAttribute.Gravity.y = dropAttribute.grivity * (dTime += Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.vectorSpeed * Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.Gravity*Time.unscaledDeltaTime);
            // Scale is 3.3 times progress, so a normal hit ends near 0.99 and a warning near 1.65
            // before the reset below; the two-argument Vector3 sets the z scale to 0.
            transform.localScale = new Vector3(3.3f * f, 3.3f * f);

            yield return null;
        }
        // 缩放结束后恢复原始大小
        transform.localScale = new Vector3(1f, 1f);

        // The second phase keeps flying at normal size until progress reaches 1, for about 0.5
        // seconds in total.
        while (f < 1)
        {
            f += dropAttribute.speed * Time.unscaledDeltaTime;
            dropAttribute.Gravity.y = dropAttribute.grivity * (dTime += Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.vectorSpeed * Time.unscaledDeltaTime);
            transform.Translate(dropAttribute.Gravity * Time.unscaledDeltaTime);
            yield return null;
        }
        DropTextMgr.I.SetParabolaFree(dropAttribute.parabolaKey);
        Object.Destroy(gameObject);
    }
    #endregion

    

    #region Create DropText
    public static DropText CreateWithOutline(string amount, Vector3 worldPosition, int dropType, Color outlineColor, bool warning,Transform parent, Canvas canvas)
    {
        GameObject gameObject = GameObject.Instantiate(ResourceEx.LoadMainAssetPermanent("Prefabs/UI/DropLifeOutlineRichText") as GameObject);
        gameObject.name = "DropText";
        DropText dropText = new DropText(gameObject, canvas);
        dropText.Init(amount, worldPosition, dropType, true, outlineColor, warning, parent);
        return dropText;
    }

    public static DropText CreateWithoutOutline(string amount, Vector3 worldPosition, int dropType, bool warning, Transform parent, Canvas canvas = null)
    {
        GameObject gameObject = GameObject.Instantiate(ResourceEx.LoadMainAssetPermanent("Prefabs/UI/DropLifeRichText") as GameObject);
        gameObject.name = "DropText";
        DropText dropText = new DropText(gameObject, canvas);
        dropText.Init(amount, worldPosition, dropType, false, Color.red, warning, parent);
        return dropText;
    }

    public static DropText Create(string amount, Vector3 worldPosition, int dropType, bool isOutline, Color outlineColor, bool warning, Transform parent , Canvas canvas = null)
    {
        if (isOutline)
            return CreateWithOutline(amount, worldPosition, dropType, outlineColor, warning, parent, canvas);
        else
            return CreateWithoutOutline(amount, worldPosition, dropType, warning, parent, canvas);
    }

    public static DropText CreateArtNumer(long amount, Vector3 worldPosition, int dropType, Color outlineColor, bool warning, Transform parent, Canvas canvas = null)
    {
        // Negative amounts show as damage in the given direction; zero and positive amounts show
        // as recovery, one world unit higher, moving up, with a plus sign, so 50 becomes "+50" and
        // -120 stays "-120".
        if (amount < 0)
        {
            return CreateArtDamageNumber(amount, worldPosition, dropType, outlineColor, warning, parent, canvas);
        }
        else
        {
            return CreateArtRecoverNumber(amount, worldPosition + Vector3.up, DropTextPopUpType.POPUP_UP, outlineColor, warning, parent, canvas);
        }
    }


    private static DropText CreateArtDamageNumber(long amount, Vector3 worldPosition, int dropType, Color outlineColor, bool warning, Transform parent, Canvas canvas)
    {
        GameObject gameObject = GameObject.Instantiate(ResourceEx.LoadMainAssetPermanent("Prefabs/UI/DropArtDamageNumber") as GameObject);
        gameObject.name = "DropText";
        DropText dropText = new DropText(gameObject, canvas);
        dropText.Init(amount + string.Empty, worldPosition, dropType, false, outlineColor, warning, parent);
        return dropText;
    }

    //创建回复数字
    private static DropText CreateArtRecoverNumber(long amount, Vector3 worldPosition, int dropType, Color outlineColor, bool warning, Transform parent, Canvas canvas = null)
    {
        GameObject gameObject = GameObject.Instantiate(ResourceEx.LoadMainAssetPermanent("Prefabs/UI/DropArtRecoverNumber") as GameObject);
        gameObject.name = "DropText";
        DropText dropText = new DropText(gameObject, canvas);
        dropText.Init("+" + amount, worldPosition, dropType, false, outlineColor, warning, parent);
        return dropText;
    }
    #endregion


}
