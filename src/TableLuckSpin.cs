/*
 * Loads the lucky spin rows from "table/TableLuckSpin" once and caches them in inst. Each row
 * gives an award id, an award amount and a rate.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableLuckSpin
{
    public int id;
    public int icon;
    public string desc;
    public int award_id;
    public int award_value;
    /// <summary>
    /// rate is read as a raw integer; nothing here normalises the rates or checks that they add up
    /// to any total.
    /// </summary>
    public int rate;
}

[System.Serializable]
public class TableLuckSpinList
{
    public List<TableLuckSpin> list;

    static TableLuckSpinList _inst;
    public static TableLuckSpinList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableLuckSpin");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableLuckSpinList>(text.text);
                else
                {
                    _inst = new TableLuckSpinList();
                    _inst.list = new List<TableLuckSpin>();
                }
            }
            return _inst;
        }
    }

}
