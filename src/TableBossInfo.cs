/*
 * Holds boss rows that are read once from "table/TableBoss" and cached in inst. hp and skill_point
 * are kept as text, each beside its own unit field, so they are not limited to int range.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableBossInfo
{
    public string name;
    public int lvl;
    public string hp;
    public string hp_unit;
    public int iconID;
    public string skill_point;
    public string skill_point_unit;
    public int pass_time;
}

[System.Serializable]
public class TableBossInfoList
{
    public List<TableBossInfo> list;

    static TableBossInfoList _inst;
    public static TableBossInfoList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableBoss");
                // JsonUtility needs the asset to be an object with a "list" array; it does not
                // parse a bare top-level array.
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableBossInfoList>(text.text);
                else
                {
                    _inst = new TableBossInfoList();
                    _inst.list = new List<TableBossInfo>();
                }
            }
            return _inst;
        }
    }

}
