/*
 * Loads name, description and tip rows from "table/TableDescription" into a cached list on the
 * first use of inst.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableDescription
{
    public int id;
    public string name;
    public string desc;

    /// <summary>
    /// tipsBg and tipsId are plain ints taken straight from the JSON; a row without them reads them
    /// as 0.
    /// </summary>
    public int tipsBg;
    public int tipsId;
}

[System.Serializable]
public class TableDescriptionList
{
    public List<TableDescription> list;

    static TableDescriptionList _inst;
    public static TableDescriptionList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableDescription");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableDescriptionList>(text.text);
                else
                {
                    _inst = new TableDescriptionList();
                    _inst.list = new List<TableDescription>();
                }
            }
            return _inst;
        }
    }

}
