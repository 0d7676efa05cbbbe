/*
 * Owns the return-home effects. Init hides and stores the template and the parent. PlayEffect
 * takes an instance from the shared pool and starts it, and returnPool hands it back under the
 * same pool key. Init must run before PlayEffect.
 */
using System;
using UnityEngine;

public class ReturnHomeMgr : SingerObject<ReturnHomeMgr>
{
    public Action<int> OnBackHome;
    Transform parent;
    GameObject sources;
    public void Init(Transform _parent, GameObject _sources)
    {
        UtilsGameObject.SetActive(_sources, false);
        parent = _parent;
        sources = _sources;
    }

    public void PlayEffect(Vector3 from, Vector3 to, int id,int ind)
    {
        ReturnHomeComponent rhc = GetComponent();
        rhc.Play(from, to, id,ind);
    }

    ReturnHomeComponent GetComponent()
    {
        GameObject go = SingerMonoObject<GameObjectPoolMgr>.inst.GetGameObjectFromPool(sources, "BackHomeEffectComponent");
        // Objects that already have a parent stay where they are; parentless ones go under the
        // stored parent.
        if (go.transform.parent == null)
            UtilsGameObject.SetParent(go, parent.gameObject, true);
        return go.GetComponent<ReturnHomeComponent>();
    }

    public void returnPool(ReturnHomeComponent com)
    {
        SingerMonoObject<GameObjectPoolMgr>.inst.ReturnGameObjectPool(com.gameObject, "BackHomeEffectComponent");
    }
}
