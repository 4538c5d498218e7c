/*
 * Lazily created registry that maps an event class and a string key to a multicast delegate.
 * Listeners for the same type and key are combined, and triggering invokes them all synchronously
 * with the given event. Removal deletes the key once its delegate becomes null. The type parameter
 * only selects the inner dictionary; TriggerListener does not check that e is a T.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventManager
{
    private static EventManager instance = null;

    /// <summary>
    /// The outer key is the event class and the inner key the listener name, for example
    /// BackstageEvent then "BaseOperation".
    /// </summary>
    private Dictionary<Type, Dictionary<string, eventCallBack>> dictionary;

    private EventManager()
    {
        dictionary = new Dictionary<Type, Dictionary<string, eventCallBack>>();
    }

    public static EventManager Instance()
    {
        if (instance == null)
        {
            instance = new EventManager();
        }
        return instance;
    }

    //注册事件监听 
    public void AddListener<T>(string key, eventCallBack callBack) where T : EventBase
    {
        Type type = typeof(T);

        if (!dictionary.ContainsKey(type))
        {
            dictionary[type] = new Dictionary<string, eventCallBack>();
        }

        if (dictionary[type].ContainsKey(key))
        {
            // Adding the same callback twice keeps both copies, so it fires twice per trigger.
            dictionary[type][key] += callBack;
        }
        else
        {
            dictionary[type][key] = callBack;
        }

    }

    //移除事件监听
    public bool RemoveListener<T>(string key, eventCallBack callBack) where T : EventBase
    {

        Type type = typeof(T);
        //判断字典中是否注册了对应的事件;
        if (!dictionary.ContainsKey(type))
        {
            return false;
        }

        if (dictionary[type].ContainsKey(key))
        {
            // Subtraction removes the last matching copy. A callback that was never added leaves
            // the delegate unchanged, yet true is still returned.
            dictionary[type][key] -= callBack;

            if (dictionary[type][key] == null)
            {
                dictionary[type].Remove(key);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    //触发事件
    public bool TriggerListener<T>(string key, EventBase e) where T : EventBase
    {
        Type type = typeof(T);

        //判断是否存在字典，不存在就直接返回false
        if (!dictionary.ContainsKey(type))
        {
            return false;
        }

        //存在指定事件就触发
        if (dictionary[type].ContainsKey(key))
        {
            // An exception in one listener stops the rest and propagates to the caller.
            dictionary[type][key](e);
            return true;
        }

        //没有指定事件
        else
        {
            return false;
        }
    }

    //判断事件是否存在
    public bool IsEventExist<T>(string key) where T : EventBase
    {
        Type type = typeof(T);

        if (!dictionary.ContainsKey(type))
        {
            return false;
        }

        if (!dictionary[type].ContainsKey(key))
        {
            return false;
        }
        return true;

    }

    public void ClearEventMgr()
    {
        // Drops every listener of every type, including those Init methods registered, without
        // calling any Over.
        dictionary.Clear();
    }


    public void DebugDic()
    {
        foreach (var i in dictionary)
        {
            foreach (var ii in i.Value)
            {
                Debug.Log(i.Key + " " + ii.Key + " " + ii.Value.GetInvocationList().Length);
            }

        }
    }
}
