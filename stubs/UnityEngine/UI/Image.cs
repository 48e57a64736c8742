// Stands in for UnityEngine.UI.Image and RawImage: sprite, type and fill amount (0..1); the mesh is
// the Graphic's quad over the rect.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1.0f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; SetAllDirty(); }
        }

        public Sprite overrideSprite
        {
            get { return m_Sprite; }
        }

        /// <summary>
        /// In this stub, type and fill amount leave the mesh as the plain rect quad, while Unity's
        /// Image shapes its mesh by both.
        /// </summary>
        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; SetVerticesDirty(); }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); }
        }
    }

    public partial class RawImage : MaskableGraphic
    {
    }
}
