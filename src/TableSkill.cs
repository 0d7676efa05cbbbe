/*
 * Loads skill rows from "table/TableSkill" the first time inst is read, and caches them. Each row
 * pairs a text moneyValue and unit with an int value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableSkill
{
    public int id;
    public string name;
    public string desc;
    public int moneyType;
    public string moneyValue;
    public int value;
    public string unit;
}

[System.Serializable]
public class TableSkillList
{
    public List<TableSkill> list;

    static TableSkillList _inst;
    public static TableSkillList inst
    {
        get
        {
            if (_inst == null)
            {
                // The path is relative to a Resources folder and has no file extension.
                var text = Resources.Load<TextAsset>("table/TableSkill");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableSkillList>(text.text);
                else
                {
                    _inst = new TableSkillList();
                    _inst.list = new List<TableSkill>();
                }
            }
            return _inst;
        }
    }

}
