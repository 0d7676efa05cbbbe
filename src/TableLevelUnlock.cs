/*
 * Reads level unlock rows (id, description, value and icon number) from "table/TableLevelUnlock"
 * the first time inst is read, then returns the cached copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableLevelUnlock
{
    public int id;
    public string desc;
    public int value;
    public int icon;
}

[System.Serializable]
public class TableLevelUnlockList
{
    public List<TableLevelUnlock> list;

    static TableLevelUnlockList _inst;
    public static TableLevelUnlockList inst
    {
        get
        {
            if (_inst == null)
            {
                // Resources.Load returns null when the asset is absent, and the next check turns
                // that into an empty list.
                var text = Resources.Load<TextAsset>("table/TableLevelUnlock");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableLevelUnlockList>(text.text);
                else
                {
                    _inst = new TableLevelUnlockList();
                    _inst.list = new List<TableLevelUnlock>();
                }
            }
            return _inst;
        }
    }

}
