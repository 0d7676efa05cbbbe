/*
 * Reads buff rows, each an id and a description, from "table/TableBuff" the first time inst is
 * used, and keeps them from then on.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableBuffInfo
{
    public int id;
    public string desc;
}

[System.Serializable]
public class TableBuffInfoList
{
    public List<TableBuffInfo> list;

    static TableBuffInfoList _inst;
    public static TableBuffInfoList inst
    {
        get
        {
            // The cache is never cleared, so later changes to the asset are not read again.
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableBuff");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableBuffInfoList>(text.text);
                else
                {
                    _inst = new TableBuffInfoList();
                    _inst.list = new List<TableBuffInfo>();
                }
            }
            return _inst;
        }
    }

}
