/*
 * Offers an upgrade for one item and reports the resulting level through callback, together with
 * the stored map, scene and index. Closing through the backdrop, the close button or the pause key
 * reports the current level. Paying diamonds or going through AdsCallBack reports the upgraded
 * level. Callers assign callback and use SetDataAndShow, which stores the values that DoShow
 * displays. GameSceneMgr.IsUpgrading stays true from DoShow until DoHide.
 */
using System;
using UnityEngine;

public class Panel_LevelUp : Panel_LevelUpBase
{
    static private Panel_LevelUp _inst;
    static private string UIPath
    {
        get
        {
            return "Page_LevelUp";
        }
    }

    static public Panel_LevelUp inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = obj.AddComponent<Panel_LevelUp>();
            }
            return _inst;
        }
    }

    private int levelUpAds;
    private bool isClose;
    /// <summary>
    /// Arguments are level, map id, scene id and index. It is invoked with no null check on every
    /// exit, so it must be assigned before the panel can close.
    /// </summary>
    public Action<int, int, int, int> callback;
    private int _curLvl;
    private int _upLvl;
    private int _mapId;
    private int _sceneId;
    private int _index;


    protected override void DoInit()
    {
        base.DoInit();

        if (UIUtils.CanClose)
        {
            Shadow.OnClick = (go) =>
            {
                // Once closing has started, further clicks return here, so the callback fires only
                // once.
                if (isClose) return;
                callback.Invoke(_curLvl, _mapId, _sceneId, _index);
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            };
        }

        Close.OnClick = (go) =>
        {
            if (isClose) return;
            callback.Invoke(_curLvl, _mapId, _sceneId, _index);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };

        Ads.OnClick = (go) =>
        {
            // Tags the pending reward as LevelUp, and AdsCallBack resets the tag to Null. This
            // button neither checks isClose nor closes the panel.
            Cache.instance.adsType = Cache.AdsType.LevelUp;
            Admobs_Manager.instance.ShowRewardBasedVideo();

            AdsManager.Instance.onShowRewardAdtoId("level_up");

            // Keeps a persistent tap count and reports it as a custom event. GetInt returns 0 for
            // a missing key, so the first tap stores 1.
            levelUpAds = PlayerPrefs.GetInt("levelUpAds");
            levelUpAds++;
            PlayerPrefs.SetInt("levelUpAds", levelUpAds);
            Sender_Statistics.instance.RecordCustomEvent("levelUpAds", PlayerPrefs.GetInt("levelUpAds"));
        };

        Diamond.OnClick = (go) =>
        {
            if (isClose) return;
            // The price is diamonds_ShopFreeUpgrade from the first table row, passed as a string.
            // If the player is short, the diamond shop opens and this panel stays open.
            if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamonds_ShopFreeUpgrade.ToString(), SLongMoneyMgr.MoneyType.Diamond) == true)
            {
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamonds_ShopFreeUpgrade.ToString(), SLongMoneyMgr.MoneyType.Diamond);
                callback.Invoke(_upLvl, _mapId, _sceneId, _index);
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
            else
            {
                Panel_Diamonds.inst.Show();
            }
        };

        // The price label is filled once at init and is not refreshed on later shows.
        SetText(diamond, TableDiamondsExpendList.inst.list[0].diamonds_ShopFreeUpgrade);
    }

    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        SingerObject<GameSceneMgr>.inst.IsUpgrading = true;

        isClose = false;
        // EFF2.Init runs as the callback given to OpenWindows.
        UIUtils.OpenWindows(Ts, this, Shadow2, () => EFF2.Init());
        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(AdsLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(AdsLan.key));
        SetText(roleLevel, _curLvl);
        SetText(roleUpLevel, _upLvl);
        SetSprite(role, "role_" + _curLvl);
        SetSprite(roleUp, "role_" + _upLvl);
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    /// <summary>
    /// For example, SetDataAndShow(3, 4, m, s, i) shows role_3 and role_4 and reports 3 on close or
    /// 4 on upgrade. Calling Show alone would display the values from the previous use.
    /// </summary>
    public void SetDataAndShow(int curLvl, int upLvl, int mapId, int sceneId, int index)
    {
        _curLvl = curLvl;
        _upLvl = upLvl;
        _mapId = mapId;
        _sceneId = sceneId;
        _index = index;
        Show();
    }

    /// <summary>
    /// Reports the upgraded level and hides at once, without CloseWindows and without setting
    /// isClose.
    /// </summary>
    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        callback.Invoke(_upLvl, _mapId, _sceneId, _index);
        Hide();
    }

    protected override void DoHide()
    {
        base.DoHide();
        // Pairs with the flag set in DoShow, so it is cleared on every exit path, including
        // AdsCallBack's direct Hide.
        SingerObject<GameSceneMgr>.inst.IsUpgrading = false;
        SDKManager.Instance.Banner(false);
    }

    public override void DoPauseKey()
    {
        if (isClose == false)
        {
            isClose = true;
            // Reports the current level, as the close button does.
            callback.Invoke(_curLvl, _mapId, _sceneId, _index);
            UIUtils.CloseWindows(Ts, this, Shadow2);
        }
    }

}
