// Stands in for UnityEngine.RectTransformUtility: screen points onto a RectTransform's plane, through
// a camera or, with none, a screen-space overlay canvas (world units are screen pixels).
namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Vector3 origin = cam == null ? new Vector3(screenPoint.x, screenPoint.y, -100f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 direction = cam == null ? Vector3.forward : cam.transform.forward;
            Vector3 normal = rect.rotation * new Vector3(0f, 0f, -1f);
            float denom = Vector3.Dot(direction, normal);
            if (System.Math.Abs(denom) < 1e-6f)
                return false;
            float enter = Vector3.Dot(rect.position - origin, normal) / denom;
            if (enter <= 0f)
                return false;
            worldPoint = origin + direction * enter;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
                return false;
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 localPoint;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out localPoint) && rect.rect.Contains(localPoint);
        }
    }
}
