using System;
using System.Collections.Generic;

/// <summary>
/// Named events: DispatchEvent calls every listener added for that name with the same argument type.
/// </summary>
public class EventDispatcher
{
    Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public void AddEventListener<T>(string eventName, Action<T> listener)
    {
        listeners[eventName] = Delegate.Combine(listeners.TryGetValue(eventName), listener);
    }

    public void DispatchEvent<T>(string eventName, T arg)
    {
        Action<T> listener = listeners.TryGetValue(eventName) as Action<T>;
        if (listener != null)
        {
            listener(arg);
        }
    }
}
