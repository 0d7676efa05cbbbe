/*
 * Routes string-keyed events to lists of Action<object> listeners. AddEvent skips null keys, null
 * listeners and a listener already on that key. DispatchEvent calls the key's listeners with one
 * parameter, ClearEvent drops one key and CleanEvent drops all keys. Every operation takes the
 * same lock.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 事件派发
/// </summary>
public class EventDispatcher : SingerObject<EventDispatcher>
{
    /// <summary>
    /// 事件列表
    /// </summary>
    private Dictionary<string, List<Action<object>>> events = new Dictionary<string, List<Action<object>>>();

    private object locker = new object();

    public void AddEvent(string key, Action<object> eve)
    {
        lock (locker)
        {
            if (key != null && eve != null)
            {
                if (!events.ContainsKey(key))
                {
                    events.Add(key, new List<Action<object>>());
                }
                // Duplicates are found by delegate equality, so a method group on the same target
                // is added once. RemoveEvent needs a delegate equal to the one added.
                if (!events[key].Contains(eve))
                {
                    events[key].Add(eve);
                }
            }
        }
    }

    public void RemoveEvent(string key, Action<object> eve)
    {
        lock (locker)
        {
            if (key != null && eve != null && events.ContainsKey(key) && events[key].Contains(eve))
            {
                // An emptied list stays under its key; only ClearEvent or CleanEvent remove keys.
                events[key].Remove(eve);
            }
        }
    }
    public void DispatchEvent(string key, object param = null)
    {
        // Listeners run while the lock is held, so another thread that adds, removes or dispatches
        // waits until every listener returns.
        lock (locker)
        {
            if (key != null && events.ContainsKey(key))
            {
                UtilsCollections.ListDoSomething(events[key], (eve, ind) =>
                {
                    if (eve != null)
                    {
                        eve(param);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Two parameters reach the listeners as one object[] in the order given.
    /// </summary>
    public void DispatchEvent(string key, object param1, object param2)
    {
        DispatchEvent(key, (object)new object[] { param1, param2 });
    }
    /// <summary>
    /// 清楚特定事件
    /// </summary>
    /// <param name="key"></param>
    public void ClearEvent(string key)
    {
        lock (locker)
        {
            if (key != null && events.ContainsKey(key))
            {
                events.Remove(key);
            }
        }
    }
    public void CleanEvent()
    {
        lock (locker)
        {
            events.Clear();
        }
    }
}
