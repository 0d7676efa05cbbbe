/*
 * Whenever the CutDown timer ends, adds GetMoneyMgr's online per-second income as Money1. The
 * timer is added only once and kept across scene loads.
 */
using UnityEngine;

public class GetMoneyCounter : SingerMonoObject<GetMoneyCounter> {

	CutDown cd;
	public float getCd = 1.0f;

	public void Init(){
		if (cd == null) {
			cd = gameObject.AddComponent<CutDown> ();
			GameObject.DontDestroyOnLoad(gameObject);
			cd.OnTimeEnd = (CutDown _cd) => {
				SingerObject<SLongMoneyMgr>.inst.AddMoney (SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond (), SLongMoneyMgr.MoneyType.Money1);
			};
			cd.StartCutDown (getCd);
		}
	}

}
