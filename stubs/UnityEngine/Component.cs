// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: messages by name, coroutines, Invoke by method name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public partial class Component : Object
{
    internal GameObject m_GameObject;

    internal override bool Alive { get { return !destroyed && m_GameObject != null && !m_GameObject.destroyed; } }
    public GameObject gameObject { get { return m_GameObject; } }
    public Transform transform { get { return m_GameObject?.transform; } }
    public override string name { get { return m_GameObject?.name; } set { if (m_GameObject != null) m_GameObject.name = value; } }

    public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
    public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
    public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
    public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
    public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
    public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
}

public partial class Behaviour : Component
{
    internal bool m_Enabled = true;
    internal bool awoken, onEnabled, started;

    public bool enabled
    {
        get { return m_Enabled; }
        set
        {
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            if (value && m_GameObject != null && m_GameObject.activeInHierarchy)
                Activate();
            else if (!value && onEnabled)
            {
                onEnabled = false;
                EngineLoop.Send(this, "OnDisable");
            }
        }
    }
    public bool isActiveAndEnabled { get { return onEnabled && Alive; } }

    internal void Activate()
    {
        if (!awoken)
        {
            awoken = true;
            EngineLoop.behaviours.Add(this);
            EngineLoop.Send(this, "Awake");
        }
        if (m_Enabled && !onEnabled && Alive && m_GameObject.activeInHierarchy)
        {
            onEnabled = true;
            EngineLoop.Send(this, "OnEnable");
        }
    }

    internal void Deactivate()
    {
        if (onEnabled)
        {
            onEnabled = false;
            EngineLoop.Send(this, "OnDisable");
        }
        EngineLoop.StopCoroutines(this, null);
    }
}

public partial class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (routine == null)
            throw new NullReferenceException("routine is null");
        if (!Alive || !m_GameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        return EngineLoop.StartCoroutine(this, routine);
    }
    public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, routine); }
    public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutines(this, routine); }

    /// <summary>
    /// A name with no matching method is passed over silently when it comes due, while Unity logs
    /// an error that the method couldn't be called.
    /// </summary>
    public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
    public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
    public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
    public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
}
