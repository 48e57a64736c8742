// Stands in for UnityEngine.UI.ScrollRect, following Unity's own logic: normalized positions map to
// content.anchoredPosition from the content and view bounds, dragging moves the content (elastic at
// the edges), LateUpdate runs inertia and the spring back, and onValueChanged is raised in
// LateUpdate whenever the content or view moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public partial class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        private Vector2 m_ContentStartPosition = Vector2.zero;
        private Bounds m_ContentBounds;
        private Bounds m_ViewBounds;
        private Vector2 m_Velocity;
        private bool m_Dragging;
        private bool m_HasRebuiltLayout;
        private Vector2 m_PrevPosition = Vector2.zero;
        private Bounds m_PrevContentBounds;
        private Bounds m_PrevViewBounds;
        private readonly Vector3[] m_Corners = new Vector3[4];

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public override bool IsActive()
        {
            return base.IsActive() && m_Content != null;
        }

        protected override void OnDisable()
        {
            m_HasRebuiltLayout = false;
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        // Unity's first layout pass records the start state, so the first LateUpdate raises no
        // onValueChanged for where the content already was.
        private void EnsureLayoutHasRebuilt()
        {
            if (m_HasRebuiltLayout || m_Content == null)
                return;
            UpdateBounds();
            UpdatePrevData();
            m_HasRebuiltLayout = true;
        }

        private void UpdatePrevData()
        {
            m_PrevPosition = m_Content.anchoredPosition;
            m_PrevViewBounds = m_ViewBounds;
            m_PrevContentBounds = m_ContentBounds;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            UpdateBounds();
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;
            UpdateBounds();
            Vector2 position = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0)
                    position.x = position.x - RubberDelta(offset.x, m_ViewBounds.size.x);
                if (offset.y != 0)
                    position.y = position.y - RubberDelta(offset.y, m_ViewBounds.size.y);
            }
            SetContentAnchoredPosition(position);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
                position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null)
                return;
            EnsureLayoutHasRebuilt();
            UpdateBounds();
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (deltaTime > 0 && !m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float velocity = Get(m_Velocity, axis);
                    float anchored = Get(m_Content.anchoredPosition, axis);
                    float axisOffset = Get(offset, axis);
                    if (m_MovementType == MovementType.Elastic && axisOffset != 0)
                    {
                        position = With(position, axis, SmoothDamp(anchored, anchored + axisOffset, ref velocity, m_Elasticity, float.PositiveInfinity, deltaTime));
                        if (Math.Abs(velocity) < 1)
                            velocity = 0;
                    }
                    else if (m_Inertia)
                    {
                        velocity *= (float)Math.Pow(m_DecelerationRate, deltaTime);
                        if (Math.Abs(velocity) < 1)
                            velocity = 0;
                        position = With(position, axis, Get(position, axis) + velocity * deltaTime);
                    }
                    else
                    {
                        velocity = 0;
                    }
                    m_Velocity = With(m_Velocity, axis, velocity);
                }
                if (m_MovementType == MovementType.Clamped)
                {
                    offset = CalculateOffset(position - m_Content.anchoredPosition);
                    position += offset;
                }
                SetContentAnchoredPosition(position);
            }
            if (deltaTime > 0 && m_Dragging && m_Inertia)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10);
            }
            if (!SameBounds(m_ViewBounds, m_PrevViewBounds) || !SameBounds(m_ContentBounds, m_PrevContentBounds) || m_Content.anchoredPosition != m_PrevPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = Get(m_ContentBounds.size, axis);
            float viewSize = Get(m_ViewBounds.size, axis);
            if (contentSize <= viewSize || Math.Abs(contentSize - viewSize) < 1e-5f)
                return (Get(m_ViewBounds.min, axis) > Get(m_ContentBounds.min, axis)) ? 1 : 0;
            return (Get(m_ViewBounds.min, axis) - Get(m_ContentBounds.min, axis)) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
                return;
            EnsureLayoutHasRebuilt();
            UpdateBounds();
            float hiddenLength = Get(m_ContentBounds.size, axis) - Get(m_ViewBounds.size, axis);
            float contentBoundsMinPosition = Get(m_ViewBounds.min, axis) - value * hiddenLength;
            Vector2 anchoredPosition = m_Content.anchoredPosition;
            float newAnchoredPosition = Get(anchoredPosition, axis) + contentBoundsMinPosition - Get(m_ContentBounds.min, axis);
            if (Math.Abs(Get(anchoredPosition, axis) - newAnchoredPosition) > 0.01f)
            {
                m_Content.anchoredPosition = With(anchoredPosition, axis, newAnchoredPosition);
                m_Velocity = With(m_Velocity, axis, 0);
                UpdateBounds();
            }
        }

        private static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        private static Vector2 With(Vector2 v, int axis, float value)
        {
            if (axis == 0)
                v.x = value;
            else
                v.y = value;
            return v;
        }

        private static bool SameBounds(Bounds a, Bounds b)
        {
            return a.center == b.center && a.extents == b.extents;
        }

        // Mathf.SmoothDamp, as Unity computes it.
        private static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTo = target;
            float maxChange = maxSpeed * smoothTime;
            change = Math.Clamp(change, -maxChange, maxChange);
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (originalTo - current > 0.0f == output > originalTo)
            {
                output = originalTo;
                currentVelocity = (output - originalTo) / deltaTime;
            }
            return output;
        }

        private static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / ((Math.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Math.Sign(overStretching);
        }

        // The view in its own space, and the content's corners brought into that space; content
        // smaller than the view counts as the view's size, placed by the content's pivot.
        protected void UpdateBounds()
        {
            m_ViewBounds = new Bounds(viewRect.rect.center, viewRect.rect.size);
            if (m_Content == null)
            {
                m_ContentBounds = new Bounds();
                return;
            }
            m_Content.GetWorldCorners(m_Corners);
            var vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int j = 0; j < 4; j++)
            {
                Vector3 v = viewRect.InverseTransformPoint(m_Corners[j]);
                vMin = new Vector3(Math.Min(v.x, vMin.x), Math.Min(v.y, vMin.y), Math.Min(v.z, vMin.z));
                vMax = new Vector3(Math.Max(v.x, vMax.x), Math.Max(v.y, vMax.y), Math.Max(v.z, vMax.z));
            }
            Vector3 contentSize = vMax - vMin;
            Vector3 contentPos = (vMin + vMax) * 0.5f;
            Vector2 contentPivot = m_Content.pivot;
            Vector3 excess = m_ViewBounds.size - contentSize;
            if (excess.x > 0)
            {
                contentPos.x -= excess.x * (contentPivot.x - 0.5f);
                contentSize.x = m_ViewBounds.size.x;
            }
            if (excess.y > 0)
            {
                contentPos.y -= excess.y * (contentPivot.y - 0.5f);
                contentSize.y = m_ViewBounds.size.y;
            }
            m_ContentBounds = new Bounds(contentPos, contentSize);
        }

        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted)
                return offset;
            Vector2 min = m_ContentBounds.min;
            Vector2 max = m_ContentBounds.max;
            if (m_Horizontal)
            {
                min.x += delta.x;
                max.x += delta.x;
                float maxOffset = m_ViewBounds.max.x - max.x;
                float minOffset = m_ViewBounds.min.x - min.x;
                if (minOffset < -0.001f)
                    offset.x = minOffset;
                else if (maxOffset > 0.001f)
                    offset.x = maxOffset;
            }
            if (m_Vertical)
            {
                min.y += delta.y;
                max.y += delta.y;
                float maxOffset = m_ViewBounds.max.y - max.y;
                float minOffset = m_ViewBounds.min.y - min.y;
                if (maxOffset > 0.001f)
                    offset.y = maxOffset;
                else if (minOffset < -0.001f)
                    offset.y = minOffset;
            }
            return offset;
        }
    }
}
