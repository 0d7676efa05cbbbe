/*
 * Loads assets by path. It tries the built-in Resources folder first, then an asset bundle file at
 * the same relative path under persistentDataPath/resources, and by default returns an
 * instantiated copy. LoadText reads a TextAsset the same way and falls back to the given default.
 */
using System;
using System.IO;
using UnityEngine;

public class ResourcesMgr : SingerObject<ResourcesMgr>
{
    public T Load<T>(string path, bool getClone = true) where T : UnityEngine.Object
    {
        var t = Resources.Load<T>(path);
        Debug.LogWarning("Res路径：" + path);
        if (t == null)
        {
            t = LoadAb<T>(path);
        }
        if (t == null)
            return null;

        if (getClone)
            t = UnityEngine.Object.Instantiate(t);
        return t;
    }

    public string LoadText(string path, string defaultValue = null)
    {
        var obj = Load<TextAsset>(path);
        if (obj != null)
            return obj.text;
        return defaultValue;
    }

    public void GC()
    {
        Resources.UnloadUnusedAssets();
    }

    T LoadAb<T>(string path) where T : UnityEngine.Object
    {
        Debug.LogWarning("ab路径：" + string.Format("{0}/resources/{1}", Application.persistentDataPath, path));
        var ab = AssetBundle.LoadFromFile(string.Format("{0}/resources/{1}", Application.persistentDataPath, path));
        if (ab != null)
        {
            var asset = ab.LoadAsset<T>(Path.GetFileName(path));
            // Unloading with false frees the bundle but keeps the already loaded asset usable by
            // the caller.
            ab.Unload(false);
            return asset;
        }
        return null;
    }
}
