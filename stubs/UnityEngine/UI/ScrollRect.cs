// Stands in for UnityEngine.UI.ScrollRect: a normalized position per axis that places the content in
// the view, dragging that moves the content with the pointer, and onValueChanged when the content moved.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public partial class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private bool held;
        private Vector2 heldAt, heldContentAt;
        private Vector2? lastSeen;

        public RectTransform content { get { return m_Content; } set { m_Content = value; Settle(); } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

        // 0 puts the content's left (bottom) edge on the view's, 1 its right (top) edge; an axis
        // where the content does not outgrow the view reads 0.
        public Vector2 normalizedPosition
        {
            get
            {
                if (m_Content == null)
                    return Vector2.zero;
                Rect view = ((RectTransform)transform).rect, inView = ContentInView();
                Vector2 hidden = inView.size - view.size;
                // On an axis where the content fits, this stub always reads 0, while Unity's
                // ScrollRect reads 1 if the view's min edge lies past the content's.
                return new Vector2(hidden.x > 0f ? (view.xMin - inView.xMin) / hidden.x : 0f,
                                   hidden.y > 0f ? (view.yMin - inView.yMin) / hidden.y : 0f);
            }
            set { ScrollTo(value, true, true); }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalizedPosition.x; }
            set { ScrollTo(new Vector2(value, 0f), true, false); }
        }

        public float verticalNormalizedPosition
        {
            get { return normalizedPosition.y; }
            set { ScrollTo(new Vector2(0f, value), false, true); }
        }

        private Rect ContentInView()
        {
            var view = (RectTransform)transform;
            Rect own = m_Content.rect;
            Vector2 min = view.InverseTransformPoint(m_Content.TransformPoint(own.min));
            Vector2 max = view.InverseTransformPoint(m_Content.TransformPoint(own.max));
            return new Rect(min, max - min);
        }

        private void ScrollTo(Vector2 value, bool x, bool y)
        {
            if (m_Content == null)
                return;
            Rect view = ((RectTransform)transform).rect, inView = ContentInView();
            Vector2 hidden = inView.size - view.size;
            Vector2 pos = m_Content.anchoredPosition;
            // A content no larger than the view hides nothing: its bounds, widened to the view around
            // the content's pivot, start at the view's start.
            Vector2 pivot = m_Content.pivot;
            if (x)
                pos.x += view.xMin - (hidden.x > 0f ? value.x : pivot.x) * hidden.x - inView.xMin;
            if (y)
                pos.y += view.yMin - (hidden.y > 0f ? value.y : pivot.y) * hidden.y - inView.yMin;
            m_Content.anchoredPosition = pos;
        }

        private bool PointerInView(PointerEventData eventData, out Vector2 local)
        {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out local);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Any pointer button starts a drag here, while Unity's ScrollRect answers only the
            // left button.
            held = m_Content != null && IsActive() && PointerInView(eventData, out heldAt);
            if (held)
                heldContentAt = m_Content.anchoredPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 at;
            if (!held || !PointerInView(eventData, out at))
                return;
            // The content follows the pointer without bounds, elasticity or inertia, while Unity's
            // ScrollRect limits it to its movement type and keeps it gliding after release.
            Vector2 pos = heldContentAt + (at - heldAt);
            if (!m_Horizontal)
                pos.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                pos.y = m_Content.anchoredPosition.y;
            m_Content.anchoredPosition = pos;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            held = false;
        }

        // Where the content is when enabled or given is its start, not a move.
        private void Settle()
        {
            lastSeen = m_Content != null ? m_Content.anchoredPosition : (Vector2?)null;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Settle();
        }

        private void LateUpdate()
        {
            if (m_Content == null)
                return;
            Vector2 pos = m_Content.anchoredPosition;
            if (lastSeen.HasValue && lastSeen.Value != pos)
                m_OnValueChanged.Invoke(normalizedPosition);
            lastSeen = pos;
        }
    }
}
