/*
 * Caches notice rows, each an id, a noticeCd number and text content, loaded from
 * "table/TableNotice" on the first use of inst.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableNotice
{
    public int id;
    public int noticeCd;
    public string content;
}

[System.Serializable]
public class TableNoticeList
{
    public List<TableNotice> list;

    static TableNoticeList _inst;
    public static TableNoticeList inst
    {
        get
        {
            if (_inst == null)
            {
                // A malformed asset makes JsonUtility throw, which leaves _inst null, so the next
                // access tries to load it again.
                var text = Resources.Load<TextAsset>("table/TableNotice");
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableNoticeList>(text.text);
                else
                {
                    _inst = new TableNoticeList();
                    _inst.list = new List<TableNotice>();
                }
            }
            return _inst;
        }
    }

}
