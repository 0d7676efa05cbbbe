/*
 * Scene singleton that shows rewarded videos and interstitials through SDKManager and grants
 * rewards. Awake binds dgRewGivenCallback to onRewGivenCallback, so when SDKManager reports
 * success through its first callback, the event picks the requesting screen from
 * Cache.instance.adsType and calls its AdsCallBack. It then advances the daily Ads task. If no
 * video is available, a tip from the description table is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    bool IsBMGSound;
    bool IsSeSound;
    public bool isTrueAds=true;
    static Action fj;

    public delegate void DgRewGivenCallback(string id, string msg);

    public event DgRewGivenCallback dgRewGivenCallback;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        // Assigning with = replaces any handler added earlier, so other subscribers must add
        // theirs after Awake.
        dgRewGivenCallback = new DgRewGivenCallback(onRewGivenCallback);

    }
    void Start()
    {
        SDKManager.Instance.Banner(false);
    }
    public void onShowAwakeIns()
    {
    }

    public void onShowRewardAdtoId(string mId)
    {
        SDKManager.Instance.Video(() =>
        {
            // Passes an empty id and message; the handler uses id only for logging.
            this.dgRewGivenCallback(string.Empty, string.Empty);

        }, () =>
        {
            UnityEngine.Debug.Log("没有可用广告");
            TableDescription table = TableDescriptionList.inst.list[7];
            SceneMessageManager.inst.ShowTip(table, null);
        });


    }
    public void onShowInterstitial()
    {
        SDKManager.Instance.Native(1);
    }
    public void onTime()
    {
        // Invoke counts in seconds, so isTrueAds becomes true 120 seconds after the call. Each
        // call queues its own reset.
        Invoke("OnTimeIsTrue", 120);
    }
    void OnTimeIsTrue()
    {
        isTrueAds = true;
    }
    public void onShowBanner()
    {
        
    }
    public void onRewGivenCallback(string id, string msg)
    {
		Debug.Log(id+"=="+Cache.instance.adsType);
        // Only one of these types is handled per reward, and a type with no case falls through to
        // the daily task alone.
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
        Cache.instance.UpdateDailyTask(Cache.DailyTask.Ads);
    }
}
