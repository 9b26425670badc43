using System;
using System.Collections.Generic;

/// <summary>
/// Keeps one multicast delegate per event key, so callers can subscribe to, clear and fire events
/// by key. Awake must run before any other call, because the dictionary is created there.
/// </summary>
public class EventManage : BaseManage<EventManage>
{

    private Dictionary<EventKey, Action<object>> eventDictionary;



    public EventManage() { }
    public void Awake()
    {
        eventDictionary = new Dictionary<EventKey, Action<object>>();
    }

    public void AddEventListener(EventKey key, Action<object> action)
    {
        if (eventDictionary.ContainsKey(key))
        {
            // Adding the same handler twice chains it twice, so it runs twice per event.
            eventDictionary[key] += action;
        }
        else
        {
            eventDictionary.Add(key, action);
        }

    }

    public void clearEventListener(EventKey key)
    {
        if (eventDictionary.ContainsKey(key))
        {
            eventDictionary[key] = null;
            // All handlers for the key go at once, and a missing key is ignored.
            eventDictionary.Remove(key);
        }

    }


    /// <summary>
    /// 调用事件命令
    /// </summary>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public void InvokeEvent(EventKey key, object obj)
    {
        if (eventDictionary.ContainsKey(key))
        {

            // Keys that were never registered are skipped silently. Handlers run in the order they
            // were added.
            eventDictionary[key](obj);

        }


    }

}
