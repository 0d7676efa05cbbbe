/*
 * Instantiates boss prefabs by name from Monster/0D{name}/monster and remembers the latest
 * instance per name, so Dispose can destroy it immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// boss怪物工厂
public class ThingBossFactory : SingerObject<ThingBossFactory>
{
    //字典规格{怪物id（unique）,对应动画实例}
    Dictionary<string, GameObject> m_Dic;
    /// <summary>
    /// 工厂构造函数
    /// </summary>
    public ThingBossFactory()
    {
        m_Dic = new Dictionary<string, GameObject>();
    }
   
    /// <summary>
    ///  创建怪物的动画实例方法
    /// </summary>
    /// <param name="name">唯一的怪物名字</param>
    public GameObject CreateBoss(string name)
    {
        string path = string.Format("Monster/0D{0}/monster", name);
        GameObject go = GameObject.Instantiate<GameObject>(SingerObject<ResourcesMgr>.inst.Load<GameObject>(path));
        // Creating the same name again overwrites the entry, so Dispose reaches only the newest
        // instance.
        m_Dic[name] = go;
        return go;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    /// <param name="name">怪物名字</param>
    public void Dispose(string name)
    {
        // Names never created, or already disposed, are ignored.
        if (!m_Dic.ContainsKey(name))
            return;
        GameObject.DestroyImmediate(m_Dic[name]);
        m_Dic.Remove(name);
    }
}
