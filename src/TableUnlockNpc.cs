/*
 * Loads lvl/count rows from "table/TableUnlockNpc" once through inst and caches them; the layout
 * is the same as the grid unlock table.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableUnlockNpc
{
    public int lvl;
    public int count;
}

[System.Serializable]
public class TableUnlockNpcList
{
    public List<TableUnlockNpc> list;

    static TableUnlockNpcList _inst;
    public static TableUnlockNpcList inst
    {
        get
        {
            if (_inst == null)
            {
                // _inst is set only after a successful parse or the fallback, so a parse that
                // throws leaves it null, and the load is retried on the next access.
                var text = Resources.Load<TextAsset>("table/TableUnlockNpc");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableUnlockNpcList>(text.text);
                else
                {
                    _inst = new TableUnlockNpcList();
                    _inst.list = new List<TableUnlockNpc>();
                }
            }
            return _inst;
        }
    }

}
