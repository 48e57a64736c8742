// Stands in for UnityEngine.UI.Text: text, font and size, each change marking the mesh and layout dirty.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] protected string m_Text = string.Empty;

        /// <summary>
        /// In this stub, the mesh stays the single rect quad, while Unity's Text builds a quad per
        /// glyph.
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set { Change(ref m_Text, value ?? ""); }
        }

        public Font font
        {
            get { return m_Font; }
            set { Change(ref m_Font, value); }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { Change(ref m_FontSize, value); }
        }

        private void Change<T>(ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            SetAllDirty();
        }
    }
}
