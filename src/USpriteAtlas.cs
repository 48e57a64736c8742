using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites of one atlas, looked up by name.
/// </summary>
public class USpriteAtlas : MonoBehaviour
{
    public Sprite[] sprites;

    Dictionary<string, Sprite> spriteMap = new Dictionary<string, Sprite>();

    public void UpdateSprite()
    {
        spriteMap.Clear();
        if (sprites == null)
        {
            return;
        }
        foreach (Sprite sprite in sprites)
        {
            if (sprite != null)
            {
                spriteMap[sprite.name] = sprite;
            }
        }
    }

    /// <summary>
    /// Null when the atlas has no sprite of that name.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        Sprite sprite;
        spriteMap.TryGetValue(name, out sprite);
        return sprite;
    }
}
