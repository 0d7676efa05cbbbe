/*
 * Caches the rows of "table/TableFullScreen", each an id and a panel name, which are loaded on the
 * first access to inst.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableFullScreen
{
    public int id;
    public string panel_Name;
}

[System.Serializable]
public class TableFullScreenList
{
    public List<TableFullScreen> list;

    static TableFullScreenList _inst;
    public static TableFullScreenList inst
    {
        get
        {
            if (_inst == null)
            {
                // If the asset is missing or its text is empty, inst still returns an object with
                // an empty list, so callers can loop over it without a null check.
                var text = Resources.Load<TextAsset>("table/TableFullScreen");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableFullScreenList>(text.text);
                else
                {
                    _inst = new TableFullScreenList();
                    _inst.list = new List<TableFullScreen>();
                }
            }
            return _inst;
        }
    }

}
