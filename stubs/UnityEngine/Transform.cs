// Stands in for UnityEngine.Transform and RectTransform: hierarchy, local/world placement, the rect computed from anchors as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public partial class Transform : Component, IEnumerable
{
    internal Transform() { }
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new List<Transform>();
    internal Vector3 m_LocalPosition;
    Quaternion m_LocalRotation = Quaternion.identity;
    Vector3 m_LocalScale = Vector3.one;

    public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
    public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
    public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
    public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

    public Vector3 position
    {
        get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
        set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
    }
    public Quaternion rotation
    {
        get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
        set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
    }
    public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        return m_Parent == null ? v : m_Parent.TransformPoint(v);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? p : m_Parent.InverseTransformPoint(p)) - localPosition);
        return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
    }
    static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

    // Both move in the object's own axes (Space.Self).
    public void Translate(Vector3 translation) { position += rotation * translation; }
    public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

    public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
    public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
    public int childCount { get { return m_Children.Count; } }
    public Transform GetChild(int index) { return m_Children[index]; }
    public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

    public void SetParent(Transform p) { SetParent(p, true); }
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, m_Parent) || ReferenceEquals(p, this))
            return;
        GameObject go = m_GameObject;
        bool was = go.activeInHierarchy;
        Vector3 wp = position, ws = lossyScale;
        Quaternion wr = rotation;
        m_Parent?.m_Children.Remove(this);
        m_Parent = p;
        p?.m_Children.Add(this);
        if (worldPositionStays)
        {
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            position = wp;
        }
        if (!was && go.activeInHierarchy)
            go.Activate();
        else if (was && !go.activeInHierarchy)
            go.Deactivate();
        // Unity also sends OnTransformParentChanged to the moved object's behaviours and
        // OnTransformChildrenChanged to the old and new parents. This stub sends neither; only a
        // RectTransform reacts here, through OnRectTransformDimensionsChange.
        OnParentChanged();
    }
    internal virtual void OnParentChanged() { }

    /// <summary>
    /// A root object gives 0 here, and SetSiblingIndex leaves a root where it is, whereas Unity
    /// also keeps and changes an order among a scene's root objects.
    /// </summary>
    public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }
    public void SetSiblingIndex(int index)
    {
        if (m_Parent == null)
            return;
        List<Transform> l = m_Parent.m_Children;
        l.Remove(this);
        l.Insert(Math.Clamp(index, 0, l.Count), this);
    }
    public void SetAsFirstSibling() { SetSiblingIndex(0); }
    public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            foreach (Transform c in t.m_Children)
                if (c.name == part) { next = c; break; }
            if (next == null)
                return null;
            t = next;
        }
        return t;
    }

    internal virtual void CopyLocal(Transform from)
    {
        m_LocalPosition = from.m_LocalPosition;
        m_LocalRotation = from.m_LocalRotation;
        m_LocalScale = from.m_LocalScale;
    }
}

public partial class RectTransform : Transform
{
    Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
    Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100, 100);
    internal RectTransform() { }

    public Vector2 anchorMin { get { return m_AnchorMin; } set { Set(ref m_AnchorMin, value); } }
    public Vector2 anchorMax { get { return m_AnchorMax; } set { Set(ref m_AnchorMax, value); } }
    public Vector2 pivot { get { return m_Pivot; } set { Set(ref m_Pivot, value); } }
    public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
    public Vector2 sizeDelta { get { return m_SizeDelta; } set { Set(ref m_SizeDelta, value); } }
    public Vector3 anchoredPosition3D
    {
        get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
        set { m_AnchoredPosition = value; m_LocalPosition.z = value.z; }
    }
    public Vector2 offsetMin
    {
        get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
        set
        {
            Vector2 d = value - offsetMin;
            sizeDelta = m_SizeDelta - d;
            m_AnchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
        }
    }
    public Vector2 offsetMax
    {
        get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
        set
        {
            Vector2 d = value - offsetMax;
            sizeDelta = m_SizeDelta + d;
            m_AnchoredPosition += Vector2.Scale(d, m_Pivot);
        }
    }

    Rect ParentRect { get { return m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

    public Rect rect
    {
        get
        {
            Vector2 size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, ParentRect.size);
            return new Rect(-Vector2.Scale(m_Pivot, size), size);
        }
    }

    // The pivot's place in the parent: the anchor reference point plus anchoredPosition.
    public override Vector3 localPosition
    {
        get
        {
            Vector2 p = AnchorPoint() + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }
        set
        {
            m_AnchoredPosition = (Vector2)value - AnchorPoint();
            m_LocalPosition.z = value.z;
        }
    }
    Vector2 AnchorPoint()
    {
        Rect pr = ParentRect;
        Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
        return pr.position + Vector2.Scale(a, pr.size);
    }

    public void GetLocalCorners(Vector3[] corners)
    {
        Rect r = rect;
        corners[0] = new Vector3(r.xMin, r.yMin);
        corners[1] = new Vector3(r.xMin, r.yMax);
        corners[2] = new Vector3(r.xMax, r.yMax);
        corners[3] = new Vector3(r.xMax, r.yMin);
    }
    public void GetWorldCorners(Vector3[] corners)
    {
        GetLocalCorners(corners);
        for (int i = 0; i < 4; i++)
            corners[i] = TransformPoint(corners[i]);
    }

    void Set(ref Vector2 field, Vector2 value)
    {
        if (field.Equals(value))
            return;
        field = value;
        DimensionsChanged();
    }
    internal override void OnParentChanged() { DimensionsChanged(); }

    // Unity tells a RectTransform's behaviours, and its children's, when its rect may have changed.
    internal void DimensionsChanged()
    {
        if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            return;
        foreach (Component c in m_GameObject.components.ToArray())
            if (c is Behaviour b && b.onEnabled)
                EngineLoop.Send(b, "OnRectTransformDimensionsChange");
        foreach (Transform t in m_Children.ToArray())
            if (t is RectTransform rt)
                rt.DimensionsChanged();
    }

    internal override void CopyLocal(Transform from)
    {
        base.CopyLocal(from);
        if (from is RectTransform r)
        {
            m_AnchorMin = r.m_AnchorMin;
            m_AnchorMax = r.m_AnchorMax;
            m_Pivot = r.m_Pivot;
            m_AnchoredPosition = r.m_AnchoredPosition;
            m_SizeDelta = r.m_SizeDelta;
        }
    }
}
