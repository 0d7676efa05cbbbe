/*
 * Loads diamond price rows from "table/TableDiamondsExpend" on the first use of inst and caches
 * them. Each row carries one int per feature.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableDiamondsExpend
{
    /// <summary>
    /// Field names, spelling included, must match the JSON keys, because JsonUtility maps by name;
    /// a renamed field silently stays 0.
    /// </summary>
    public int diamonds_LuckySpin;
    public int dimands_OfflineEarnings;
    public int diamonds_Buff;
    public int diamonds_Spree;
    public int diamonds_ShopFreeUpgrade;
    public int diamones_Victory;
}

[System.Serializable]
public class TableDiamondsExpendList
{
    public List<TableDiamondsExpend> list;

    static TableDiamondsExpendList _inst;
    public static TableDiamondsExpendList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableDiamondsExpend");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableDiamondsExpendList>(text.text);
                else
                {
                    _inst = new TableDiamondsExpendList();
                    _inst.list = new List<TableDiamondsExpend>();
                }
            }
            return _inst;
        }
    }

}
