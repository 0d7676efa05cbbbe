/*
 * Shows one floating coin amount. Play formats the text, moves to a world position and starts the
 * position, alpha and scale tweens together. When the position tween ends, the object hides itself
 * and goes back to GetMoneyEffectMgr's pool.
 */
using UnityEngine;

public class GetMoneyComponent : MonoBehaviour {

	public UILabel lab;
	public TweenPosition tp;
	public TweenAlpha ta;
	public TweenScale ts;

	void Start(){
		UtilsNGUI.SetTweenFinishEvent(tp, (UITweener _tw) => {
			UtilsGameObject.SetActive(gameObject, false);
			SingerObject<GetMoneyEffectMgr>.inst.returnPool(this);
		});
	}

	public void Play(Vector3 worldPos, string money){
		if (money == null) {
			return;
		}
		UtilsNGUI.SetText (lab, SingerObject<SLongUnitTransform>.inst.Transform (money));
		gameObject.transform.position = worldPos;
		UtilsGameObject.SetActive(gameObject, true);
		UtilsNGUI.PlayTween(tp, false);
		UtilsNGUI.PlayTween(ta, false);
		UtilsNGUI.PlayTween(ts, false);
	}

}
