/*
 * Hands out pooled coin pop-ups. Init stores the parent and hides the template, and it must run
 * first. PlayEffect takes a pooled copy and plays it, and returnPool gives the copy back under the
 * same pool key.
 */
using UnityEngine;

public class GetMoneyEffectMgr : SingerObject<GetMoneyEffectMgr> {

	Transform parent;
	GameObject sources;
	private GetMoneyComponent GetComponent(){
		GameObject go = SingerMonoObject<GameObjectPoolMgr>.inst.GetGameObjectFromPool (sources, "GetMoneyEffectComponent");
		// Only objects that have no parent are re-parented, so reused copies keep their place.
		if(go.transform.parent == null){
			UtilsGameObject.SetParent(go, parent.gameObject, true);
		}
		return go.GetComponent<GetMoneyComponent> ();
	}
	public void returnPool(GetMoneyComponent com){
		SingerMonoObject<GameObjectPoolMgr>.inst.ReturnGameObjectPool (com.gameObject, "GetMoneyEffectComponent");
	}

	public void Init(Transform _parent, GameObject _sources){
		UtilsGameObject.SetActive (_sources, false);
		this.parent = _parent;
		this.sources = _sources;
	}

	public void PlayEffect(Vector3 worldPos, string money){
		GetMoneyComponent com = GetComponent ();
		com.Play (worldPos, money);
	}
}
