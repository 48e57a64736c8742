// Stands in for UnityEngine.UI.InputField: text (raising onValueChanged and shown in its text
// component) and onEndEdit, raised when a focused field is deactivated.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public partial class SubmitEvent : UnityEvent<string> { }
        public partial class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private Text m_TextComponent;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;
        private bool m_Focused;

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public bool isFocused
        {
            get { return m_Focused; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                    return;
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
                if (m_TextComponent != null)
                    m_TextComponent.text = m_Text;
            }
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
