// Stands in for UnityEngine.EventSystems.EventSystem: the current event system, the selected
// object, and RaycastAll over the enabled raycast-target Graphics under a screen point.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                m_EventSystems.RemoveAll(e => e == null);
                return m_EventSystems.Count > 0 ? m_EventSystems[0] : null;
            }
        }

        private GameObject m_CurrentSelected;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        /// <summary>
        /// Only stores the object in this stub, while Unity also sends OnDeselect to the old
        /// selection and OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        // Topmost first: a later canvas in the scene, then a graphic drawn later (deeper and
        // further down the hierarchy), is hit before the ones it covers.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<KeyValuePair<Graphic, List<int>>>();
            // Unlike Unity, no raycaster module, CanvasGroup or Mask raycast filter, or canvas
            // sorting order takes part here, and each result sets only gameObject.
            foreach (var graphic in Graphic.s_ActiveGraphics)
            {
                if (graphic == null || !graphic.raycastTarget || !graphic.isActiveAndEnabled || graphic.canvas == null)
                    continue;
                var canvas = graphic.canvas;
                Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
                if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, cam))
                    continue;
                hits.Add(new KeyValuePair<Graphic, List<int>>(graphic, HierarchyOrder(graphic.transform)));
            }
            hits.Sort((a, b) => CompareOrder(b.Value, a.Value));
            foreach (var hit in hits)
                raycastResults.Add(new RaycastResult { gameObject = hit.Key.gameObject });
        }

        private static List<int> HierarchyOrder(Transform t)
        {
            var order = new List<int>();
            for (; t != null; t = t.parent)
                order.Insert(0, t.GetSiblingIndex());
            return order;
        }

        private static int CompareOrder(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
            {
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            }
            return a.Count.CompareTo(b.Count);
        }
    }
}
