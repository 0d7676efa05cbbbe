/*
 * Loads rows from "table/TableUnlockBattlefieldGrid" on the first use of inst and caches them.
 * Each row pairs a battlefieldGridCount with a coin count and unit, both kept as text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableUnlockBattlefieldGrid
{
    /// <summary>
    /// Rows carry no id, so callers find a row by its position in list or by battlefieldGridCount.
    /// </summary>
    public int battlefieldGridCount;
    public string coinCount;
    public string unit;
}

[System.Serializable]
public class TableUnlockBattlefieldGridList
{
    public List<TableUnlockBattlefieldGrid> list;

    static TableUnlockBattlefieldGridList _inst;
    public static TableUnlockBattlefieldGridList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableUnlockBattlefieldGrid");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableUnlockBattlefieldGridList>(text.text);
                else
                {
                    _inst = new TableUnlockBattlefieldGridList();
                    _inst.list = new List<TableUnlockBattlefieldGrid>();
                }
            }
            return _inst;
        }
    }

}
