/*
 * Shows the offline earnings popup and pays them out through OffLineMoneyMgr.TakeOffLineMoneyKown
 * in one of three ways. Closing passes mode 1, a finished rewarded ad passes 2 through
 * AdsCallBack, and paying diamonds passes 3. SetDataAndShow stores the amount as a string before
 * Show, and isClose makes the direct close paths pay out once. The Close button stays hidden for
 * two seconds after each show.
 */
using UnityEngine;

public class Panel_Offline : Panel_OfflineBase
{

    private static string UIPath
    {
        get { return "Page_Offline"; }
    }

    private static Panel_Offline _inst;
    public static Panel_Offline inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = ResourcesMgr.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<Panel_Offline>();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Running count of Ads clicks, stored in PlayerPrefs under offlineAds.
    /// </summary>
    private int offlineAds;
    bool isClose;
    string _money;

    protected override void DoInit()
    {
        base.DoInit();
        // The Shadow click is wired only when UIUtils.CanClose holds at init time.
        if(UIUtils.CanClose)
        Shadow.OnClick = (go) =>
        {
            if (isClose) return;
            OffLineMoneyMgr.inst.TakeOffLineMoneyKown(_money, 1);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };
        Close.OnClick = (go) =>
        {
            if (isClose) return;
            OffLineMoneyMgr.inst.TakeOffLineMoneyKown(_money, 1);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
            // Only the Close button opens UI_GetMoney, passing 0 of Money1.
            UI_GetMoney.inst.SetDataAndShow("0", SLongMoneyMgr.MoneyType.Money1);
        };
        Ads.OnClick = (go) =>
        {
            // Marks the pending reward as Offline, and AdsCallBack sets it back to Null when it
            // pays out. The window stays open while the ad plays.
            Cache.instance.adsType = Cache.AdsType.Offline;
            Admobs_Manager.instance.ShowRewardBasedVideo();
            AdsManager.Instance.onShowRewardAdtoId("offline_double");
            offlineAds = PlayerPrefs.GetInt("offlineAds");
            offlineAds++;
            PlayerPrefs.SetInt("offlineAds", offlineAds);
            Sender_Statistics.instance.RecordCustomEvent("offlineAds", PlayerPrefs.GetInt("offlineAds"));
        };
        Diamond.OnClick = (go) =>
        {
            if (isClose) return;
            // The cost comes from the first row of TableDiamondsExpendList. If it cannot be paid,
            // the diamond panel opens and this window stays open.
            if (SLongMoneyMgr.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].dimands_OfflineEarnings.ToString(), SLongMoneyMgr.MoneyType.Diamond))
            {
                SLongMoneyMgr.inst.UseMoney(TableDiamondsExpendList.inst.list[0].dimands_OfflineEarnings.ToString(), SLongMoneyMgr.MoneyType.Diamond);
                OffLineMoneyMgr.inst.TakeOffLineMoneyKown(_money, 3);
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
            else
            {
                Panel_Diamonds.inst.Show();
                Debug.LogError("钻石不足");
            }
        };
        // The cost label is set once at init, not on each show.
        SetText(diamond, TableDiamondsExpendList.inst.list[0].dimands_OfflineEarnings);
    }

    protected override void DoShow()
    {
        Close.gameObject.SetActive(false);
        // Invoke calls OnShowColse by name after 2 seconds, so renaming that method stops the
        // Close button from reappearing.
        this.Invoke("OnShowColse", 2);
        AdsManager.Instance.onShowBanner();
        isClose = false;
        UIUtils.OpenWindows(Ts, this, Shadow2, () =>
        {
            EFF.Init();
        });
        SetText(Money, SLongUnitTransform.inst.Transform(_money));
        SetText(Title.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(Title.key));
        SetText(AdsLan.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(AdsLan.key));
        SetText(DiamondLan.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(DiamondLan.key));
    }

    void OnShowColse()
    {
        Close.gameObject.SetActive(true);
    }

    protected override void ReLoad()
    {
        ResourcesMgr.inst.Load<GameObject>(UIPath, false);
    }

    public void SetDataAndShow(string money)
    {
        _money = money;
        Show();
    }

    /// <summary>
    /// Pays with mode 2 and hides at once, without the close tween and without setting isClose.
    /// </summary>
    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        OffLineMoneyMgr.inst.TakeOffLineMoneyKown(_money, 2);
        Hide();
    }

    public override void DoPauseKey()
    {
        // Same payout as the Close button, but without opening UI_GetMoney.
        if (!isClose)
        {
            OffLineMoneyMgr.inst.TakeOffLineMoneyKown(_money, 1);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
        }
    }

    protected override void DoHide()
    {
        base.DoHide();
        SDKManager.Instance.Banner(false);
    }
}
