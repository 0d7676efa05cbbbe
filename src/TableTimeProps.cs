/*
 * Loads timed prop rows from "table/TableTimeProps" once, on the first read of inst, and keeps the
 * parsed list for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableTimeProps
{
    public int id;
    public int icon;
    public string desc;
    public int diamonds_TimeProps;
    public int getTimes;
}

[System.Serializable]
public class TableTimePropsList
{
    public List<TableTimeProps> list;

    static TableTimePropsList _inst;
    public static TableTimePropsList inst
    {
        get
        {
            // The null test makes loading lazy. Both a missing asset and empty text fall back to
            // an empty list.
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableTimeProps");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableTimePropsList>(text.text);
                else
                {
                    _inst = new TableTimePropsList();
                    _inst.list = new List<TableTimeProps>();
                }
            }
            return _inst;
        }
    }

}
