// Stand-in for Unity's engine (UnityEngine.Object, Component, Behaviour), written for this project:
// object identity with Unity's null semantics, Destroy, Instantiate (deep copy of a hierarchy) and
// the FindObjectOfType queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    static int nextInstanceId;
    [NonSerialized] internal bool destroyed;
    [NonSerialized] string objectName = "";
    [NonSerialized] int instanceId = ++nextInstanceId;

    public virtual string name { get => objectName; set => objectName = value; }
    public override string ToString() => name + " (" + GetType().FullName + ")";

    // A destroyed object compares equal to null, as in Unity.
    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b)
    {
        bool an = IsNull(a), bn = IsNull(b);
        // Any two destroyed objects compare equal here. In Unity, two distinct destroyed objects
        // still compare by instance ID and are unequal, and only a real null reference compared
        // with a destroyed object gives true.
        if (an || bn) return an && bn;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
    public override int GetHashCode() => instanceId;

    // Destruction happens at once (Unity defers it to the end of the frame).
    public static void Destroy(Object obj)
    {
        if (IsNull(obj)) return;
        switch (obj)
        {
            case GameObject go: go.DestroyTree(true); break;
            case Transform t: Debug.LogError("Can't destroy Transform component of '" + t.name + "'."); break;
            case Component c: c.gameObject.RemoveComponent(c); break;
            default: obj.destroyed = true; break;
        }
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (T t in FindAll<T>()) return t;
        return null;
    }
    public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(FindAll<T>()).ToArray();

    // Components (and GameObjects) on active scene objects, in creation order.
    static IEnumerable<T> FindAll<T>() where T : Object
    {
        foreach (GameObject go in EngineHost.objects.ToArray())
        {
            if (!go.InScene || !go.activeInHierarchy) continue;
            if (go is T g) yield return g;
            foreach (Component c in go.components.ToArray())
                if (c is T t && !c.destroyed) yield return t;
        }
    }

    // ---- Instantiate ----
    public static T Instantiate<T>(T original) where T : Object => Clone(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent);

    static T Clone<T>(T original, Transform parent) where T : Object
    {
        if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? (original as Component)?.gameObject;
        if (src == null)
        {
            // An asset (material, sprite, texture ...): a shallow copy with a new identity.
            Object copy = (Object)original.MemberwiseClone();
            // Reference-type fields other than Texture2D pixels still point at the original's
            // objects, unlike Unity, whose clone of an asset is a separate copy of its data.
            copy.instanceId = ++nextInstanceId;
            copy.name = original.name + "(Clone)";
            if (copy is Texture2D tex) tex.pixels = (byte[])tex.pixels.Clone();
            return (T)copy;
        }
        var map = new Dictionary<Object, Object>();
        GameObject root = CreateCopy(src, parent == null ? null : parent, map);
        foreach (var pair in map)
            if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
        if (parent == null)
        {
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
        }
        foreach (var pair in map)
            if (pair.Value is Component c) EngineHost.InitSerializedDefaults(c);
        root.name = src.name + "(Clone)";
        EngineHost.SyncTree(root);
        return (T)map[original];
    }

    // First pass: new objects and new component instances (field initializers run).
    static GameObject CreateCopy(GameObject src, Transform parent, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, src.transform is RectTransform);
        go.tag = src.tag;
        go.active = src.active;
        map[src] = go;
        map[src.transform] = go.transform;
        if (parent != null) go.transform.Attach(parent);
        for (int i = 1; i < src.components.Count; i++)
        {
            Component from = src.components[i];
            var to = (Component)Activator.CreateInstance(from.GetType(), true);
            to.go = go;
            go.components.Add(to);
            map[from] = to;
        }
        foreach (Transform child in src.transform.children.ToArray())
            CreateCopy(child.gameObject, go.transform, map);
        return go;
    }

    // Second pass: serialized fields, with references into the copied hierarchy remapped.
    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in SerializedFields(from.GetType()))
            f.SetValue(to, CopyValue(f.GetValue(from), map));
    }

    static object CopyValue(object v, Dictionary<Object, Object> map)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out Object n) ? n : o;
            case string: return v;
            case Array a:
                Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            case AnimationCurve curve:
                return new AnimationCurve(curve.keys) { preWrapMode = curve.preWrapMode, postWrapMode = curve.postWrapMode };
            case Events.UnityEventBase e: return e.Copy();
        }
        Type t = v.GetType();
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (object item in (IList)v) list.Add(CopyValue(item, map));
            return list;
        }
        if (!t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true
            && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
        {
            // A [Serializable] class or struct of the game: copied field by field.
            object copy = Activator.CreateInstance(t);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
        return v;
    }

    static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new();

    // Engine types: every field not marked [NonSerialized]. Script types: Unity's rule (public
    // or [SerializeField], not [NonSerialized], readonly or static, of a serializable type).
    internal static List<FieldInfo> SerializedFields(Type type)
    {
        if (fieldCache.TryGetValue(type, out var list)) return list;
        list = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !SerializableType(f.FieldType)))
                    continue;
                list.Add(f);
            }
        }
        fieldCache[type] = list;
        return list;
    }

    internal static bool SerializableType(Type t)
    {
        if (t.IsArray) return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableElement(t.GetGenericArguments()[0]);
        return SerializableElement(t);
    }

    static bool SerializableElement(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) return !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericType && t.Namespace?.StartsWith("System") != true
            && !typeof(Delegate).IsAssignableFrom(t);
    }
}

public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

public class Component : Object
{
    [NonSerialized] internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
    public string tag { get => go.tag; set => go.tag = value; }

    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();

    public void SendMessage(string methodName) => go.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    bool m_Enabled = true;

    // Toggling a script calls its OnEnable / OnDisable.
    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (this is MonoBehaviour mb) EngineHost.Sync(mb);
        }
    }
}
