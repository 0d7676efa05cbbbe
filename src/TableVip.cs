/*
 * Loads VIP rows from "table/TableVip" on the first access to inst and caches them. In this table,
 * icon is text rather than a number.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableVip
{
    public int id;
    public string desc;
    public int value;
    public string icon;
}

[System.Serializable]
public class TableVipList
{
    public List<TableVip> list;

    static TableVipList _inst;
    public static TableVipList inst
    {
        get
        {
            if (_inst == null)
            {
                // Loading is not repeated: once _inst is set, even to the empty fallback, the
                // asset is never read again.
                var text = Resources.Load<TextAsset>("table/TableVip");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableVipList>(text.text);
                else
                {
                    _inst = new TableVipList();
                    _inst.list = new List<TableVip>();
                }
            }
            return _inst;
        }
    }

}
