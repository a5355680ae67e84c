// Stand-in for Unity's engine Animator, written for this project. There are no clips: the host
// declares the animation events the scripts need with AddEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    List<(string trigger, float seconds, string message)> events = new();

    // Host API: SetTrigger(trigger) or Play(trigger) sends `message` to this object after
    // `seconds` of game time (like an animation event at the end of the clip).
    public void AddEvent(string trigger, float seconds, string message) => events.Add((trigger, seconds, message));

    public void SetTrigger(string name) => Fire(name);

    // No trigger waits here: SetTrigger fires at once.
    public void ResetTrigger(string name) { }

    public void Play(string stateName) => Fire(stateName);

    // Events run only for an enabled animator on an active object, and are dropped if that is
    // no longer so when they fall due.
    void Fire(string name)
    {
        if (!enabled || go == null || !go.activeInHierarchy) return;
        foreach (var e in events)
        {
            if (e.trigger != name) continue;
            string message = e.message;
            EngineHost.Schedule(e.seconds, () =>
            {
                if (this && enabled && go.activeInHierarchy) go.SendMessage(message);
            });
        }
    }
}
