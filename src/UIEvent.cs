/*
 * Passes a pointer event through to an object lying under the one that received it, so an
 * overlaying element does not block what is beneath it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UIEvent
{
    public static void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;
        // The first hit that differs from the current raycast target gets the event and the loop
        // stops, so at most one object is called. If there is no such hit, nothing is called.
        for (int i = 0; i < results.Count; i++)
        {
            if (current != results[i].gameObject)
            {
                ExecuteEvents.Execute(results[i].gameObject, data, function);
                //RaycastAll后ugui会自己排序，如果你只想响应透下去的最近的一个响应，这里ExecuteEvents.GetEventHandler一下就行了
                break;
            }
        }
    }
}
