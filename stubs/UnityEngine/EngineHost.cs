// Stand-in for Unity's engine player loop, written for this project: the host API that builds a
// world, loads the scene (Awake/OnEnable), runs frames (Start, Update, tweens, coroutines, Invoke,
// LateUpdate, end of frame), drives the pointer, clicks UI buttons and quits.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine;

public static class EngineHost
{
    // Raised once per frame after Update (LeanTween and the SDK stand-ins tick here).
    public static event Action OnFrame;
    // Raised at the end of Reset(); its subscribers are kept across resets.
    public static event Action OnReset;

    public static int ScreenWidth = 1080, ScreenHeight = 1920;
    public static string PersistentDataPath;
    public static bool InternetReachable = true;
    public static string ApplicationIdentifier = "com.example.arcade";

    public static bool SceneLoaded { get; private set; }
    // Exceptions thrown by scripts the engine called (they are logged and play goes on, as in Unity).
    public static readonly List<Exception> Errors = new();

    internal static int world = 1;
    internal static readonly List<GameObject> objects = new();

    // Scene objects (not prefabs), active or not, in creation order.
    public static IEnumerable<GameObject> AllObjects
    {
        get
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene) yield return go;
        }
    }

    // A new empty world; the settings above are kept.
    public static void Reset()
    {
        world++;
        objects.Clear();
        Scheduler.Clear();
        Input.Reset();
        Time.Reset();
        AudioListener.pause = false;
        AudioListener.volume = 1f;
        Debug.unityLogger.logEnabled = true;
        Random.Reseed();
        RenderTexture.active = null;
        Errors.Clear();
        SceneLoaded = false;
        OnReset?.Invoke();
    }

    // The object and its children become a prefab: out of the scene until instantiated.
    public static void MarkPrefab(GameObject go)
    {
        go.prefab = true;
        foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
    }

    // Awake then OnEnable for the scripts of active scene objects, in creation order.
    public static void LoadScene()
    {
        if (SceneLoaded) return;
        SceneLoaded = true;
        foreach (GameObject go in objects.ToArray())
            if (go.InScene) SyncNode(go);
    }

    public static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds * 60f);
        for (int i = 0; i < frames; i++) Frame();
    }

    public static void Frame()
    {
        Time.Advance();
        Input.BeginFrame();
        if (SceneLoaded)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.live && b.started) Send(b, "Update");
        }
        if (OnFrame != null)
            foreach (Action a in OnFrame.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { Report(e, "OnFrame"); }
            }
        Scheduler.ResumeFrame();
        Scheduler.RunTimed();
        if (SceneLoaded)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.live && b.started) Send(b, "LateUpdate");
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b is ScrollRect s && s.live)
                {
                    try { s.Rebuild(CanvasUpdate.PostLayout); }
                    catch (Exception e) { Report(e, s.GetType().Name + ".Rebuild"); }
                }
        }
        Scheduler.ResumeEndOfFrame();
        Input.EndFrame();
    }

    // ---- pointer (screen pixels; applied at the start of the next frame) ----
    public static void PointerDown(Vector2 screen) => Input.PointerDown(screen);
    public static void PointerMove(Vector2 screen) => Input.PointerMove(screen);
    public static void PointerUp() => Input.PointerUp();

    // A UI click: needs an enabled EventSystem on an active scene object, and an enabled,
    // interactable Button on the active object `go` (no CanvasGroup above it blocking).
    public static bool Click(GameObject go)
    {
        if (go == null || !go.InScene || !go.activeInHierarchy || EventSystem.current == null) return false;
        Button button = go.GetComponent<Button>();
        if (button == null || !button.enabled || !button.interactable) return false;
        for (Transform t = go.transform; t != null; t = t.parentT)
            foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                if (g.enabled && (!g.interactable || !g.blocksRaycasts)) return false;
        try { button.onClick.Invoke(); }
        catch (Exception e) { Report(e, "onClick of " + go.name); }
        return true;
    }

    // The application pauses and quits: OnApplicationPause(true) to the scripts of active
    // objects, then OnApplicationQuit, OnDisable and OnDestroy (the last to every script that
    // has run Awake, active now or not); then the world is forgotten.
    public static void Quit()
    {
        if (SceneLoaded)
        {
            var all = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.awoken) all.Add(mb);
            foreach (MonoBehaviour b in all)
                if (b.go.activeInHierarchy) Send(b, "OnApplicationPause");
            foreach (MonoBehaviour b in all) Send(b, "OnApplicationQuit");
            foreach (MonoBehaviour b in all)
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
            foreach (MonoBehaviour b in all) Send(b, "OnDestroy");
        }
        Reset();
    }

    // ---- lifecycle ----
    static List<MonoBehaviour> LiveBehaviours()
    {
        var list = new List<MonoBehaviour>();
        foreach (GameObject go in objects)
            if (go.InScene)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && mb.live) list.Add(mb);
        return list;
    }

    // Brings one script in line with its object's state: Awake the first time the object is
    // active, then OnEnable / OnDisable as it becomes live or stops being so.
    internal static void Sync(MonoBehaviour b)
    {
        GameObject go = b.go;
        if (!SceneLoaded || go == null || !go.InScene || b.destroyed) return;
        bool active = go.activeInHierarchy;
        if (active && !b.awoken)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.destroyed || !go.InScene) return;
            active = go.activeInHierarchy;
        }
        bool want = active && b.enabled;
        if (want && !b.live) { b.live = true; Send(b, "OnEnable"); }
        else if (!want && b.live) { b.live = false; Send(b, "OnDisable"); }
    }

    static void SyncNode(GameObject go)
    {
        if (!go.InScene) return;
        bool active = go.activeInHierarchy;
        foreach (Component c in go.components.ToArray())
        {
            if (!(c is MonoBehaviour mb)) continue;
            if (!active) Scheduler.StopAll(mb);
            Sync(mb);
        }
    }

    // After an activation or parent change: the object and its children, parents first.
    internal static void SyncTree(GameObject root)
    {
        if (!SceneLoaded) return;
        var nodes = new List<GameObject>();
        Collect(root.transform, nodes);
        foreach (GameObject go in nodes) SyncNode(go);
    }

    static void Collect(Transform t, List<GameObject> nodes)
    {
        nodes.Add(t.gameObject);
        foreach (Transform c in t.children) Collect(c, nodes);
    }

    internal static void DestroyBehaviour(MonoBehaviour b)
    {
        if (b.live) { b.live = false; Send(b, "OnDisable"); }
        Scheduler.StopAll(b);
        Scheduler.CancelInvoke(b);
        if (b.awoken && SceneLoaded && b.go.InScene) Send(b, "OnDestroy");
    }

    // Unity's serializer gives script fields that are null lists or arrays an empty one, and
    // null strings "" (fields declared in base classes too).
    internal static void InitSerializedDefaults(Component c)
    {
        foreach (FieldInfo f in Object.SerializedFields(c.GetType()))
        {
            if (f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true || f.GetValue(c) != null) continue;
            Type t = f.FieldType;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (t == typeof(string)) f.SetValue(c, "");
        }
    }

    internal static void Schedule(float delay, Action action) => Scheduler.Schedule(delay, action);

    // ---- reflection ----
    static readonly Dictionary<(Type, string), (MethodInfo method, object[] args)> messageCache = new();
    static readonly Dictionary<(Type, string), List<MethodInfo>> methodCache = new();

    // Methods of that name on the script's class chain (most derived first), any visibility.
    static List<MethodInfo> Methods(Type type, string name)
    {
        if (methodCache.TryGetValue((type, name), out var list)) return list;
        list = new List<MethodInfo>();
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
        methodCache[(type, name)] = list;
        return list;
    }

    // Picks the method to call with `arg`: one taking the argument, else one taking nothing.
    internal static MethodInfo FindMethod(Type type, string name, object arg, out object[] args)
    {
        MethodInfo none = null;
        foreach (MethodInfo m in Methods(type, name))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) { none ??= m; continue; }
            if (arg == null) continue;
            Type p = ps[0].ParameterType;
            if (p.IsInstanceOfType(arg)) { args = new[] { arg }; return m; }
            if (arg is IConvertible && (p.IsPrimitive || p == typeof(string)))
            {
                try { args = new[] { Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture) }; return m; }
                catch (Exception) { }
            }
        }
        if (none != null) { args = new object[0]; return none; }
        args = null;
        return null;
    }

    // Engine messages: no parameters (OnApplicationPause may take a bool, given true).
    static void Send(MonoBehaviour b, string message)
    {
        var key = (b.GetType(), message);
        if (!messageCache.TryGetValue(key, out var m))
            messageCache[key] = m = (FindMethod(key.Item1, message, message == "OnApplicationPause" ? true : null, out object[] args), args);
        if (m.method != null) Call(b, m.method, m.args);
    }

    internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
    {
        try { return m.Invoke(b, args); }
        catch (TargetInvocationException e) { Report(e.InnerException ?? e, b.GetType().Name + "." + m.Name); }
        return null;
    }

    internal static void Report(Exception e, string where)
    {
        Errors.Add(e);
        Console.Error.WriteLine("[exception] in " + where + ": " + e);
    }
}
