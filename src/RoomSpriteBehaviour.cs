/*
 * Lets a room be picked through its sprite by caching any 2D collider and a long-press trigger.
 * SetInteractive and IsInteractive switch and report the collider, and Cleanup strips click and
 * long-press listeners.
 */
using UnityEngine;

/// <summary>
/// 房子静态图的UI预设用<br></br>
/// 通过其下的Sprite识别房子
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(LongPressEventTrigger))]
public class RoomSpriteBehaviour : UnityBehaviour
{
    public Collider2D _Collider;
    public LongPressEventTrigger _EventTrigger;
    public override void Init(object instance)
    {
        base.Init(instance);
        // No collider is required by attribute here, so the object needs some Collider2D already,
        // or the collider methods fail.
        _Collider = GetComponent<Collider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    public override void Cleanup()
    {
        _EventTrigger.onPointerClick.RemoveAllListeners();
        _EventTrigger.onLongPress.RemoveAllListeners();
    }

    public void SetInteractive(bool interactive)
    {
        _Collider.enabled = interactive;
    }

    /// <summary>
    /// Reflects the last SetInteractive call, or the collider's own enabled state before any call.
    /// </summary>
    public bool IsInteractive()
    {
        return _Collider.enabled;
    }
}
