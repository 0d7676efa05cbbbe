/*
 * Lazy per-type MonoBehaviour singleton: the first read of inst creates a GameObject named after T
 * and adds a T component to it.
 */
using UnityEngine;
/// <summary>
/// mono单利
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingerMonoObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _inst;
    public static T inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = new GameObject(typeof(T).ToString());
                _inst = go.AddComponent<T>();
            }
            return _inst;
        }
    }
}
