// Stands in for UnityEngine.EventSystems BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public partial class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }

        public EventSystem currentEventSystem
        {
            get { return m_EventSystem; }
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            useDragThreshold = true;
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        // In Unity these come from the raycaster module of the press and enter raycasts; here the
        // sender sets them (null is a screen-space overlay canvas).
        public Camera pressEventCamera { get; set; }
        public Camera enterEventCamera { get; set; }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int index;
        public int depth;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public bool isValid
        {
            get { return gameObject != null; }
        }

        public void Clear()
        {
            this = default(RaycastResult);
        }
    }
}
