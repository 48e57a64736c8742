// Stands in for UnityEngine.Object: fake null, Destroy (deferred to the end of the frame), Instantiate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public enum HideFlags { None = 0, DontSave = 52 }

public partial class Object
{
    static int nextId;
    readonly int id = ++nextId;
    internal bool destroyed;
    string m_Name = "";

    public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
    public HideFlags hideFlags { get; set; }

    // A destroyed object, or a component never attached to a GameObject, is "null" to the code.
    internal virtual bool Alive { get { return !destroyed; } }
    static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.Alive; }

    public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return !IsNull(o); }
    public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
    public override int GetHashCode() { return id; }
    public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

    public static void Destroy(Object obj) { Destroy(obj, 0f); }
    public static void Destroy(Object obj, float t)
    {
        if (!IsNull(obj))
            EngineLoop.ScheduleDestroy(obj, t);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (!IsNull(obj))
            EngineLoop.DestroyNow(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        // Unity keeps only a root object, or a component on one, and warns for a child; this marks
        // the child's root instead, so the whole hierarchy it sits in survives a scene load.
        if (go != null)
            go.transform.root.gameObject.dontDestroyOnLoad = true;
    }

    public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null); }
    public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copy(original, parent); }

    static Object Copy(Object original, Transform parent)
    {
        if (IsNull(original))
            throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null)
        {
            // Unity copies a non-GameObject object such as a ScriptableObject through its
            // serialized fields. This clone copies every field shallowly, so a list or array field
            // of the clone is the same instance as the original's.
            Object plain = (Object)original.MemberwiseClone();
            plain.destroyed = false;
            plain.name = original.name + "(Clone)";
            return plain;
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = CloneTree(src, map);
        foreach (var pair in map)
            if (pair.Key is Component c && !(c is Transform))
                CopyFields(c, (Component)pair.Value, map);
        copy.name = src.name + "(Clone)";
        copy.transform.SetParent(parent, false);
        copy.building = false;
        if (copy.activeInHierarchy)
            copy.Activate();
        return (Object)map[original];
    }

    static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
    {
        var go = new GameObject(src.name, src.transform is RectTransform, false);
        go.building = true;
        go.layer = src.layer;
        go.tag = src.tag;
        go.m_ActiveSelf = src.m_ActiveSelf;
        go.transform.CopyLocal(src.transform);
        map[src] = go;
        map[src.transform] = go.transform;
        foreach (Component c in src.components)
        {
            if (c is Transform)
                continue;
            Component nc = go.Attach(c.GetType());
            if (c is Behaviour b)
                ((Behaviour)nc).m_Enabled = b.m_Enabled;
            map[c] = nc;
        }
        foreach (Transform child in src.transform)
        {
            GameObject cc = CloneTree(child.gameObject, map);
            cc.building = false;
            cc.transform.SetParent(go.transform, false);
        }
        return go;
    }

    // Copies the fields Unity serializes (instance, not readonly or [NonSerialized], of a serializable type) at any
    // access level, remapping references into the copied tree; lists/arrays get their own copy and [Serializable]
    // classes are copied by value. Other fields keep what the constructor gave, as in Unity.
    internal static void CopyFields(object from, object to, Dictionary<object, object> map)
    {
        for (Type t = from.GetType(); !IsEngineBase(t); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
    }

    static bool IsEngineBase(Type t)
    {
        return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
    }

    static bool Serializable(Type t)
    {
        if (t.IsArray)
            return Serializable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            return Serializable(t.GetGenericArguments()[0]);
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")
            || !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
    }

    static object CopyValue(object v, Dictionary<object, object> map)
    {
        if (v is Object o)
            return map.TryGetValue(o, out object m) ? m : o;
        if (v == null || v is string || v.GetType().IsValueType)
            return v;
        Type t = v.GetType();
        if (v is Array a)
        {
            Array na = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++)
                na.SetValue(CopyValue(a.GetValue(i), map), i);
            return na;
        }
        if (v is IList list)
        {
            IList nl = (IList)Activator.CreateInstance(t);
            foreach (object e in list)
                nl.Add(CopyValue(e, map));
            return nl;
        }
        object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        CopyFields(v, copy, map);
        return copy;
    }
}
