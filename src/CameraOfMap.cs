/*
 * Keeps a camera's world position inside a map rectangle using half-screen sizes from Platform.
 * The z value stays at what Start read, and Start must run before SetPosition because it also
 * caches the transform.
 */
using UnityEngine;

/// <summary>
/// 相机是一个移动相机
/// 而只有某一部分生效的移动, 不是整个地图移动
/// </summary>
public class CameraOfMap : MonoBehaviour
{
    private Rect mapRect;
    private Transform trans;
    private Vector3 initPosition;

	void Start ()
	{
	    this.trans = transform;
        this.initPosition = transform.position;
	}

    //设置地图边界
    public void SetMapRect(Rect rect)
    {
        this.mapRect = rect;
    }

    //重新设置位置
    public void SetPosition(Vector2 pos)
    {
        
        float halfScreenWidth = Platform.HalfOfScreenWidth;
        float halfScreenHeight = Platform.HalfOfScreenHeight;
        float posx = pos.x; 
        // A map no wider than the screen is centered; otherwise x is clamped. Example: xMin 0,
        // xMax 30 and half width 5 keep x in [5, 25].
        if (this.mapRect.width <= halfScreenWidth * 2)
        {
            posx = mapRect.center.x;
        }
        else if (posx < this.mapRect.xMin + halfScreenWidth)
        {
            posx = this.mapRect.xMin + halfScreenWidth;
        }
        else if (posx > this.mapRect.xMax - halfScreenWidth)
        {
            posx = this.mapRect.xMax - halfScreenWidth;
        }

        float posy = pos.y;
        // The same rule applies vertically; if no rect has been set, the zero-size rect centers
        // the camera at 0.
        if (this.mapRect.height <= halfScreenHeight * 2)
        {
            posy = mapRect.center.y;
        }
        else if (posy < this.mapRect.yMin + halfScreenHeight)
        {
            posy = this.mapRect.yMin + halfScreenHeight;
        }
        else if (posy > this.mapRect.yMax - halfScreenHeight)
        {
            posy = this.mapRect.yMax - halfScreenHeight;
        }

        this.trans.position = new Vector3(posx, posy, initPosition.z);
    }
}
