// Stands in for UnityEngine.UI.Image and RawImage: sprite, override sprite, type and fill amount;
// the mesh is one quad over the rect with the sprite's outer UV.
using UnityEngine.Sprites;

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
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return sprite; }
        }

        public Type type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                    return;
                m_Type = value;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                value = System.Math.Clamp(value, 0f, 1f);
                if (m_FillAmount == value)
                    return;
                m_FillAmount = value;
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (overrideSprite == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }
            var r = GetPixelAdjustedRect();
            var uv = DataUtility.GetOuterUV(overrideSprite);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(uv.x, uv.y));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(uv.x, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(uv.z, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(uv.z, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
    }
}
