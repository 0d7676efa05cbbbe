/*
 * Drives the victory reward popup as a lazily loaded singleton that shows the coin reward for a
 * cleared level. SetDataAndShow stores the reward and level, shows the window, then enables or
 * disables the diamond button by balance. From the popup the player can close it, watch a rewarded
 * ad for three times the coins, or spend diamonds for five times the coins. DoShow starts the
 * entry animation and timers, and Update closes the popup itself after a configured time. Hiding
 * dispatches the end-of-boss-battle event and moves on to the next scene, while isClose keeps the
 * back key from closing twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Victory : Panel_VictoryBase
{

    #region 单例

    /// <summary>
    /// 非动态创建
    /// </summary>
    private static Panel_Victory _inst;

    /// <summary>
    /// UI路径
    /// </summary>
    private static string UIPath { get { return "Page_Victory"; } }

    /// <summary>
    /// 动态调用，如果不存在，则动态创建加入场景
    /// </summary>
    public static Panel_Victory inst
    {
        // On first access, loads the object for UIPath through ResourcesMgr and adds this
        // component to it; later calls return the cached instance.
        get
        {
            if (_inst == null)
            {
                GameObject obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = obj.AddComponent<Panel_Victory>();
            }
            return _inst;
        }
    }

    #endregion

    #region Mono


    protected override void DoInit()
    {
        base.DoInit();


        // The backdrop gets a close handler only if UIUtils allows closing at init time; this is
        // not checked again later.
        if (UIUtils.CanClose)
        {
            Shadow.OnClick = (go) =>
            {
                toNext();
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            };
        }


        Close.OnClick = (go) =>
            {

                // Schedules toNext 1.5 seconds later, while the close itself starts at once.
                Invoke("toNext", 1.5f);
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            };


        Ads.OnClick = (go) =>
            {

                // In test mode the ad reward is granted at once without showing an ad.
                if (SceneProjectEntry.inst.IsTest)
                {
                    AdsCallBack();
                    return;
                }

                // Marks the pending ad as a victory ad; AdsCallBack sets it back to Null after
                // paying.
                Cache.instance.adsType = Cache.AdsType.Victory;
                Admobs_Manager.instance.ShowRewardBasedVideo();

                AdsManager.Instance.onShowRewardAdtoId("victory");
                // Counts victory ad views in PlayerPrefs and reports the running total as a custom
                // statistics event.
                victoryAds = PlayerPrefs.GetInt("victoryAds");
                victoryAds++;
                PlayerPrefs.SetInt("victoryAds", victoryAds);
                Sender_Statistics.instance.RecordCustomEvent("victoryAds", PlayerPrefs.GetInt("victoryAds"));
            };



        Diamond.OnClick = (go) =>
            {

                // The cost is diamones_Victory from the first table row, turned into a string
                // because money amounts here are handled as big-number strings.
                if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamones_Victory.ToString(),
                SLongMoneyMgr.MoneyType.Diamond))
                {
                    SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamones_Victory.ToString(),
                        SLongMoneyMgr.MoneyType.Diamond);
                    Debug.Log(_money + "-----------------------");
                    // Passes five times the stored reward to UI_GetMoney; a reward of "200"
                    // becomes "1000".
                    UI_GetMoney.inst.SetDataAndShow(SLongNumberCalculator.multiply(_money, 5), SLongMoneyMgr.MoneyType.Money1);

                    toNext();
                    isClose = true;
                    UIUtils.CloseWindows(Ts, this, Shadow2);
                }
                else
                {
                    // With too few diamonds, opens the diamond shop and calls FreshDepth, leaving
                    // this popup open.
                    Panel_Diamonds.inst.Show();
                    FreshDepth();
                    Debug.LogError("钱不够");
                }

            };

        victory.AddDBEventListener("loopComplete", OnComplected);
    }


    /// <summary>
    /// When the "in" animation completes a loop, switches the armature to "stay", so the entry
    /// plays before the idle animation takes over.
    /// </summary>
    void OnComplected(string type, DragonBones.EventObject eventObject)
    {
        if (eventObject.animationState.name == "in")
        {
            victory.animation.Play("stay");
        }
    }

    public void onNextPlay()
    {
        toNext();
    }

    /// <summary>
    /// Pays the ad reward: clears the pending ad type, passes three times _money to UI_GetMoney,
    /// and hides the window, which runs DoHide and the end-of-battle flow.
    /// </summary>
    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        UI_GetMoney.inst.SetDataAndShow(SLongNumberCalculator.multiply(_money, 3), SLongMoneyMgr.MoneyType.Money1);
        toNext();
        isClose = true;

        Hide();
    }

    private void toNext()
    {
    }

    /// <summary>
    /// Waits three seconds, then enters a normal battle on the current map and changes the scene.
    /// </summary>
    IEnumerator startToNext()
    {
        yield return new WaitForSeconds(3f);


        SingerMonoObject<BattleMgr>.inst.EnterBattle((int)SingerObject<GameSceneMgr>.inst.curMap, -1, false, BattleMgr.BattleType.Normal, false);
        GameWindow.inst.ChangeScene();
    }

    protected override void DoShow()
    {
        // The close button stays hidden until CloseShow, invoked two seconds later below, reveals
        // it.
        Close.gameObject.SetActive(false);



        isClose = false;
        goPanel.SetActive(true);
        victory.animation.Play("in",-1);
        UIUtils.OpenWindows(Ts, this, Shadow2,()=> {
            Ts.duration = 1f;
        },true);


        SetText(AdsLabel, SingerObject<LanguageManager>.inst.GetTxt(AdsLabel.gameObject.GetComponent<LanguageComponent>().key));
        SetText(DiamondLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(DiamondLan.key));
        SetText(Money,SingerObject<SLongUnitTransform>.inst.Transform(_money));

        // The multiplier text is "x" plus the BossTime skill level plus 5, so level 2 gives "x7";
        // it is then passed through GetTxt as a key.
        var gold = "x" + (Prince.Instance._skillManager.GetSkillLevel(SkillMgr.SkillType.BossTime) + 5);

        SetText(MoneyDesc, SingerObject<LanguageManager>.inst.GetTxt(gold));
        // Resets the auto-close timer that Update advances.
        cd = 0;

        // Depth 101 set here is overridden each frame by Update, which sets 140.
        depth = 101;
        Invoke("CloseShow", 2);
        // ClearWindow runs after one second and hands this window to WindowManager.ShowOneWindow.
        Invoke("ClearWindow", 1);
        SDKManager.Instance.Native(1);
    }


    void CloseShow()
    {
        Close.gameObject.SetActive(true);
    }

    void ClearWindow()
    {
        SingerObject<WindowManager>.inst.ShowOneWindow(this);
    }

    void Update()
    {
        GetComponent<UIPanel>().depth = 140;
        cd += Time.deltaTime;
        // Once cd reaches victory_DisplayTime from the settings table, the popup closes itself as
        // if dismissed; resetting cd stops the close from repeating each frame.
        if (cd >= GameSettingInfoList.inst.list[0].victory_DisplayTime)
        {
            toNext();
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
            cd = 0;
        }
    }



    /// <summary>
    /// Every hide, whatever its cause, runs the end-of-boss-battle flow.
    /// </summary>
    protected override void DoHide()
    {
        OnShowBoss();
    }

    void OnShowBoss()
    {
        SingerObject<EventDispatcher>.inst.DispatchEvent("OnEndBossBattle", _lvl);

        Debug.Log(_lvl);

        // Levels above 3 show the boss warning scene; level 3 and below play the scene effect and
        // enter a normal battle on the current map directly.
        if (_lvl > 3)
        {
            BossWarningDialog.inst.ShowNewScene();
        }
        else
        {
            GameWindow.inst.PlayNewSceneEff();
            SingerMonoObject<BattleMgr>.inst.EnterBattle((int)SingerObject<GameSceneMgr>.inst.curMap, -1, false, BattleMgr.BattleType.Normal, false);
            GameWindow.inst.ChangeScene();
        }


    }

    void OnEndBossBattle()
    {

        SingerObject<EventDispatcher>.inst.DispatchEvent("OnEndBossBattle", _lvl);
    }

    protected override void ReLoad()
    {

        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    #endregion

    private string _exp;
    private string _money;


    /// <summary>
    /// The reward must be stored before Show, because DoShow reads _money for its text;
    /// DiamondState runs after Show so the button reflects the current balance.
    /// </summary>
    public void SetDataAndShow(string exp, string money, int lvl)
    {
        _exp = exp;
        _money = money;

        _lvl = lvl;


        Show();

        DiamondState();

    }

    int _lvl;

    float cd;

    /// <summary>
    /// Turns off both the UIButton and its BoxCollider when diamonds are short, so the button
    /// neither looks active nor takes clicks; turns both on otherwise.
    /// </summary>
    public void DiamondState()
    {
        if (!SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamones_Victory.ToString(), SLongMoneyMgr.MoneyType.Diamond))
        {
            Diamond.GetComponent<UIButton>().isEnabled = false;
            Diamond.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            Diamond.GetComponent<UIButton>().isEnabled = true;
            Diamond.GetComponent<BoxCollider>().enabled = true;
        }
    }
    int victoryAds;

    /// <summary>
    /// Spine track callback that reactivates goPanel if it still exists.
    /// </summary>
    public void onSkeFinish(Spine.TrackEntry num)
    {
        Debug.Log("我切换回来了");
        if (goPanel != null)
        {
            goPanel.SetActive(true);
        }
    }

    bool isClose;
    bool isTop = true;
    /// <summary>
    /// Acts once per showing: DoShow clears isClose, and each close path in this class sets it.
    /// </summary>
    public override void DoPauseKey()
    {
        if (!isClose)
        {
            isClose = true;
            toNext();
            UIUtils.CloseWindows(Ts, this, Shadow2);
        }
    }
}
