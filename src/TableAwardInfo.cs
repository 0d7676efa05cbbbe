/*
 * Loads the award table from Resources at "table/TableAward" on the first access to inst and
 * caches it. Each row holds an id and two texts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableAwardInfo
{
    public int id;
    public string desc1;
    public string desc2;
}

[System.Serializable]
public class TableAwardInfoList
{
    public List<TableAwardInfo> list;

    static TableAwardInfoList _inst;
    public static TableAwardInfoList inst
    {
        get
        {
            if (_inst == null)
            {
                // A missing or empty asset yields an empty list rather than null, while malformed
                // JSON makes JsonUtility throw.
                var text = Resources.Load<TextAsset>("table/TableAward");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableAwardInfoList>(text.text);
                else
                {
                    _inst = new TableAwardInfoList();
                    _inst.list = new List<TableAwardInfo>();
                }
            }
            return _inst;
        }
    }

}
