// Stands in for UnityEngine.UI.InputField: text, and onEndEdit raised when a focused field is
// deactivated.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public partial class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] protected string m_Text = string.Empty;
        private bool m_Focused;

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
        }

        public string text
        {
            get { return m_Text; }
            // Setting text here raises no value-changed event and applies no validation or
            // character limit, unlike Unity's InputField.
            set { m_Text = value ?? ""; }
        }

        public void ActivateInputField()
        {
            m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused)
                return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }
    }
}
