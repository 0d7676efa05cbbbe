/*
 * Keeps downloaded picture bytes as files in a folder under persistentDataPath, with a
 * key-to-file-name map that Init loads and Save writes back only after an Add. Add stores the
 * bytes under a file name made from the key by StringExtention.Replace. GetPicture returns the
 * bytes, or null when the key or the file is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PictureCache : SingerObject<PictureCache>
{
    private bool IsDataChange = false;
    public Dictionary<string, string> _pirctures;
    private string CacheName = Application.persistentDataPath + "/" + "_RankPicture";

	public void Init(){
        IsDataChange = false;
        if (!Directory.Exists(CacheName))
            Directory.CreateDirectory(CacheName);
        _pirctures = UtilsTableData.GetStringStringDatasFromCache(CacheName);
	}

    public bool Save()
    {
        if (IsDataChange == true)
        {
            UtilsTableData.SaveDatas<string, string>(CacheName, _pirctures);
            return true;
        }
        return false;
    }

   
    public void Add(string _key, byte[] _data)
    {
        string value = StringExtention.Replace(_key);
        IsDataChange = true;
        _pirctures[_key] = value;
        // An existing file with the same name is kept, so a later Add with new bytes does not
        // overwrite it.
        if (!File.Exists(CacheName + "/" + value + ".byte"))
        {
            FileStream fs = File.Create(CacheName + "/" + value + ".byte");
            fs.Close();
            File.WriteAllBytes(CacheName + "/" + value + ".byte", _data);
        }
    }

    public byte[] GetPicture(string _key)
    {
        if (_pirctures.ContainsKey(_key) && File.Exists(CacheName + "/" + _pirctures[_key] + ".byte"))
        {
            return File.ReadAllBytes(CacheName + "/" + _pirctures[_key] + ".byte");
        }
        return null;
    }
}
