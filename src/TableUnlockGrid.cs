/*
 * Caches the lvl/count rows of "table/TableUnlockGrid", which are loaded on the first access to
 * inst.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableUnlockGrid
{
    /// <summary>
    /// Rows are kept in file order; nothing sorts them by lvl or rejects duplicate levels.
    /// </summary>
    public int lvl;
    public int count;
}

[System.Serializable]
public class TableUnlockGridList
{
    public List<TableUnlockGrid> list;

    static TableUnlockGridList _inst;
    public static TableUnlockGridList inst
    {
        get
        {
            if (_inst == null)
            {
                // An absent or empty asset gives an empty list instead of null.
                var text = Resources.Load<TextAsset>("table/TableUnlockGrid");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableUnlockGridList>(text.text);
                else
                {
                    _inst = new TableUnlockGridList();
                    _inst.list = new List<TableUnlockGrid>();
                }
            }
            return _inst;
        }
    }

}
