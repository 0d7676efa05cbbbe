/*
 * Computes money-per-second figures from the things placed on each big map. Every amount is held
 * as a number string and combined through SLongNumberCalculator. Each thing's moneyPerSec from
 * CombineThingDataManager is summed per small scene, then multiplied by rates from
 * SceneThingManager. When battle gating is active, only things in battle count. Init must run
 * first, because the per-small-scene sum reads the rate list that Init creates. Loops over big
 * maps are fixed to a count of one, so only the first map is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetMoneyMgr : SingerObject<GetMoneyMgr> {

	/// <summary>
	/// Holds one rate per big map, indexed by the enum's int value. It contains only "1", so
	/// looking up any map other than the first throws.
	/// </summary>
	List<string> bigMapMoneyRate;
	string zero = "0";

	public void Init(){
		bigMapMoneyRate = new List<string> { "1" };
	}
	public string GetBigMapMoneyRate(SceneThingManager.BigMapType bmt){
		return bigMapMoneyRate [((int)bmt)];
	}

	public Dictionary<int, string> GetMoneyPerSecondDic(){
		Dictionary<int, string> dic = new Dictionary<int, string>();
		int bmtCount = 1;
		string ret = zero;
		for (int i = 0; i < bmtCount; i++) {
			dic [i] = GetMoneyPerSecond ((SceneThingManager.BigMapType)i, false);
		}
		return dic;
	}

	public string GetMoneyPerSecond(bool isOnline = true){
		int bmtCount = 1;
		string ret = zero;
		if (bmtCount == 1) {
			ret = GetMoneyPerSecond (SceneThingManager.BigMapType.Earth, isOnline);
		} else {
			for (int i = 0; i < bmtCount; i++) {
				ret = SLongNumberCalculator.add (ret, GetMoneyPerSecond((SceneThingManager.BigMapType)i, isOnline));
			}
		}
		return ret;
	}


	/// <summary>
	/// Finds the highest thing id on the map and returns that one thing's moneyPerSec times the
	/// map's rate. Only things in battle are considered when inBattle is true and battle gating is
	/// active. Example: with entries 3 and 5 where 5 is out of battle, the result uses 3. With no
	/// entries, maxThing stays 0, and if id 0 has no data the result is "0".
	/// </summary>
	public string GetMaxThingMoneyPerSecond(SceneThingManager.BigMapType bmt, bool inBattle = true, bool addBuff=true){
		Dictionary<SceneThingManager.SmallSceneType, List<int>> dic = SingerObject<SceneThingManager>.inst.GetThingsByType (bmt);
		string ret = zero;
		int maxThing = 0;
		if (inBattle && SingerObject<SceneThingManager>.inst.HasBattle && SingerObject<SceneThingManager>.inst.IsInBattle!=null) {
			foreach (KeyValuePair<SceneThingManager.SmallSceneType, List<int>> kv in dic) {
				SceneThingManager.SmallSceneType sst = kv.Key;
				for (int i = 0; i < kv.Value.Count; i++) {
					if (kv.Value [i] > maxThing && SingerObject<SceneThingManager>.inst.IsInBattle (bmt, sst, i)) {
						maxThing = kv.Value[i];
					}
				}
			}
		} else {
			foreach (KeyValuePair<SceneThingManager.SmallSceneType, List<int>> kv in dic) {
				for (int i = 0; i < kv.Value.Count; i++) {
					if (kv.Value [i] > maxThing) {
						maxThing = kv.Value[i];
					}
				}
			}
		}
		CombineThingData data = SingerObject<CombineThingDataManager>.inst.GetThingData (maxThing);
		if (data != null) {
			return SLongNumberCalculator.multiply (data.moneyPerSec, SingerObject<SceneThingManager>.inst.GetMoneyRate(bmt, addBuff));
		}
		return zero;
	}

	public string GetAllTimeProMoneyPerSecond(){
		int bmtCount = 1;
		string ret = zero;
		for (int i = 0; i < bmtCount; i++) {
			ret = SLongNumberCalculator.add (ret, GetMoneyPerSecondFront((SceneThingManager.BigMapType)i, 10));
		}
		return ret;
	}

	public string GetTimeProMoneyPerSecond(SceneThingManager.BigMapType bmt){
		return GetMoneyPerSecondFront (bmt, 10);
	}

	/// <summary>
	/// An unknown map gives "0". Offline results use the offline rate, and online results use
	/// GetMoneyRate with buffs included.
	/// </summary>
	public string GetMoneyPerSecond(SceneThingManager.BigMapType bmt, bool isOnline = true){
		if (!SceneThingManager.inst.things.ContainsKey (bmt)) {
			return zero;
		}
		Dictionary<SceneThingManager.SmallSceneType, List<int>> dic = SceneThingManager.inst.things [bmt];
		string ret = zero;
		UtilsCollections.DicDoSomething<SceneThingManager.SmallSceneType, List<int>>(dic, (SceneThingManager.SmallSceneType k, List<int> v) => {
			ret = SLongNumberCalculator.add(ret, GetMoneyPerSecond(bmt, k));
		});
		if (!isOnline) {
			return SLongNumberCalculator.multiply (ret, SceneThingManager.inst.GetMoneyRateOffLine (bmt));
		}
		return SLongNumberCalculator.multiply (ret, SceneThingManager.inst.GetMoneyRate (bmt, true));
	}

	/// <summary>
	/// Example: things [2, 4] have moneyPerSec "10" and "30", and only index 1 is in battle. The
	/// sum is "30", and multiplying by the rate "1" gives "30". Things without data add nothing.
	/// </summary>
	string GetMoneyPerSecond(SceneThingManager.BigMapType bmt, SceneThingManager.SmallSceneType sst){
		Dictionary<SceneThingManager.SmallSceneType, List<int>> dic = SceneThingManager.inst.GetThingsByType (bmt);
		string ret = zero;
		if (SceneThingManager.inst.HasBattle && SceneThingManager.inst.IsInBattle!=null) {			
			UtilsCollections.ListDoSomething<int>(dic[sst], (int t, int ind) => {
				if(SceneThingManager.inst.IsInBattle(bmt, sst, ind)){
					CombineThingData data = SingerObject<CombineThingDataManager>.inst.GetThingData(t);
					if(data != null){
						ret = SLongNumberCalculator.add(ret, data.moneyPerSec);
					}
				}
			});
		} else {
			UtilsCollections.ListDoSomething<int>(dic[sst], (int t, int ind) => {
				CombineThingData data = SingerObject<CombineThingDataManager>.inst.GetThingData(t);
				if(data != null){
					ret = SLongNumberCalculator.add(ret, data.moneyPerSec);
				}
			});
		}
		return SLongNumberCalculator.multiply (ret, GetBigMapMoneyRate (bmt));
	}

	public Dictionary<int, string> GetOffLineMoneyUnit(){
		int bmtCount = 1;
		Dictionary<int, string> moneys = new Dictionary<int, string>();
		for (int i = 0; i < bmtCount; i++) {
			moneys [i] = GetMoneyPerSecond ((SceneThingManager.BigMapType)i, false);
		}
		return moneys;
	}

	/// <summary>
	/// Sums the first count things that have data, in list order, from small scene 0 only, then
	/// applies the online rate with buffs. Things without data do not count toward the limit. Once
	/// isEnough is set, every remaining element returns at once. Example: with count 10 and 12
	/// valued things, only the first 10 are added.
	/// </summary>
	string GetMoneyPerSecondFront(SceneThingManager.BigMapType bmt, int count){
		if (!SceneThingManager.inst.things.ContainsKey (bmt)) {
			return zero;
		}
		Dictionary<SceneThingManager.SmallSceneType, List<int>> dic = SceneThingManager.inst.things [bmt];
		string ret = zero;
		int lastSecence = 1;
		int ccount = 0;
		bool isEnough = ccount >= count;
		for (int i = lastSecence - 1; i >= 0; i--) {
			if (isEnough) {
				break;
			}
			SceneThingManager.SmallSceneType sst = (SceneThingManager.SmallSceneType)i;
			UtilsCollections.ListDoSomething<int>(dic [sst], (int t, int ind) => {
				if(isEnough) {
					return;
				}
				CombineThingData data = SingerObject<CombineThingDataManager>.inst.GetThingData(t);
				if(data != null) {
					ret = SLongNumberCalculator.add(ret, data.moneyPerSec);
					ccount++;
					isEnough = ccount >= count;
					if(isEnough) {
						return;
					}
				}
			});
		}
		return SLongNumberCalculator.multiply (ret, SceneThingManager.inst.GetMoneyRate (bmt, true));
	}

}
