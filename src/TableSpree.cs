/*
 * Loads the spree rows from "table/TableSpree" on the first access to inst and keeps them. The
 * rows share the spin table's award_id, award_value and rate fields but use desc2 for their text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableSpree
{
    public int id;
    public int icon;
    public string desc2;
    public int award_id;
    public int award_value;
    public int rate;
}

[System.Serializable]
public class TableSpreeList
{
    public List<TableSpree> list;

    static TableSpreeList _inst;
    public static TableSpreeList inst
    {
        get
        {
            if (_inst == null)
            {
                // Only the JSON key desc2 fills the text field; a key named desc would be ignored.
                var text = Resources.Load<TextAsset>("table/TableSpree");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableSpreeList>(text.text);
                else
                {
                    _inst = new TableSpreeList();
                    _inst.list = new List<TableSpree>();
                }
            }
            return _inst;
        }
    }

}
