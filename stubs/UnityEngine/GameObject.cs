// Stand-in for Unity's engine (UnityEngine.GameObject), written for this project: components,
// active state, tag, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> components = new();
    [NonSerialized] internal bool active = true, prefab;
    [NonSerialized] internal readonly int world = EngineHost.world;
    [NonSerialized] string m_Tag = "Untagged";

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false) { }
    public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
    {
        foreach (Type t in components)
            if (t != typeof(RectTransform)) AddComponent(t);
    }

    internal GameObject(string name, bool rect)
    {
        this.name = name;
        Transform t = rect ? new RectTransform() : new Transform();
        t.go = this;
        components.Add(t);
        EngineHost.objects.Add(this);
    }

    public GameObject gameObject => this;
    public Transform transform => (Transform)components[0];
    public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

    // In the current world, not a prefab and not destroyed.
    internal bool InScene => !prefab && !destroyed && world == EngineHost.world;

    public bool activeSelf => active;
    public bool activeInHierarchy
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parentT)
                if (!t.go.active) return false;
            return true;
        }
    }

    // Activation runs Awake (the first time) and OnEnable; deactivation runs OnDisable and
    // stops coroutines, for this object and its children.
    public void SetActive(bool value)
    {
        if (active == value) return;
        active = value;
        EngineHost.SyncTree(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (type == typeof(Transform)) return transform;
        if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.ReplaceWithRect();
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        EngineHost.InitSerializedDefaults(c);
        if (c is MonoBehaviour mb) EngineHost.Sync(mb);
        return c;
    }

    internal void RemoveComponent(Component c)
    {
        if (c is MonoBehaviour mb) EngineHost.DestroyBehaviour(mb);
        components.Remove(c);
        c.destroyed = true;
    }

    // Removes this object and its children from the world (OnDisable, then OnDestroy).
    internal void DestroyTree(bool detach)
    {
        if (detach && transform.parentT != null) transform.parentT.children.Remove(transform);
        foreach (Transform child in transform.children.ToArray()) child.go.DestroyTree(false);
        foreach (Component c in components.ToArray())
        {
            if (c is MonoBehaviour mb) EngineHost.DestroyBehaviour(mb);
            c.destroyed = true;
        }
        destroyed = true;
        EngineHost.objects.Remove(this);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
            if (c is T t) return t;
        return default;
    }

    public Component GetComponent(Type type)
    {
        foreach (Component c in components)
            if (type.IsInstanceOfType(c)) return c;
        return null;
    }

    public T[] GetComponents<T>()
    {
        var list = new List<T>();
        foreach (Component c in components)
            if (c is T t) list.Add(t);
        return list.ToArray();
    }

    // First active scene object with this name, in creation order.
    public static GameObject Find(string name)
    {
        foreach (GameObject go in EngineHost.objects)
            if (go.InScene && go.name == name && go.activeInHierarchy) return go;
        return null;
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

    // Calls the method (public or private, with the argument or with none) on every script of
    // this object; a method returning IEnumerator is started as a coroutine. Skipped when the
    // object is inactive.
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        if (!InScene || !activeInHierarchy) return;
        bool received = false;
        foreach (Component c in components.ToArray())
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
            MethodInfo m = EngineHost.FindMethod(mb.GetType(), methodName, value, out object[] args);
            if (m == null) continue;
            received = true;
            object result = EngineHost.Call(mb, m, args);
            if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
            Debug.Log("SendMessage " + methodName + " has no receiver!");
    }
}
