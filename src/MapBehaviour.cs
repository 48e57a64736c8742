/*
 * Gives a map prefab a resizable, switchable 2D box collider and a long-press event trigger. Init
 * caches both components, SetCollideSize and SetInteractive act on the collider, and Cleanup
 * strips the click and long-press listeners.
 */
using UnityEngine;

/// <summary>
/// 地图系统用预制的逻辑类 <br></br>
/// 点击、按住的时间trigger
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(LongPressEventTrigger))]
[RequireComponent(typeof(BoxCollider2D))]
public class MapBehaviour : UnityBehaviour {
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
