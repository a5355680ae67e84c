// Stand-in for Unity's engine (MonoBehaviour, coroutines, Invoke), written for this project. The
// scheduler resumes coroutines and runs timed calls inside EngineHost.Frame, in scaled game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool awoken, started, live;
    [NonSerialized] internal List<Coroutine> routines = new();

    public MonoBehaviour() { }

    // Runs the routine to its first yield at once.
    public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);
    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
    public Coroutine StartCoroutine(string methodName, object value)
    {
        MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value, out object[] args);
        if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        var routine = (IEnumerator)EngineHost.Call(this, m, args);
        return routine == null ? null : Scheduler.Start(this, routine, methodName);
    }

    // Stops the coroutines of this script that were started by that name.
    public void StopCoroutine(string methodName)
    {
        foreach (Coroutine c in routines.ToArray())
            if (c.name == methodName) Scheduler.Stop(c);
    }
    public void StopAllCoroutines() => Scheduler.StopAll(this);

    // Calls a method of this script (public or private, no parameters) after `time` seconds of
    // game time; InvokeRepeating repeats it every `repeatRate` seconds.
    public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => Scheduler.CancelInvoke(this);
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal enum Wait { NextFrame, Seconds, EndOfFrame }
    internal readonly MonoBehaviour owner;
    internal readonly IEnumerator routine;
    internal readonly string name;
    internal bool done;
    internal Wait wait;
    internal int frame;
    internal double until;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
    {
        this.owner = owner; this.routine = routine; this.name = name;
    }
}

internal static class Scheduler
{
    class Timed
    {
        public MonoBehaviour owner;
        public MethodInfo method;
        public Action action;
        public double due;
        public float repeat;
        public bool cancelled;
    }

    static readonly List<Coroutine> running = new();
    static List<Coroutine> endOfFrame = new();
    static readonly List<Timed> timed = new();
    const double Epsilon = 1e-6;

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
    {
        if (routine == null) throw new NullReferenceException("routine is null");
        if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine(owner, routine, name);
        owner.routines.Add(c);
        running.Add(c);
        Step(c);
        return c;
    }

    // Runs the routine to its next yield and records what it waits for.
    static void Step(Coroutine c)
    {
        bool more;
        try { more = c.routine.MoveNext(); }
        catch (Exception e) { EngineHost.Report(e, "coroutine of " + c.owner.GetType().Name); more = false; }
        if (c.done) return;
        if (!more) { Stop(c); return; }
        c.frame = Time.frameCount;
        switch (c.routine.Current)
        {
            case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = Time.timeD + w.seconds; break;
            case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; endOfFrame.Add(c); break;
            // Anything else, including a yielded Coroutine or IEnumerator, waits only one frame in
            // this stub, unlike Unity, which runs a yielded IEnumerator as a nested coroutine and
            // waits until a yielded Coroutine has finished.
            default: c.wait = Coroutine.Wait.NextFrame; break;
        }
    }

    internal static void Stop(Coroutine c)
    {
        c.done = true;
        c.owner.routines.Remove(c);
    }

    internal static void StopAll(MonoBehaviour owner)
    {
        foreach (Coroutine c in owner.routines.ToArray()) Stop(c);
    }

    static bool OwnerGone(Coroutine c)
    {
        if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Stop(c); return true; }
        return false;
    }

    // After Update: routines waiting a frame or for their seconds.
    internal static void ResumeFrame()
    {
        foreach (Coroutine c in running.ToArray())
        {
            if (c.done || OwnerGone(c)) continue;
            bool ready = c.wait switch
            {
                Coroutine.Wait.NextFrame => Time.frameCount > c.frame,
                Coroutine.Wait.Seconds => Time.frameCount > c.frame && Time.timeD >= c.until - Epsilon,
                _ => false,
            };
            if (ready) Step(c);
        }
        running.RemoveAll(c => c.done);
    }

    // After LateUpdate: routines that yielded WaitForEndOfFrame before this point.
    internal static void ResumeEndOfFrame()
    {
        List<Coroutine> due = endOfFrame;
        endOfFrame = new List<Coroutine>();
        foreach (Coroutine c in due)
            if (!c.done && !OwnerGone(c)) Step(c);
    }

    internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
    {
        MethodInfo m = EngineHost.FindMethod(owner.GetType(), name, null, out object[] args);
        if (m == null)
        {
            Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
            return;
        }
        timed.Add(new Timed { owner = owner, method = m, due = Time.timeD + time, repeat = repeat });
    }

    internal static void Schedule(float delay, Action action) =>
        timed.Add(new Timed { action = action, due = Time.timeD + delay });

    internal static void CancelInvoke(MonoBehaviour owner)
    {
        foreach (Timed t in timed)
            if (t.owner == owner) t.cancelled = true;
    }

    // Due Invoke/InvokeRepeating calls and scheduled host events, earliest first, each at most
    // once per frame.
    internal static void RunTimed()
    {
        var due = timed.Where(t => !t.cancelled && t.due <= Time.timeD + Epsilon).OrderBy(t => t.due).ToList();
        foreach (Timed t in due)
        {
            if (t.cancelled) continue;
            if (t.action == null && t.owner.destroyed) { t.cancelled = true; continue; }
            if (t.repeat > 0) t.due += t.repeat; else t.cancelled = true;
            if (t.action != null)
            {
                try { t.action(); }
                catch (Exception e) { EngineHost.Report(e, "scheduled event"); }
            }
            else EngineHost.Call(t.owner, t.method, null);
        }
        timed.RemoveAll(t => t.cancelled);
    }

    internal static void Clear()
    {
        running.Clear();
        endOfFrame.Clear();
        timed.Clear();
    }
}
