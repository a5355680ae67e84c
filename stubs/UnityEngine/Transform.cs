// Stand-in for Unity's engine (UnityEngine.Transform and RectTransform), written for this project:
// a parent/child hierarchy with local position, rotation and scale; world values are composed up
// the chain (position = parent.TransformPoint(localPosition)).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    Vector3 m_LocalPosition;
    Quaternion m_LocalRotation = Quaternion.identity;
    Vector3 m_LocalScale = Vector3.one;
    [NonSerialized] internal Transform parentT;
    [NonSerialized] internal List<Transform> children = new();

    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.Normalized(); }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => parentT == null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition);
        set => m_LocalPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation;
        set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => parentT == null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale);

    // Setting up turns the object about z so its y axis points along the value's x/y.
    public Vector3 up
    {
        get => rotation * Vector3.up;
        set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg);
    }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 w = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
        return parentT == null ? w : parentT.TransformPoint(w);
    }

    public Vector3 InverseTransformPoint(Vector3 w)
    {
        if (parentT != null) w = parentT.InverseTransformPoint(w);
        Vector3 v = Quaternion.Inverse(m_LocalRotation) * (w - m_LocalPosition);
        return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
    }

    static float Div(float a, float b) => b == 0 ? 0 : a / b;

    // Rotations and translations are in the object's own space, as Unity's defaults.
    public void Rotate(Vector3 eulers) => localRotation = m_LocalRotation * Quaternion.Euler(eulers);
    public void Translate(Vector3 translation) => position += rotation * translation;

    // ---- hierarchy ----
    public Transform parent { get => parentT; set => SetParent(value, true); }

    public void SetParent(Transform newParent) => SetParent(newParent, true);

    public void SetParent(Transform newParent, bool worldPositionStays)
    {
        if (newParent == parentT) return;
        for (Transform t = newParent; t != null; t = t.parentT)
            if (t == this) { Debug.LogError("Can't parent '" + name + "' under its own child."); return; }
        Vector3 pos = position, scale = lossyScale;
        Quaternion rot = rotation;
        parentT?.children.Remove(this);
        parentT = null;
        if (newParent != null) Attach(newParent);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
            Vector3 ps = parentT == null ? Vector3.one : parentT.lossyScale;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        EngineHost.SyncTree(go);
    }

    internal void Attach(Transform newParent)
    {
        parentT = newParent;
        newParent.children.Add(this);
    }

    public Transform GetChild(int index) => children[index];

    // A path of child names separated by '/', e.g. "Holder/board/Arrow".
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            if (part.Length == 0) continue;
            Transform next = null;
            foreach (Transform c in t.children)
                if (c.name == part) { next = c; break; }
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    // foreach (Transform child in transform) visits the direct children.
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    // AddComponent<RectTransform>() swaps the object's Transform for a RectTransform.
    internal RectTransform ReplaceWithRect()
    {
        var rt = new RectTransform { m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
        rt.go = go;
        rt.parentT = parentT;
        rt.children = children;
        if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
        foreach (Transform c in children) c.parentT = rt;
        go.components[0] = rt;
        destroyed = true;
        return rt;
    }
}

// UI transform. anchoredPosition is the local x/y; there is no layout engine, so size and
// offsets are kept as plain values.
public class RectTransform : Transform
{
    public Vector2 sizeDelta = new Vector2(100, 100);
    public Vector2 offsetMin, offsetMax;

    public Vector2 anchoredPosition
    {
        get => new Vector2(localPosition.x, localPosition.y);
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
}
