/*
 * Shows a defeat panel, loaded lazily as a singleton, that offers a reward ad, a delayed Drop
 * button, or a Back button. Most exits close the panel and, one second later, send the battle back
 * to the first enemy on the current map. The ad path instead restarts the battle with an attack
 * speed buff through AdsCallBack. DoShow schedules timed steps: after 1 second the window manager
 * shows only this window, and after 2 seconds Drop appears. isClose keeps the pause key from
 * closing or resetting twice.
 */
using UnityEngine;

public class Panel_Defeat : Panel_DefeatBase
{
    private static Panel_Defeat _inst;
    static string UIPath { get { return "Page_Defeat"; } }
    public static Panel_Defeat inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Defeat>();
            }
            return _inst;
        }
    }

    /// <summary>
    /// This is called through Invoke by its string name, so renaming it breaks the delayed reset
    /// without any compile error.
    /// </summary>
    void onWait()
    {
        retoFirstMonster();
    }

    int defeatAds;
    private bool isClose = false;

	protected override void DoInit()
    {
        base.DoInit();
        // CanClose is read once, at init. If it is false then, the shadow gets no click handler
        // for the life of this instance.
        if (UIUtils.CanClose)
        {
            Shadow.OnClick = delegate (GameObject go)
            {
                Invoke("onWait", 1);
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2, null);
            };
        }

        // In test mode the reward is granted at once without showing an ad. Otherwise adsType is
        // set to Defeat before the video is requested.
        Ads.OnClick = delegate (GameObject go) 
        {
            if (SceneProjectEntry.inst.IsTest)
            {
                AdsCallBack();
                return;
            }
            Cache.instance.adsType = Cache.AdsType.Defeat;
            Admobs_Manager.instance.ShowRewardBasedVideo();
            AdsManager.Instance.onShowRewardAdtoId("defeat");
            // GetInt returns 0 for a missing key, so the first press stores 1. The counter
            // persists across sessions and is reported after each increment.
            defeatAds = PlayerPrefs.GetInt("defeatAds");
            defeatAds++;
            PlayerPrefs.SetInt("defeatAds", defeatAds);
            Sender_Statistics.instance.RecordCustomEvent("defeatAds", PlayerPrefs.GetInt("defeatAds"));
        };

        // Drop and Back do the same thing: close the panel, show tip 8, and reset the battle after
        // 1 second. They differ only in when each button is visible.
        Drop.OnClick = delegate (GameObject go)
        {
            Invoke("onWait", 1);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, null);

            TableDescription desc = TableDescriptionList.inst.list[8];
            SingerObject<SceneMessageManager>.inst.ShowTip(SingerObject<LanguageManager>.inst.GetTxt(desc.desc), desc);
        };

        Back.OnClick = delegate (GameObject go)
        {
            Invoke("onWait", 1);
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, null);

            TableDescription desc = TableDescriptionList.inst.list[8];
            SingerObject<SceneMessageManager>.inst.ShowTip(SingerObject<LanguageManager>.inst.GetTxt(desc.desc), desc);
        };
    }

    /// <summary>
    /// When isScene is true, only Back is shown and Ads is hidden, and the reverse when it is
    /// false. The chosen English string is used as the lookup key passed to GetTxt.
    /// </summary>
    public void IsScene(bool isScene)
    {
        string str = string.Empty;
        if (isScene)
        {
            Ads.gameObject.SetActive(false);
            Back.gameObject.SetActive(true);
            str = "You are defeated!";
        }
        else
        {
            Ads.gameObject.SetActive(true);
            Back.gameObject.SetActive(false);
            str = "Be Sorry!";
        }
        // CN and HANT both use the CN block, and the HANT object is hidden. Other languages write
        // to the shared Content4 label instead.
        if (SingerObject<LanguageManager>.inst.languageType == LanguageManager.LanguageType.CN || SingerObject<LanguageManager>.inst.languageType == LanguageManager.LanguageType.HANT)
        {
            Content.SetActive(false);
            CN.SetActive(true);
            CN.transform.Find("Content4").GetComponent<LanguageComponent>().key = str;
            SetText(CN.transform.Find("Content4").GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(str, SingerObject<LanguageManager>.inst.languageType));
            HANT.SetActive(false);
        }
        else
        {
            Content.SetActive(true);
            CN.SetActive(false);
            SetText(Content4.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(str, SingerObject<LanguageManager>.inst.languageType));
        }


    }

    /// <summary>
    /// This is public so the ad flow can call it after a rewarded video. It clears adsType,
    /// restarts the battle, grants 15 of AtkSpeed, and shows tip 6. Setting isClose before Hide
    /// stops a later pause key from resetting the battle.
    /// </summary>
    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        SingerMonoObject<BattleMgr>.inst.ReStartBattle();
            
        SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.AtkSpeed, 15);
        TableDescription desc = TableDescriptionList.inst.list[6];
        SingerObject<SceneMessageManager>.inst.ShowTip(SingerObject<LanguageManager>.inst.GetTxt(desc.desc), desc);

        isClose = true;
        Hide();
    }

    /// <summary>
    /// The -1, false and Normal arguments are passed to EnterBattle unchanged for the current map.
    /// </summary>
    void retoFirstMonster()
    {
        SingerMonoObject<BattleMgr>.inst.ReturnFirstEnemy();
        SingerMonoObject<BattleMgr>.inst.EnterBattle((int)SingerObject<GameSceneMgr>.inst.curMap, -1, false, BattleMgr.BattleType.Normal);
    }

    /// <summary>
    /// Drop is hidden on every showing and only reappears through the 2-second CloseShow. The
    /// effect starts in the open tween's callback, after the window has opened.
    /// </summary>
    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        Drop.gameObject.SetActive(false);
        isClose = false;
        UIUtils.OpenWindows(Ts, this, Shadow2, delegate {
            EFF.Init();
        }, true);

        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(AdsLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(AdsLan.key));
        SetText(DropLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(DropLan.key));
        depth = 110;
        Invoke("CloseShow", 2);
        Invoke("ClearWindow", 1);

        SDKManager.Instance.Native(1);
    }

    void CloseShow()
    {
        Drop.gameObject.SetActive(true);
    }

    void ClearWindow()
    {
        SingerObject<WindowManager>.inst.ShowOneWindow(this);
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }


    /// <summary>
    /// Unlike the buttons, the pause key resets to the first enemy immediately rather than after a
    /// delay, and shows no tip.
    /// </summary>
    public override void DoPauseKey()
    {
        if (isClose == false)
        {
            retoFirstMonster();

            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, null);
        }
    }

    /// <summary>
    /// This reassigns the UIPanel depth every frame, so any other change to that panel's depth
    /// lasts at most one frame.
    /// </summary>
    void Update()
    {
        GetComponent<UIPanel>().depth = 140;
    }

    protected override void DoHide()
    {
        base.DoHide();
        SDKManager.Instance.Banner(false);
    }
}
