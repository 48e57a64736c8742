// Stands in for UnityEngine.UI.Text: text, font and size; the mesh is one quad per visible
// character, fontSize square, left to right from the rect's top-left corner.
namespace UnityEngine.UI
{
    public partial class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                        return;
                    m_Text = "";
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                }
                else
                {
                    return;
                }
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value)
                    return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value)
                    return;
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            var r = GetPixelAdjustedRect();
            var quad = new UIVertex[4];
            float x = r.xMin;
            foreach (char c in m_Text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        quad[i] = UIVertex.simpleVert;
                        quad[i].color = color;
                    }
                    quad[0].position = new Vector3(x, r.yMax);
                    quad[1].position = new Vector3(x + m_FontSize, r.yMax);
                    quad[2].position = new Vector3(x + m_FontSize, r.yMax - m_FontSize);
                    quad[3].position = new Vector3(x, r.yMax - m_FontSize);
                    vh.AddUIVertexQuad(quad);
                }
                x += m_FontSize;
            }
        }
    }
}
