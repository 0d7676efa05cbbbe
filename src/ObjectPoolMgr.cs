/*
 * Pools objects per type, keyed by the name from typeof(T).ToString(), with a queue of idle
 * objects and a list of those handed out. GetFromPool reuses an idle object or creates one, and
 * ReturnPool puts one back. ReturnAllObjes moves every handed-out object of a key back into the
 * idle queue, and CleanAllObjs forgets both collections for a key. The key follows the generic
 * argument, not the runtime type, so an object must be returned with the same T it was fetched
 * with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 重用查找，如果用字典查找，T比较慢
/// </summary>
public class ObjectPoolMgr : SingerObject<ObjectPoolMgr>
{
	private Dictionary<string, Queue<object>> pools = new Dictionary<string, Queue<object>>();
	private Dictionary<string, List<object>> useds = new Dictionary<string, List<object>>();

	/// <summary>
	/// 获取对象池的对象，如果对象池为空，那么创建新对象
	/// </summary>
	/// <returns>The from pool.</returns>
	public T GetFromPool<T>() where T : new()
	{
		string key = typeof(T).ToString();
		if (string.IsNullOrEmpty(key))
		{
			return default(T);
		}

		if (!pools.ContainsKey(key))
		{
			pools.Add(key, new Queue<object>());
			useds.Add(key, new List<object>());
		}

		if (pools[key].Count == 0)
		{
			//池子里没有对象，那么创建一个新的
			T obj = new T();
			useds[key].Add(obj);
			return obj;
		}
		else
		{
            // If the dequeued item cannot be cast to T, it is dropped and a fresh instance is
            // handed out instead.
            try
            {
                var tmp = (T)pools[key].Dequeue();
                useds[key].Add(tmp);
                return tmp;
            }
            catch (Exception)
            {
                var tmp = new T();
                useds[key].Add(tmp);
                return tmp;
            }
		}
	}

	/// <summary>
	/// 归还对象到对象池
	/// </summary>
	/// <param name="obj">Object.</param>
	public void ReturnPool<T>(T obj)
	{
		if (obj == null)
		{
			return;
		}
		string key = typeof(T).ToString();
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		if (!pools.ContainsKey(key))
		{
			pools.Add(key, new Queue<object>());
			useds.Add(key, new List<object>());
		}

		// The Contains check keeps an object from being queued twice when it is returned more than
		// once.
		if(!pools[key].Contains(obj))
		{
			pools[key].Enqueue(obj);
		}

		if(useds[key].Contains(obj))
		{
			useds[key].Remove(obj);
		}
	}

	public void ReturnAllObjes<T>()
	{
		string key = typeof(T).ToString();
		ReturnAllObjes(key);
	}

	public void ReturnAllObjes(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			Debug.LogError("key == null");
			return;
		}

		if (!pools.ContainsKey(key))
		{
			return;
		}

		UtilsCollections.ListDoSomething(useds[key], (obj, ind) => {
			if (obj != null && !pools[key].Contains(obj))
			{
				pools[key].Enqueue(obj);
			}
		});

		useds[key].Clear();
	}


	public void CleanAllObjs<T>()
	{
		string key = typeof(T).ToString();
		CleanAllObjs(key);
	}

	public void CleanAllObjs(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			Debug.LogError("key == null");
			return;
		}

		if (!pools.ContainsKey(key))
		{
			return;
		}

		pools.Remove(key);
		useds.Remove(key);
	}
}
