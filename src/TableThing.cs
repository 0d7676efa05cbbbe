/*
 * Caches rows from "table/TableThing", loaded lazily through inst; each row mixes ints, texts and
 * a float atk_cd.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TableThing
{
    public int id;
    public string name;
    public string desc;
    public int diamond_coin;
    public int new_thing_lvl;
    /// <summary>
    /// atk_cd is the only float field here, so the JSON can give it a fractional value.
    /// </summary>
    public float atk_cd;
    public int display_Atk;
    public int display_Speed;
    public int gameScene_AdsUpgradeLv;
}

[System.Serializable]
public class TableThingList
{
    public List<TableThing> list;

    static TableThingList _inst;
    public static TableThingList inst
    {
        get
        {
            if (_inst == null)
            {
                var text = Resources.Load<TextAsset>("table/TableThing");
                // Parsing happens once, and later reads of inst return the same list object, so
                // any edit to it is seen by every caller.
                if (text != null && string.IsNullOrEmpty(text.text) == false)
                    _inst = JsonUtility.FromJson<TableThingList>(text.text);
                else
                {
                    _inst = new TableThingList();
                    _inst.list = new List<TableThing>();
                }
            }
            return _inst;
        }
    }

}
