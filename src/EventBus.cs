/*
 * Keeps a list of handlers per event name. Emit calls them in the order they were added. Adding a
 * handler twice makes it run twice, and RemoveListener drops one occurrence. Emitting or removing
 * an unknown name does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events with one object payload. A handler may remove itself while the event is emitted.
/// </summary>
public class EventBus
{
    private static EventBus instance;

    private Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public static EventBus GetInstance()
    {
        if (instance == null)
        {
            instance = new EventBus();
        }
        return instance;
    }

    public void AddListener(string name, Action<object> handler)
    {
        if (!listeners.ContainsKey(name))
        {
            listeners[name] = new List<Action<object>>();
        }
        listeners[name].Add(handler);
    }

    public void RemoveListener(string name, Action<object> handler)
    {
        if (listeners.ContainsKey(name))
        {
            listeners[name].Remove(handler);
        }
    }

    public void Emit(string name, object param)
    {
        if (listeners.ContainsKey(name))
        {
            // The loop runs on a copy, so handlers added or removed during this emit do not change
            // the current pass.
            foreach (Action<object> handler in listeners[name].ToArray())
            {
                handler(param);
            }
        }
    }
}
