/*
 * Loads item entries with an id, name and description from a JSON table in Resources on first use
 * and keeps the result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 神兽介绍的东西
/// </summary>
[System.Serializable]
public class ItemInfo {

    public int id;
    public string name;
    public string desc; 
}

/// <summary>
/// 神兽相关的数据列表
/// </summary>
[System.Serializable]
public class ItemInfoList
{
    public List<ItemInfo> list;

    static ItemInfoList _inst;

    public static ItemInfoList inst
    {
        get {

            if (_inst == null)
            {
                // A missing or empty asset gives an empty list, and that fallback is cached too,
                // so the asset is not loaded again.
                TextAsset ta = Resources.Load<TextAsset>("table/Item");

                if (ta != null && !string.IsNullOrEmpty(ta.text))
                {
                    // JsonUtility needs the JSON to have a "list" array whose objects use the
                    // ItemInfo field names.
                    _inst = JsonUtility.FromJson<ItemInfoList>(ta.text);
                }
                else
                {
                    _inst = new ItemInfoList();

                    _inst.list = new List<ItemInfo>();
                }
            }

            return _inst;
        }
    }

}
