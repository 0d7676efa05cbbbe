/*
 * Loads the guide step rows from "table/TableGuide" once, on the first access to inst, and keeps
 * them cached.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableGuide
{
    /// <summary>
    /// Trigger and handle values are text, and each step carries integer flags. A key missing from
    /// a row leaves that field at its default.
    /// </summary>
    public int id;
    public int trigger_type;
    public int handle_type;
    public string trigger_value1;
    public string trigger_value2;
    public string handle_value1;
    public string handle_value2;
    public int can_skip;
    public int step_id;
    public int breakBack;
}

[System.Serializable]
public class TableGuideList
{
    public List<TableGuide> list;

    static TableGuideList _inst;
    public static TableGuideList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableGuide");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableGuideList>(text.text);
                else
                {
                    _inst = new TableGuideList();
                    _inst.list = new List<TableGuide>();
                }
            }
            return _inst;
        }
    }

}
