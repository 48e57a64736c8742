/*
 * Gives a map object prefab a switchable 2D box collider and a long-press event trigger. Init
 * caches both, Cleanup strips click and long-press listeners, and IsInteractive reports the
 * collider state that SetInteractive sets.
 */
using UnityEngine;

/// <summary>
/// 地图物件预设用类
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(LongPressEventTrigger))]
[RequireComponent(typeof(BoxCollider2D))]
public class MapObjectBehaviour : UnityBehaviour {
    public BoxCollider2D _Collider;
    public LongPressEventTrigger _EventTrigger;
    public override void Init(object instance)
    {
        base.Init(instance);
        _Collider = GetComponent<BoxCollider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    /// <summary>
    /// Relies on _EventTrigger, which Init fills, so Init must come first.
    /// </summary>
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
