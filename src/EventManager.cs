using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : SingletonCO<EventManager>
{
    private Dictionary<string, UnityEvent> _events = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        if (!Instance._events.TryGetValue(eventName, out UnityEvent thisEvent))
        {
            thisEvent = new UnityEvent();
            Instance._events.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    /// <summary>
    /// Calls every listener of the event; a name that nobody listens to does nothing.
    /// </summary>
    public static void TriggerEvent(string eventName)
    {
        if (Instance._events.TryGetValue(eventName, out UnityEvent thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
