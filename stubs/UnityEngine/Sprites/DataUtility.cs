// Stands in for UnityEngine.Sprites.DataUtility: a sprite's UV rect in its texture and its padding
// (none: sprites here are not tightly packed).
namespace UnityEngine.Sprites
{
    public static partial class DataUtility
    {
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var texture = sprite.texture;
            if (texture == null || texture.width <= 0 || texture.height <= 0)
                return new Vector4(0f, 0f, 1f, 1f);
            var r = sprite.rect;
            return new Vector4(r.xMin / texture.width, r.yMin / texture.height, r.xMax / texture.width, r.yMax / texture.height);
        }

        public static Vector4 GetPadding(Sprite sprite)
        {
            return new Vector4(0f, 0f, 0f, 0f);
        }
    }
}
