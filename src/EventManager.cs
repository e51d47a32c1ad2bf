using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: listeners start and stop listening by name, and a trigger calls every listener of
/// that name.
/// </summary>
public static class EventManager {
    static Dictionary<string, UnityAction> events = new Dictionary<string, UnityAction> ();

    public static void StartListening (string eventName, UnityAction listener) {
        UnityAction listeners;
        events.TryGetValue (eventName, out listeners);
        events [eventName] = listeners + listener;
    }

    public static void StopListening (string eventName, UnityAction listener) {
        UnityAction listeners;
        if (events.TryGetValue (eventName, out listeners)) {
            events [eventName] = listeners - listener;
        }
    }

    public static void TriggerEvent (string eventName) {
        UnityAction listeners;
        if (events.TryGetValue (eventName, out listeners) && listeners != null) {
            listeners ();
        }
    }
}
