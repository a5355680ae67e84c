// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

public abstract class UnityEventBase
{
    internal abstract UnityEventBase Copy();
}

public class UnityEvent : UnityEventBase
{
    readonly List<UnityAction> listeners = new();

    public void AddListener(UnityAction call) => listeners.Add(call);

    // Calls the listeners in the order they were added.
    public void Invoke()
    {
        foreach (UnityAction a in listeners.ToArray()) a();
    }

    // Instantiate copies the listeners (they stand for the inspector's persistent calls).
    internal override UnityEventBase Copy()
    {
        var e = (UnityEvent)Activator.CreateInstance(GetType());
        e.listeners.AddRange(listeners);
        return e;
    }
}
