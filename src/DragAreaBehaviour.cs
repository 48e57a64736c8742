/*
 * Marks a RectTransform region that dragged objects stay inside, and converts screen points into
 * its local coordinates. When no camera is assigned, AttachedCamera falls back to the parent
 * canvas's world camera at Start. Each accessor fills RectTrans on demand, so calls made before
 * Start still work.
 */
using UnityEngine;
using Mars.Core;
using UnityEngine.EventSystems;

public class DragAreaBehaviour : MonoBehaviour
{
    //拖动的相机坐标系，最顶层的Camera。
    public Camera AttachedCamera;

    private RectTransform RectTrans;

    void Start()
    {
        RectTrans =  transform as RectTransform;
        if (AttachedCamera == null)
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                AttachedCamera = canvas.worldCamera;
            }
        }
    }

    public Vector2 GetRectSize()
    {
        if (RectTrans == null)
        {
            RectTrans = transform as RectTransform;
        }
        return RectTrans.rect.size;
    }

    public Rect GetRect()
    {
        if (RectTrans == null)
        {
            RectTrans = transform as RectTransform;
        }
        return RectTrans.rect;
    }

    public bool ContainsAtArea(Vector2 point)
    {
        // The point must be in this rect's local coordinates, which are measured from its pivot.
        return GetRect().Contains(point);
    }

    /// <summary>
    /// Returns false and a zero point when no camera is set or the conversion fails.
    /// </summary>
    public bool GetPosition(Vector2 screenPos, out Vector2 localPos)
    {
        if (AttachedCamera == null)
        {
            localPos = Vector2.zero;
            return false;
        }
        if (RectTrans == null)
        {
            RectTrans = transform as RectTransform;
        }

        // Projects the screen point onto this rectangle's plane through the camera and reports
        // false when it cannot be placed there.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTrans, screenPos, AttachedCamera, out localPos))
        {
            return true;
        }
        else
        {
            localPos = Vector2.zero;
            return false;
        }
    }
}
