/*
 * Finds the Canvas a widget should use: in play mode, the game root's UI canvas when one exists.
 * Otherwise, the nearest Canvas among the behaviour's parents. Null when the behaviour is null.
 */
using UnityEngine;

public class MatchUtils
{
    public static Canvas GetWidgetCanvas(MonoBehaviour behaviour)
    {
        if (behaviour == null)
        {
            return null;
        }
        if (Application.isPlaying)
        {
            if (GameRootBehaviour.I != null)
            {
                Canvas canvas = GameRootBehaviour.I.UICanvas;
                if (canvas != null)
                {
                    return canvas;
                }
            }
        }
        return behaviour.GetComponentInParent<Canvas>();
    }
}
