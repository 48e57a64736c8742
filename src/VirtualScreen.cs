/*
 * Limits the usable screen area to MaxWidth by MaxHeight, where a zero limit means no limit on
 * that axis. On Awake it becomes the persistent static instance and sizes the L and R side bars
 * and the U top bar to cover the area beyond the limits. It also caches the clamped size that
 * width and height return. ShowInVirtualScreen sets a RectTransform's anchors so it fills only the
 * limited area.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualScreen : MonoBehaviour
{
    
    [SerializeField]
    int MaxWidth;
    [SerializeField]
    int MaxHeight;

    [SerializeField]
    Image L;
    [SerializeField]
    public Image R;
    [SerializeField]
    public Image U;

    public static VirtualScreen I = new VirtualScreen();

    Vector2 ScreenSize;

    public float height { get { return ScreenSize.y; } }
    public float width { get { return ScreenSize.x; } }

    static public void StartVirtualScreen()
    {
        if (I != null)
            return;
        
        GameObject obj = Resources.Load("VirtualScreen", typeof(GameObject)) as GameObject;

        if(obj != null)
            GameObject.Instantiate(obj);
    }

    public void Awake()
    {
        I = this;
        GameObject.DontDestroyOnLoad(gameObject);

        Refresh();

        // Cached once here, so width and height do not follow later size changes.
        ScreenSize =  GetVirtualScreenSize();
    }

    public void Refresh()
    {
        RectTransform trans = transform as RectTransform;
        Vector2 sizeDelta = trans.sizeDelta ;
        float originWidth = sizeDelta.x;
        float originHeight = sizeDelta.y;

        // Example: originWidth 2400 and MaxWidth 1600 give gap 200. L then sits at -1000 and R at
        // 1000, each 400 wide, covering -1200 to -800 and 800 to 1200 around the centred play
        // area.
        if (MaxWidth != 0 && originWidth > MaxWidth)
        {
            L.gameObject.SetActive2(true);
            R.gameObject.SetActive2(true);

            // This is integer division, so an odd MaxWidth loses half a unit on each side.
            int width0 = -MaxWidth / 2;
            int width1 = MaxWidth / 2;
            float gap = (originWidth - MaxWidth) / 4;

            (L.transform as RectTransform).anchoredPosition = new Vector2(width0 - gap, 0);
            (L.transform as RectTransform).sizeDelta = new Vector2(gap * 2, originHeight);
            
            (R.transform as RectTransform).anchoredPosition = new Vector2(width1 + gap, 0);
            (R.transform as RectTransform).sizeDelta = new Vector2(gap * 2, originHeight);
        }
        else
        {
            L.gameObject.SetActive2(false);
            R.gameObject.SetActive2(false);
        }

        if(MaxHeight != 0 && originHeight > MaxHeight)
        {
            // Example: originHeight 2000 and MaxHeight 1600 give y = -1000 + 1600 + 200 = 800 and
            // height 400. U spans 600 to 1000, the top strip, as wide as the play area.
            U.gameObject.SetActive2(true);

            (U.transform as RectTransform).anchoredPosition = new Vector2(0, -originHeight / 2 + MaxHeight + (originHeight - MaxHeight) / 2);
            (U.transform as RectTransform).sizeDelta = new Vector2(NormalizeRectSize(sizeDelta).x, originHeight - MaxHeight);
        }
        else
        {
            U.gameObject.SetActive2(false);
        }

    }

    #region -------Virtual Screen-------
    // 获取虚拟屏幕尺寸
    Vector2 GetVirtualScreenSize()
    {
        // Returns the rect size clamped per axis. For example, 2400 by 1000 with MaxWidth 1600 and
        // no height limit gives 1600 by 1000.
        return NormalizeRectSize((transform as RectTransform).sizeDelta);
    }

    /// <summary>
    /// 及时矫正RectTransform的尺寸
    /// </summary>
    Vector2 NormalizeRectSize(Vector2 size)
    {
        //计算宽度
        if (MaxWidth != 0 && size.x > MaxWidth)
        {
            size.x = MaxWidth;
        }

        //计算高度
        if (MaxHeight != 0 && size.y > MaxHeight)
        {
            size.y = MaxHeight;
        }

        return size;
    }

    // 使游戏显示在虚拟屏幕中
    public void ShowInVirtualScreen(Transform _sa)
    {
        RectTransform sa = _sa as RectTransform;

        Vector2 Size = sa.rect.size;

        // Returning here keeps the divisions below from dividing by a zero size.
        if (Size.x == 0 || Size.y == 0)
            return;
        
        float minX = 0;
        float maxX = Size.x;

        float minY = 0;
        float maxY = Size.y;

        if (MaxWidth != 0 && Size.x > MaxWidth)
        {
            // Centres a MaxWidth band. Size.x 2400 and MaxWidth 1600 give minX 400 and maxX 2000,
            // which become anchors of about 0.167 to 0.833.
            minX = Size.x / 2 - MaxWidth / 2;
            maxX = Size.x / 2 + MaxWidth / 2;
        }

        if (MaxHeight != 0 && Size.y > MaxHeight)
        {
            // Vertically the band starts at the bottom, leaving the top strip that U covers in
            // Refresh.
            minY = 0;
            maxY = MaxHeight;
        }

        Vector2 Minv2 = new Vector2(minX, minY);
        Vector2 Maxv2 = new Vector2(maxX, maxY);

        Minv2.x /= Size.x;
        Minv2.y /= Size.y;

        Maxv2.x /= Size.x;
        Maxv2.y /= Size.y;

        sa.anchorMin = Minv2;
        sa.anchorMax = Maxv2;
    }
    #endregion
    
}
