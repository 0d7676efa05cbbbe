/*
 * Stores small dictionaries and lists in PlayerPrefs, one string per key, and reads them back.
 * Saving writes each entry followed by '|', with key and value joined by ','. Reading splits on
 * '|' and drops the last piece, which is the empty remainder after the trailing separator. The
 * typed readers parse with TryParse, so unreadable text becomes 0, and a null or missing key gives
 * an empty collection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class UtilsTableData
{
    /// <summary>
    /// Entry separator that also ends every saved entry, which the readers rely on when they skip
    /// the final piece.
    /// </summary>
    private static char[] entrySeparator = new char[] { '|' };
    private static char[] keyValueSeparator = new char[] { ',' };

    public static Dictionary<string, string> GetStringStringDatasFromCache(string key)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (key == null) return dic;
        string str = PlayerPrefs.GetString(key, string.Empty);
        string[] split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            // Skips the last piece of the split. Example: "a,1|b,2|" splits into "a,1", "b,2" and
            // an empty string, and only the first two are read. An empty stored string gives one
            // empty piece and so an empty dictionary.
            if (ind != len-1)
            {
                string[] kv = s.Split(keyValueSeparator);
                // Only the first two comma pieces are used; an entry with no comma is ignored.
                if (kv.Length >= 2)
                {
                    // Add throws on a repeated key, whereas the int-keyed readers below overwrite
                    // it with the later value.
                    dic.Add(kv[0], kv[1]);
                }
            }
        });
        return dic;
    }
    public static Dictionary<int, int> GetIntIntDatasFromCache(string key)
    {
        var dic = new Dictionary<int, int>();
        if (key == null) return dic;
        var str = PlayerPrefs.GetString(key, string.Empty);
        var split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            if(ind != len -1)
            {
                var kv = s.Split(keyValueSeparator);
                if (kv.Length >= 2)
                {
                    int k = 0;
                    // A key or value that fails to parse becomes 0, so several bad keys collapse
                    // into the single key 0.
                    int.TryParse(kv[0], out k);
                    int v = 0;
                    int.TryParse(kv[1], out v);
                    dic[k] = v;
                }
            }
        });
        return dic;
    }

    public static Dictionary<int, string> GetIntStringDatasFromCache(string key)
    {
        var dic = new Dictionary<int, string>();
        if (key == null) return dic;
        var str = PlayerPrefs.GetString(key, string.Empty);
        var split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            if (ind != len - 1)
            {
                var kv = s.Split(keyValueSeparator);
                if (kv.Length >= 2)
                {
                    int k = 0;
                    int.TryParse(kv[0], out k);
                    dic[k] = kv[1];
                }
            }
        });
        return dic;
    }

    public static Dictionary<int, long> GetIntLongDatasFromCache(string key)
    {
        Dictionary<int, long> dic = new Dictionary<int, long>();
        if (key == null) return dic;
        string str = PlayerPrefs.GetString(key, string.Empty);
        string[] split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            if (ind != len - 1)
            {
                string[] kv = s.Split(keyValueSeparator);
                if (kv.Length >= 2)
                {
                    int k = 0;
                    int.TryParse(kv[0], out k);
                    long v = 0;
                    long.TryParse(kv[1], out v);
                    dic[k] = v;
                }
            }
        });
        return dic;
    }

    /// <summary>
    /// Writes each key and value through its string form. Example: {1:5, 2:7} can be saved as
    /// "1,5|2,7|", which GetIntIntDatasFromCache reads back as the same pairs.
    /// </summary>
    public static void SaveDatas<T1, T2>(string key, Dictionary<T1, T2> datas)
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        UtilsCollections.DicDoSomething<T1,T2>(datas, (k, v) =>
        {
            sb.AppendFormat("{0},{1}" + entrySeparator[0], k, v);
        });
        PlayerPrefs.SetString(key, sb.ToString());
    }

    /// <summary>
    /// Reads a list saved by SaveDatas&lt;T&gt;; each '|'-terminated piece is one element, so
    /// "3|8|" yields 3 and 8.
    /// </summary>
    public static List<int> GetIntListFromCache(string key)
    {
        List<int> list = new List<int>();
        if (key == null) return list;
        string str = PlayerPrefs.GetString(key, string.Empty);
        string[] split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            if(ind != len-1)
            {
                int k = 0;
                int.TryParse(s, out k);
                list.Add(k);
            }
        });
        return list;
    }

    public static List<long> GetLongListFromCache(string key)
    {
        List<long> list = new List<long>();
        if (key == null) return list;
        string str = PlayerPrefs.GetString(key, string.Empty);
        string[] split = str.Split(entrySeparator);
        var len = split.Length;
        UtilsCollections.ListDoSomething(split, (s, ind) =>
        {
            if (ind != len - 1)
            {
                long k = 0;
                long.TryParse(s, out k);
                list.Add(k);
            }
        });
        return list;
    }

    /// <summary>
    /// The lambda's first argument is the element and the second its index; only the element is
    /// written, followed by '|'.
    /// </summary>
    public static void SaveDatas<T>(string key, List<T> list)
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        UtilsCollections.ListDoSomething<T>(list, (k, v) =>
        {
            sb.AppendFormat("{0}" + entrySeparator[0], k);
        });
        PlayerPrefs.SetString(key, sb.ToString());
    }
}
