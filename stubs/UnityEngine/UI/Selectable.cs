// Stands in for UnityEngine.UI.Selectable and Button: interactable, transition and target graphic;
// a press selects the object in the current EventSystem, a click on an interactable Button invokes onClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour, IPointerDownHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public Transition transition
        {
            get { return m_Transition; }
            // The transition has no visible effect in this stub, while Unity's Selectable tints or
            // swaps its target graphic by it.
            set { m_Transition = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (m_Interactable && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, while Unity's Button answers only the left button.
            if (IsActive() && interactable)
                m_OnClick.Invoke();
        }
    }
}
