/*
 * Pools inactive GameObjects by string key. One pair of methods keys by the component type's name,
 * and another pair takes an explicit key for plain GameObjects. Each key has a queue of idle
 * objects in pools and a list of handed-out objects in useds; both entries are created together
 * and removed together. Getting an object dequeues or clones one and records it in useds, and
 * returning it enqueues and deactivates it. ReturnAllObjes and CleanAllObjs act on a whole key at
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPoolMgr : SingerMonoObject<GameObjectPoolMgr>
{
    /// <summary>
    /// Idle objects per key, waiting to be reused; each got here through a return method, which
    /// also deactivated it.
    /// </summary>
    Dictionary<string, Queue<GameObject>> pools = new Dictionary<string, Queue<GameObject>>();
    /// <summary>
    /// Objects handed out per key and not yet returned, which ReturnAllObjes uses to reclaim them
    /// in one pass.
    /// </summary>
    Dictionary<string, List<GameObject>> useds = new Dictionary<string, List<GameObject>>();
    public T GetFromPool<T>(T sources) where T : MonoBehaviour
    {
        // The key is the full type name of T, so every source of the same component type shares
        // one queue, even when the sources are different prefabs.
        string key = typeof(T).ToString();
        if (string.IsNullOrEmpty(key) || sources == null)
        {
            return null;
        }
        if (!pools.ContainsKey(key))
        {
            pools.Add(key, new Queue<GameObject>());
            useds.Add(key, new List<GameObject>());
        }

        // When the queue is empty, the given source is cloned, activated and tracked as in use;
        // the clone only enters the queue once it is returned.
        if (pools[key].Count == 0)
        {
            var newObj = sources.gameObject.Clone(false);
            UtilsGameObject.SetActive(newObj, true);
            useds[key].Add(newObj);
            return newObj.GetComponent<T>();
        }
        try
        {
            var obj = pools[key].Dequeue();
         
            UtilsGameObject.SetActive(obj, true);
            if (obj != null)
            {

                useds[key].Add(obj);
            
                return obj.GetComponent<T>();
            }


            else
            {
                // A null entry is dropped and the lookup is retried, which ends at the latest when
                // the queue is empty and a clone is made.
                return GetFromPool(sources);
            }
        }
        catch (Exception)
        {
            // Any exception during dequeue or activation makes the call return null instead of a
            // component.
            return null;
        }

    }

    public void ReturnPool<T>(T obj) where T : MonoBehaviour
    {

        if (obj == null)
        {
            return;
        }
        string key = typeof(T).ToString();
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("key == null");
            return;
        }
        if (!pools.ContainsKey(key))
        {
            pools.Add(key, new Queue<GameObject>());
            useds.Add(key, new List<GameObject>());
        }

        var go = obj.gameObject;

        // The Contains check stops a double return from enqueuing the same object twice, which
        // would later hand it to two callers.
        if (!pools[key].Contains(go))
        {
            pools[key].Enqueue(go);
        }

        if (useds[key].Contains(go))
        {
            useds[key].Remove(go);
        }
        UtilsGameObject.SetActive(go, false);
    }


    public GameObject GetGameObjectFromPool(GameObject source, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("key == null");
            // Without a key the object cannot be tracked, so a fresh clone is returned that
            // neither dictionary records.
            return source.Clone(false);
        }
        if (!pools.ContainsKey(key))
        {
            pools.Add(key, new Queue<GameObject>());
            useds.Add(key, new List<GameObject>());
        }

        if (pools[key].Count == 0)
        {
            var newObj = source.Clone(false);
            UtilsGameObject.SetActive(newObj, true);
            useds[key].Add(newObj);
            return newObj;
        }
        try
        {
            var obj = pools[key].Dequeue();
         

            UtilsGameObject.SetActive(obj, true);
            if (obj != null)
            {

                useds[key].Add(obj);
              
                return obj;
            }


            else
            {
                return GetGameObjectFromPool(source, key);
            }
        }
        catch (Exception)
        {
            return null;
        }




    }

    public void ReturnGameObjectPool(GameObject obj, string key)
    {

        if (obj == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(key))
        {
            Debug.LogError("key == null");
            return;
        }
        if (!pools.ContainsKey(key))
        {
            pools.Add(key, new Queue<GameObject>());
            useds.Add(key, new List<GameObject>());
        }

        var go = obj.gameObject;

        if (!pools[key].Contains(go))
        {
            pools[key].Enqueue(go);
        }

        if (useds[key].Contains(go))
        {
            useds[key].Remove(go);
        }
       UtilsGameObject.SetActive(go, false);
    }

    /// <summary>
    /// 返还对应池子中使用中的对象
    /// </summary>
    public void ReturnAllObjes<T>() where T : MonoBehaviour
    {
        string key = typeof(T).ToString();
        ReturnAllObjes(key);
    }
    /// <summary>
    /// 返还对应池子中使用中的对象
    /// </summary>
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
        // Objects already destroyed compare equal to null and are skipped; the rest are queued and
        // deactivated unless they are already in the queue.
        useds[key].ListDoSomething((obj, ind) =>
        {

            if (obj != null)
            {
                if (!pools[key].Contains(obj))
                {
                    pools[key].Enqueue(obj);
                    UtilsGameObject.SetActive(obj, false);
                }

            }
        });
        // Cleared after the pass, so once all objects are returned the in-use list is empty.
        useds[key].Clear();
    }

    /// <summary>
    /// 清除对应池子
    /// </summary>
    public void CleanAllObjs<T>() where T : MonoBehaviour
    {
        string key = typeof(T).ToString();
        CleanAllObjs(key);
    }
    /// <summary>
    /// 清除对应池子
    /// </summary>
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
        // Only the bookkeeping is dropped and nothing is destroyed here, so the key's GameObjects
        // stay in the scene but are no longer reused.
        pools.Remove(key);
        useds.Remove(key);
    }
}
