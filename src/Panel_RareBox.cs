/*
 * Offers a rare reward box for a given level, which the player can take by spending diamonds or
 * watching a rewarded ad, or can decline. Callers go through SetDataAndShow, which stores the
 * level, the diamond cost text and two callbacks before Show. DoShow then fills the role sprite,
 * level and stat bars from those values. A diamond purchase or AdsCallBack leads to buyCallBack,
 * and closing leads to closeCallBack. isClose is reset on each showing and set by every exit, so
 * the pause key cannot fire closeCallBack after another exit has begun.
 */
using UnityEngine;

public class Panel_RareBox : Panel_RareBoxBase
{
    private static Panel_RareBox _inst;
    private static string UIPath { get { return "Page_RareBox"; } }

    public static Panel_RareBox inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_RareBox>();
            }
            return _inst;
        }
    }
    protected override void DoInit()
    {
        base.DoInit();

        Ads.OnClick = go =>
        {
            // The ad type is recorded before the video starts. AdsCallBack clears it and runs
            // buyCallBack, so this handler does not grant the box itself.
            Cache.instance.adsType = Cache.AdsType.Rare;
            Admobs_Manager.instance.ShowRewardBasedVideo();
            AdsManager.Instance.onShowRewardAdtoId("luckyspin");
            // A running count of ad clicks is kept in PlayerPrefs. GetInt gives 0 for a missing
            // key, so the first click saves and reports 1, and a stored 4 becomes 5.
            RareBoxAds = PlayerPrefs.GetInt("RareBoxAds");
            RareBoxAds++;
            PlayerPrefs.SetInt("RareBoxAds", RareBoxAds);
            Sender_Statistics.instance.RecordCustomEvent("RareBoxAds", PlayerPrefs.GetInt("RareBoxAds"));
        };
        Diamond.OnClick = go =>
        {
            // The cost is the same string shown on the button. With too few diamonds, nothing is
            // spent and the diamond panel opens while this one stays open.
            if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(txtdiamond, SLongMoneyMgr.MoneyType.Diamond))
            {
                SingerObject<SLongMoneyMgr>.inst.UseMoney(txtdiamond, SLongMoneyMgr.MoneyType.Diamond);
                // isClose is set before closing, so the pause key during the close tween does not
                // also run closeCallBack.
                isClose = true;
                UtilsEvent.Excute(buyCallBack);
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
            else
            {
                Panel_Diamonds.inst.Show();
                Debug.LogError("钻石不足");
            }
        };
        Close.OnClick = go =>
        {
            isClose = true;
            UtilsEvent.Excute(closeCallBack);
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };
    }
    private int level;
    private string txtdiamond;
    private int RareBoxAds;
    private System.Action buyCallBack;
    private System.Action closeCallBack;
    private bool isClose;
    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        // EFF.Init is handed to OpenWindows as a callback rather than run directly.
        UIUtils.OpenWindows(Ts, this, Shadow2, () =>
        {
            EFF.Init();
        });
        SetText(diamond, txtdiamond);
        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(Level, level);
        SetSprite(Role, "role_" + level);
        // level indexes thingData directly, so it must be a valid index there. The bars show
        // atkRate and atkSpeedRate as fill amounts.
        Atk.fillAmount = SingerObject<CombineThingDataManager>.inst.thingData[level].atkRate;
        Speed.fillAmount = SingerObject<CombineThingDataManager>.inst.thingData[level].atkSpeedRate;
        SetText(ATKLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(ATKLan.key));
        SetText(SPEEDLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(SPEEDLan.key));
    }

    public void SetDataAndShow(int _lvl, string _diamond, System.Action _buyCallBack, System.Action _closeCallBack)
    {
        buyCallBack = _buyCallBack;
        closeCallBack = _closeCallBack;

        level = _lvl;
        txtdiamond = _diamond;
        Show();
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        // Ends the box through buyCallBack, then uses Hide rather than the animated close used by
        // the buttons.
        isClose = true;
        UtilsEvent.Excute(buyCallBack);
        Hide();
    }

    public override void DoPauseKey()
    {
        if (!isClose)
        {
            isClose = true;
            UtilsEvent.Excute(closeCallBack);
            UIUtils.CloseWindows(Ts, this, Shadow2);
        }
    }

    protected override void DoHide()
    {
        base.DoHide();
        // Turns off the ad banner when the box is hidden.
        SDKManager.Instance.Banner(false);
    }
}
