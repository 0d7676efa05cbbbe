/*
 * Singleton, created on first access, that routes a granted video reward to the screen that asked
 * for it. onRewGivenCallback reads Cache.instance.adsType and calls the AdsCallBack of the
 * matching panel, roulette or shop manager. A type with no case grants nothing.
 */
using UnityEngine;

public class Admob_CallBack
{

    static Admob_CallBack instance;
    public static Admob_CallBack Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Admob_CallBack();
            }
            return instance;
        }
    }
    public void onRewGivenCallback(string id, string msg)
    {
		// Logs the ad id next to the ad type that was chosen.
		Debug.Log(id+"=="+Cache.instance.adsType);
        switch (Cache.instance.adsType)
        {
            case Cache.AdsType.Buff:
                Panel_Buff.inst.AdsCallBack();
                break;
            case Cache.AdsType.Defeat:
                Panel_Defeat.inst.AdsCallBack();
                break;
            case Cache.AdsType.Fixed:
                Panel_Fixed.inst.AdsCallBack();
                break;
            case Cache.AdsType.LevelUp:
                Panel_LevelUp.inst.AdsCallBack();
                break;
            case Cache.AdsType.Offline:
                Panel_Offline.inst.AdsCallBack();
                break;
            case Cache.AdsType.Roulette:
                Roulette.instance.AdsCallBack();
                break;
            case Cache.AdsType.Shop:
                SceneBuyManager.inst.LookAdsCallBack();
                break;
            case Cache.AdsType.Victory:
				
                Panel_Victory.inst.AdsCallBack();
                break;
                case Cache.AdsType.Rare:
				Panel_RareBox.inst.AdsCallBack();
                break;
                case Cache.AdsType.Diamonds:
                Panel_Diamonds.inst.AdsCallBack();
                break;
        }
        // Runs after the switch for every type, including types with no case, so each reward
        // counts toward the Ads daily task.
        Cache.instance.UpdateDailyTask(Cache.DailyTask.Ads);
    }
}
