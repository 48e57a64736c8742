// Stands in for UnityEngine.GameObject: components, activation with Unity's messages, Find over live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed partial class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool m_ActiveSelf = true;
    internal bool building;       // under construction by Instantiate or the view loader: no messages yet
    internal bool asset;          // a loaded view template, outside the scene
    internal bool dontDestroyOnLoad;
    Transform m_Transform;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false, false) { }
    public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, false)
    {
        foreach (Type t in components)
            if (!typeof(Transform).IsAssignableFrom(t))
                AddComponent(t);
    }
    internal GameObject(string name, bool rect, bool asset)
    {
        this.name = name;
        this.asset = asset;
        m_Transform = rect ? new RectTransform() : new Transform();
        m_Transform.m_GameObject = this;
        components.Add(m_Transform);
        if (!asset)
            EngineLoop.objects.Add(this);
    }

    public Transform transform { get { return m_Transform; } }
    public GameObject gameObject { get { return this; } }
    public int layer { get; set; }
    public string tag { get; set; } = "Untagged";
    public bool activeSelf { get { return m_ActiveSelf; } }
    public bool activeInHierarchy
    {
        get
        {
            return m_ActiveSelf && !destroyed && !building && !asset
                && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        }
    }

    public void SetActive(bool value)
    {
        if (m_ActiveSelf == value || destroyed)
            return;
        bool was = activeInHierarchy;
        m_ActiveSelf = value;
        if (!was && activeInHierarchy)
            Activate();
        else if (was && !activeInHierarchy)
            Deactivate();
    }

    // Awake then OnEnable per component, then the children, as Unity does when an object becomes active.
    internal void Activate()
    {
        foreach (Component c in components.ToArray())
            if (c is Behaviour b && activeInHierarchy && b.m_GameObject == this)
                b.Activate();
        foreach (Transform child in m_Transform.m_Children.ToArray())
            if (child.m_GameObject.m_ActiveSelf && activeInHierarchy)
                child.m_GameObject.Activate();
    }

    internal void Deactivate()
    {
        foreach (Component c in components.ToArray())
            if (c is Behaviour b)
                b.Deactivate();
        foreach (Transform child in m_Transform.m_Children.ToArray())
            if (child.m_GameObject.m_ActiveSelf)
                child.m_GameObject.Deactivate();
    }

    internal Component Attach(Type type)
    {
        // An abstract type throws from Activator.CreateInstance in this stub, while Unity's
        // AddComponent logs an error and returns null.
        Component c = (Component)Activator.CreateInstance(type, true);
        c.m_GameObject = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
    public Component AddComponent(Type type)
    {
        if (destroyed)
            return null;
        foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                if (req != null && GetComponent(req) == null && !typeof(Transform).IsAssignableFrom(req))
                    AddComponent(req);
        // In this stub the second component is refused with a silent null, while Unity also logs
        // an error that such a component is already added.
        if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            return null;
        Component c = Attach(type);
        if (c is Behaviour b && activeInHierarchy)
            b.Activate();
        return c;
    }

    public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
    public Component GetComponent(Type type)
    {
        foreach (Component c in components)
            if (type.IsInstanceOfType(c) && c.Alive)
                return c;
        return null;
    }
    public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, typeof(T), false, true, l); return l.ToArray(); }

    public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
    public T GetComponentInChildren<T>(bool includeInactive) { var l = GetComponentsInChildren<T>(includeInactive); return l.Length > 0 ? l[0] : default(T); }
    public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
    public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(this, typeof(T), true, includeInactive, l); return l.ToArray(); }

    public T GetComponentInParent<T>()
    {
        var l = new List<T>();
        for (Transform t = m_Transform; t != null && l.Count == 0; t = t.m_Parent)
            Collect(t.m_GameObject, typeof(T), false, false, l);
        return l.Count > 0 ? l[0] : default(T);
    }

    static void Collect<T>(GameObject go, Type type, bool deep, bool includeInactive, List<T> into)
    {
        if (!includeInactive && !go.activeInHierarchy && !go.asset)
            return;
        foreach (Component c in go.components)
            if (type.IsInstanceOfType(c) && c.Alive)
                into.Add((T)(object)c);
        if (deep)
            foreach (Transform child in go.m_Transform.m_Children)
                Collect(child.m_GameObject, type, true, includeInactive, into);
    }

    public static GameObject Find(string name)
    {
        string path = name.TrimStart('/');
        int slash = path.IndexOf('/');
        string first = slash < 0 ? path : path.Substring(0, slash);
        foreach (GameObject go in EngineLoop.objects.ToArray())
        {
            if (go.name != first || !go.activeInHierarchy || (name.StartsWith("/") && go.m_Transform.m_Parent != null))
                continue;
            if (slash < 0)
                return go;
            Transform t = go.m_Transform.Find(path.Substring(slash + 1));
            if (t != null && t.m_GameObject.activeInHierarchy)
                return t.m_GameObject;
        }
        return null;
    }
}
