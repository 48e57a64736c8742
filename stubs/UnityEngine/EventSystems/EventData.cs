// Stands in for UnityEngine.EventSystems BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        // In Unity this comes from the raycaster module of the press raycast; here the sender sets
        // it (null is a screen-space overlay canvas).
        public Camera pressEventCamera { get; set; }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject;
    }
}
