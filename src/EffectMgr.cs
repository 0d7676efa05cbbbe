/*
 * Loads seven effect prefabs in Init and plays any of them as pooled instances. PlayEffectOnece
 * takes an instance from GameObjectPoolMgr under the prefab's name, parents and places it, then
 * activates it so EffectLife resets. When the effect's life ends, the caller's callback runs and
 * the instance goes back to the pool under the same name.
 */
using System;
using UnityEngine;

public class EffectMgr : SingerObject<EffectMgr>
{

    public EffectLife hechengEff;
    public EffectLife deleteEff;
    public EffectLife yanchenEff;
    public EffectLife jinbiEff;
    public EffectLife bossApearEff;
    public EffectLife bossApearEffBOSSNew;
    public EffectLife bossDebosssiwan_1;

    public void Init()
    {
        hechengEff = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_hechengtexiao_1").GetComponent<EffectLife>();
        deleteEff = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_shanchutexiao_1").GetComponent<EffectLife>();
        yanchenEff = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_yanchen").GetComponent<EffectLife>();
        jinbiEff = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_jinbi").GetComponent<EffectLife>();
        bossApearEff = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_bosschuxiantexiao_1").GetComponent<EffectLife>();
        bossApearEffBOSSNew = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_bosschuxiang_1").GetComponent<EffectLife>();
        bossDebosssiwan_1 = SingerObject<ResourcesMgr>.inst.Load<GameObject>("eff_bosssiwan_1").GetComponent<EffectLife>();
    }
    public EffectLife PlayEffectOnece(EffectLife go, GameObject parent, Vector3 pos, Action OnEnd = null)
    {
        if (go != null)
        {
            EffectLife el = SingerMonoObject<GameObjectPoolMgr>.inst.GetGameObjectFromPool(go.gameObject, go.name).GetComponent<EffectLife>();
            UtilsGameObject.SetParent(el.gameObject, parent, true);
            // Set after parenting and in world space, so pos holds whatever the parent's transform
            // is.
            el.transform.position = pos;
            UtilsGameObject.SetActive(el, true);
            // Replaced on every play, so a reused instance never keeps an earlier caller's
            // callback.
            el.OnEnd = () =>
            {
                UtilsEvent.Excute(OnEnd);
                SingerMonoObject<GameObjectPoolMgr>.inst.ReturnGameObjectPool(el.gameObject, go.name);
            };
            return el;
        }
        return null;
    }
}
