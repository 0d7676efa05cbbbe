/*
 * Null-tolerant loops and look-ups over lists, arrays and dictionaries, callable statically or as
 * extensions. Lists are walked by index, so a callback may write list[ind]; a missing collection,
 * index or key gives nothing to do or the default value.
 */
using System;
using System.Collections.Generic;

public static class UtilsCollections
{
    public static void ListDoSomething<T>(this IList<T> list, Action<T, int> action)
    {
        if (list == null || action == null)
            return;
        for (int i = 0; i < list.Count; i++)
            action(list[i], i);
    }

    public static void DicDoSomething<K, V>(this Dictionary<K, V> dic, Action<K, V> action)
    {
        if (dic == null || action == null)
            return;
        foreach (var kv in dic)
            action(kv.Key, kv.Value);
    }

    public static T GetByIndex<T>(this IList<T> list, int index)
    {
        if (list == null || index < 0 || index >= list.Count)
            return default(T);
        return list[index];
    }

    public static V GetByKey<K, V>(this Dictionary<K, V> dic, K key)
    {
        V value;
        if (dic == null || key == null || !dic.TryGetValue(key, out value))
            return default(V);
        return value;
    }
}
