/*
 * Gives a whole-room prefab a resizable, switchable 2D box collider and a long-press event
 * trigger. Init caches both components, SetCollideSize and SetInteractive act on the collider, and
 * Cleanup strips click and long-press listeners.
 */
using UnityEngine;

/// <summary>
/// 房子静态图的UI预设用 <br></br>
/// 整个房子
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(LongPressEventTrigger))]
[RequireComponent(typeof(BoxCollider2D))]
public class RoomBehaviour : UnityBehaviour
{
    public BoxCollider2D _Collider;
    public LongPressEventTrigger _EventTrigger;
    public override void Init(object instance)
    {
        base.Init(instance);
        _Collider = GetComponent<BoxCollider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    /// <summary>
    /// Uses the trigger cached by Init, so Init must have run or the field must be set some other
    /// way.
    /// </summary>
    public override void Cleanup()
    {
        _EventTrigger.onPointerClick.RemoveAllListeners();
        _EventTrigger.onLongPress.RemoveAllListeners();
    }

    public void SetCollideSize(Vector2 offset, Vector2 size)
    {
        _Collider.offset = offset;
        _Collider.size = size;
    }

    /// <summary>
    /// Only the collider's enabled flag changes; trigger listeners stay attached.
    /// </summary>
    public void SetInteractive(bool interactive)
    {
        _Collider.enabled = interactive;
    }
}
