/*
 * Runs merge animations from pooled copies of one source object, one per data key. Init stores the
 * hidden source and the parent for new copies, defaulting to the source's own parent. PlayEffect
 * restarts the component already tracked for a key, or takes a new one from the pool. When an
 * animation ends, RemoveEff signals the end, forgets the key and returns the object to the pool;
 * ExcuteEnd raises OnCombineEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 合成管理类
/// </summary>
public class CombineManager : SingerObject<CombineManager>
{
    Transform parent;
    GameObject sources;

    public Action<int, int> OnCombineEnd;      //合成动画结束

    //key为存储的Index,值CombineComponent
    Dictionary<int, CombineComponent> usedIndex = new Dictionary<int, CombineComponent>();

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_parent">父容器</param>
    /// <param name="_sources">原始object,可以反射出整个树</param>
    public void Init(GameObject _sources, Transform _parent = null)
    {

        // The source is deactivated so the template itself is never shown.
        UtilsGameObject.SetActive(_sources, false);
        parent = _parent;
        sources = _sources;
        if (parent == null && sources != null)
        {
            parent = sources.transform.parent;
        }
    }

    /// <summary>
    /// 播放合成动画
    /// </summary>
    /// <param name="pos">合成位置</param>
    /// <param name="data">合成所需数据</param>
    public void PlayEffect(Vector3 pos, int data, int lId, int rId, int _sceneIndex)
    {
        //如果usedIndex中存在index就不产生了
        CombineComponent component;
        // A second merge on the same key restarts the running animation instead of adding another.
        if (usedIndex.ContainsKey(data))
        {
            component = usedIndex[data];
        }
        else
        {
            component = GetComponent();
            usedIndex[data] = component;
        }
        component.PlayEffect(pos, data, lId, rId, _sceneIndex);
    }

    /// <summary>
    /// 清空正在使用的合成特效记录
    /// </summary>
    public void RemoveAllEff()
    {
        // This only forgets the tracking; components are neither ended nor pooled, so a later
        // RemoveEff finds no key and does nothing.
        usedIndex.Clear();
    }

    /// <summary>
    /// 移除合成特效
    /// </summary>
    /// <param name="index"></param>
    public void RemoveEff(int index)
    {
        if (usedIndex.ContainsKey(index))
        {
            CombineComponent component = usedIndex[index];
            // The end is signalled while the component is still active, before it goes back to the
            // pool.
            component.ExcuteEnd();
            usedIndex.Remove(index);
            returnPool(component);
        }
    }

    /// <summary>
    /// 实例化合成特效
    /// </summary>
    /// <returns></returns>
    CombineComponent GetComponent()
    {
        GameObject go = SingerMonoObject<GameObjectPoolMgr>.inst.GetGameObjectFromPool(sources, "CombineEffectComponent");
        // Only parentless objects are attached, so a pooled copy keeps whatever parent it already
        // had.
        if (go.transform.parent == null)
        {
            UtilsGameObject.SetParent(go, parent.gameObject, true);
        }
        return go.GetComponent<CombineComponent>();
    }

    public void returnPool(CombineComponent com)
    {
        // Uses the same pool key as GetComponent, so returned objects are handed out again.
        SingerMonoObject<GameObjectPoolMgr>.inst.ReturnGameObjectPool(com.gameObject, "CombineEffectComponent");
    }

    public void ExcuteEnd(int ind, int j)
    {
        UtilsEvent.Excute(OnCombineEnd, ind, j);
    }
}
