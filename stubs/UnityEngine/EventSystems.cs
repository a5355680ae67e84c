// Stand-in for Unity's UI event system (UnityEngine.EventSystems) and UnityEngine.Events, written
// for this project. Clicks come from the host (EngineHost.Click); an EventSystem component must be
// enabled on an active object for them to reach a button.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour { }

public class EventSystem : UIBehaviour
{
    // The first enabled EventSystem on an active scene object.
    public static EventSystem current
    {
        get
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is EventSystem e && e.enabled) return e;
            }
            return null;
        }
    }
}
