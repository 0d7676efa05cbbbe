/*
 * Pools instances of the effect/0 prefab in integer slots. getMagicEffect returns the first
 * inactive instance; if the pool is empty it creates slot 0, and if every instance is active it
 * creates a new slot at the end. Instances are created inactive. A caller claims one by activating
 * it, and deactivating it makes it free again.
 */
using UnityEngine;
using System.Collections.Generic;
public class MagicFactory : SingerObject<MagicFactory>
{
    Dictionary<int,GameObject> MsgicEffect = new Dictionary<int, GameObject>();
    int index = 0;
    public MagicFactory(){
        MsgicEffect = new Dictionary<int, GameObject>();
    }
    public GameObject getMagicEffect(){
        index = 0;
        if (MsgicEffect.Count == 0)
        {
            createEffect(0);
        }
        while (index<MsgicEffect.Count)
        {
            if (!MsgicEffect[index].activeSelf){
                return MsgicEffect[index];
            }
            index++;
        }
        createEffect(index);
        return MsgicEffect[index];
    }
    private void createEffect(int num){
        GameObject effect = MonoBehaviour.Instantiate(SingerObject<ResourcesMgr>.inst.Load<GameObject>("effect/0", false));
        effect.SetActive(false);
        MsgicEffect[num] = effect;
    }

}
