/*
 * Spawns explosion effects from prefabs at path plus id, pooled per id under the key "bown" plus
 * id, parented to the transform given to Init and drawn at its depth. Init must run before
 * GetBown, because parent is used without a check. Every id requested is remembered, so
 * ReturnEffectsToPool can recall all live instances of each kind at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BownMgr : SingerObject<BownMgr>
{

    string path = "Bowns/bown";
    Transform parent;
    int effDepth;

    /// <summary>
    /// Ids requested so far; nothing clears it, so it only grows with each new id.
    /// </summary>
    List<int> ids = new List<int>(); 

    public void Init(Transform _parent, int _effDepth)
    {
        this.parent = _parent;
        this.effDepth = _effDepth;
    
    }


    public GameObject GetBown(int id, Vector3 pos, bool isLocal = true)
    {
        // The id is recorded before the pool lookup, so an id with no prefab is still kept here.
        if (!ids.Contains(id))
        {
            ids.Add(id);
        }

        GameObject source = GetSource(id);
        GameObject result = SingerMonoObject<GameObjectPoolMgr>.inst.GetGameObjectFromPool(source, "bown" + id);
        // With no object for this id, the method logs and returns null to the caller.
        if (result == null)
        {
            Debug.Log("<color=#ff0000ff>没有对应ID的爆炸效果</color>");
        }
        else
        {

            UtilsGameObject.SetParent(result, parent.gameObject, true);
            UtilsGameObject.SetPosition(result, pos, isLocal);

            BownEffect bown = result.GetComponent<BownEffect>();

            // An object without BownEffect is placed but not played, and it does not return itself
            // to the pool.
            if (bown != null)
            {
                bown.id = id;
                bown.Play(effDepth);
            }
        }

        return result;
    }

    public void ReturnEffectsToPool()
    {
        UtilsCollections.ListDoSomething(ids, (id, ind) =>
        {
            SingerMonoObject<GameObjectPoolMgr>.inst.ReturnAllObjes("bown" + id);
        });
    }

    public void ReturnPool(BownEffect ef)
    {
        if (ef != null)
        {
            SingerMonoObject<GameObjectPoolMgr>.inst.ReturnGameObjectPool(ef.gameObject, "bown" + ef.id);
        }
    }


    /// <summary>
    /// For example, id 3 loads "Bowns/bown3".
    /// </summary>
    GameObject GetSource(int id)
    {
        return SingerObject<ResourcesMgr>.inst.Load<GameObject>(path + id);
    }

}
