/*
 * Buff shop panel with two tabs. On the income tab an ad or diamonds buy a timed AtkSpeed or Three
 * buff. On the time tab diamonds buy an instant payout worth several seconds of income. ShowByType
 * picks the tab and DoShow draws it and recomputes payouts through Init. Ad buttons record
 * curType, and AdsCallBack grants the buff later, or at once in test mode. FixedUpdate keeps the
 * remaining-time bars and labels current, and closing asks AwardMgr to show effect None.
 */
using UnityEngine;

public class Panel_Buff : Panel_BuffBase {
    private static Panel_Buff _inst;

    /// <summary>
    /// Payouts for the three time props as big-number strings, recomputed by Init from the current
    /// per-second income.
    /// </summary>
    private string _money1;
    private string _money2;
    private string _money3;
    /// <summary>
    /// Seconds of income paid by each time prop, read in DoInit from TableTimePropsList rows 0 to
    /// 2.
    /// </summary>
    private int _times1;
    private int _times2;
    private int _times3;
    private string _secondMoney;

    /// <summary>
    /// Current tab; set by ShowByType and by tab clicks, and kept between shows.
    /// </summary>
    private IntoType intoType;
    /// <summary>
    /// Scratch copy of the persisted ad counter.
    /// </summary>
    private int buffAds;
    private bool isClose;

    private static string UIPath {
        get {
            return "Page_Buff";
        }
    }

    public enum IntoType {
        IncomeProps,
        TimeProps
    }

    public static Panel_Buff inst {
        get {
            if (_inst == null) {
                var go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Buff>();
            }
            return _inst;
        }
    }

    protected override void DoInit () {
        base.DoInit();

        Close.OnClick = (go) => {
            isClose = true;
            UIUtils.CloseWindows(Tp, this, Shadow2, () => {
                SingerObject<AwardMgr>.inst.ShowEffect(AwardMgr.AwardType.None, 0f);
            });
        };

        IncomeProps.OnClick = (go) => {
            // Clicking the tab that is already active does nothing; switching to income restarts
            // both effects.
            if (intoType != IntoType.IncomeProps) {
                SetSprite(IncomeProps.gameObject.GetComponent<UISprite>(), "IncomeSelect");
                SetSprite(TimeProps.gameObject.GetComponent<UISprite>(), "TimeNomal");
                IncomeWindow.gameObject.SetActive(true);
                TimeWindow.gameObject.SetActive(false);
                EFF1.Init();
                EFF2.Init();
                intoType = IntoType.IncomeProps;
            }
        };

        TimeProps.OnClick = (go) => {
            if (intoType != IntoType.TimeProps) {
                // The time tab only opens when TimeTool is unlocked for the highest map level.
                // Otherwise a tip is shown: description row 0's text is formatted with the
                // required value and the localized name from unlock row 5.
                if(SingerObject<LevelUnlockMgr>.inst.IsUnlock(LevelUnlockMgr.UnlockFunction.TimeTool,SingerObject<GameSceneMgr>.inst.GetMapMaxLvl()))
                {
                    SetSprite (IncomeProps.gameObject.GetComponent<UISprite> (), "IncomeNomal");
                    SetSprite (TimeProps.gameObject.GetComponent<UISprite> (), "TimeSelect");
                    IncomeWindow.gameObject.SetActive (false);
                    TimeWindow.gameObject.SetActive (true);
                    intoType = IntoType.TimeProps;
                }
                else
                {
                    /// 解锁条件不足
                    TableDescription description = TableDescriptionList.inst.list[0];
                    TableLevelUnlock lvlunlock = TableLevelUnlockList.inst.list[5];
                    SingerObject<SceneMessageManager>.inst.ShowTip(string.Format(SingerObject<LanguageManager>.inst.GetTxt(description.desc),lvlunlock.value,
                    SingerObject<LanguageManager>.inst.GetTxt(lvlunlock.desc)),description);
                }
            }
        };

        Ads1.OnClick = (go) => {
            // curType is set before the ad starts so that AdsCallBack, which runs after the video,
            // knows which buff to grant.
            curType = BuffMgr.BuffType.AtkSpeed;
            // In test mode the ad is skipped and the buff is granted immediately.
            if (SceneProjectEntry.inst.IsTest) {
                AdsCallBack();
                return;
            }
            // Marks the pending reward as a buff reward; AdsCallBack resets it to Null.
            Cache.instance.adsType = Cache.AdsType.Buff;
            Admobs_Manager.instance.ShowRewardBasedVideo();
            AdsManager.Instance.onShowRewardAdtoId("buff");
            // Reads the persisted "buffAds" counter (0 if absent), adds one, saves it and reports
            // the new total as a statistics event, e.g. 4 stored becomes 5 saved and sent.
            buffAds = PlayerPrefs.GetInt("buffAds");
            buffAds++;
            PlayerPrefs.SetInt("buffAds",buffAds);
            Sender_Statistics.instance.RecordCustomEvent("buffAds",PlayerPrefs.GetInt("buffAds"));
        };

        Ads2.OnClick = (go) => {
            curType = BuffMgr.BuffType.Three;
            if (SceneProjectEntry.inst.IsTest) {
                AdsCallBack();
                return;
            }
            Cache.instance.adsType = Cache.AdsType.Buff;
            Admobs_Manager.instance.ShowRewardBasedVideo();
            AdsManager.Instance.onShowRewardAdtoId("buff");
            buffAds = PlayerPrefs.GetInt("buffAds");
            buffAds++;
            PlayerPrefs.SetInt("buffAds", buffAds);
            Sender_Statistics.instance.RecordCustomEvent("buffAds", PlayerPrefs.GetInt("buffAds"));
        };

        IncomeDiamond1.OnClick = (go) => {
            curType = BuffMgr.BuffType.AtkSpeed;
            // Both income buffs cost diamonds_Buff from row 0 of TableDiamondsExpendList. Funds
            // are checked before UseMoney, and on a shortfall the diamond shop opens instead of
            // charging.
            if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamonds_Buff.ToString(), SLongMoneyMgr.MoneyType.Diamond)) {
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamonds_Buff.ToString(), SLongMoneyMgr.MoneyType.Diamond);
                // Same duration and effect as the ad path in AdsCallBack, so paying and watching
                // give equal buffs.
                SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.AtkSpeed, SceneProjectEntry.gameSetting.inc_Buff_Time);
                SingerObject<AwardMgr>.inst.AddEffect(AwardMgr.AwardType.DoubleSpeed);
                SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM4);
            }
            else {
                Panel_Diamonds.inst.Show();
                Debug.LogError("金币不足");
            }
        };

        IncomeDiamond2.OnClick = (go) => {
            curType = BuffMgr.BuffType.Three;
            if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamonds_Buff.ToString(), SLongMoneyMgr.MoneyType.Diamond)) {
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamonds_Buff.ToString(), SLongMoneyMgr.MoneyType.Diamond);
                SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.Three, SceneProjectEntry.gameSetting.inc_buff2_Time);
                SingerObject<AwardMgr>.inst.AddEffect(AwardMgr.AwardType.Three);
                SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM4);
            }
            else {
                Panel_Diamonds.inst.Show();
                Debug.LogError("金币不足");
            }
        };

        TimeDiamond1.OnClick = (go) => {
            // In test mode the diamond check and charge are skipped, but the payout still happens.
            if (!SceneProjectEntry.inst.IsTest) {
                if (!SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableTimePropsList.inst.list[0].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond)) {
                    Panel_Diamonds.inst.Show();
                    Debug.LogError("金币不足");
                    return;
                }
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableTimePropsList.inst.list[0].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond);
            }
            // Pays the _money1 computed by the last Init, then Init recomputes all three from
            // current income so the labels match the next purchase.
            UI_GetMoney.inst.SetDataAndShow(_money1, SLongMoneyMgr.MoneyType.Money1);
            Init();
        };

        TimeDiamond2.OnClick = (go) => {
            if (!SceneProjectEntry.inst.IsTest) {
                if (!SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableTimePropsList.inst.list[1].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond)) {
                    Panel_Diamonds.inst.Show();
                    Debug.LogError("金币不足");
                    return;
                }
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableTimePropsList.inst.list[1].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond);
            }
            UI_GetMoney.inst.SetDataAndShow(_money2, SLongMoneyMgr.MoneyType.Money1);
            Init();
        };

        TimeDiamond3.OnClick = (go) => {
            if (!SceneProjectEntry.inst.IsTest) {
                if (!SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableTimePropsList.inst.list[2].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond)) {
                    Panel_Diamonds.inst.Show();
                    Debug.LogError("金币不足");
                    return;
                }
                SingerObject<SLongMoneyMgr>.inst.UseMoney(TableTimePropsList.inst.list[2].diamonds_TimeProps.ToString(), SLongMoneyMgr.MoneyType.Diamond);
            }
            UI_GetMoney.inst.SetDataAndShow(_money3, SLongMoneyMgr.MoneyType.Money1);
            Init();
        };

        // Both income diamond prices show the same table value as their click handlers charge.
        SetText(IncomeDiamondnNum1, TableDiamondsExpendList.inst.list[0].diamonds_Buff);
        SetText(IncomeDiamondnNum2, TableDiamondsExpendList.inst.list[0].diamonds_Buff);

        _times1 = TableTimePropsList.inst.list[0].getTimes;
        _times2 = TableTimePropsList.inst.list[1].getTimes;
        _times3 = TableTimePropsList.inst.list[2].getTimes;

        SetText(TimeDiamondNum1, TableTimePropsList.inst.list[0].diamonds_TimeProps);
        SetText(TimeDiamondNum2, TableTimePropsList.inst.list[1].diamonds_TimeProps);
        SetText(TimeDiamondNum3, TableTimePropsList.inst.list[2].diamonds_TimeProps);
    }

    void FixedUpdate() {
        UpdateBuff();
    }

    BuffMgr.BuffType curType;
    protected override void DoShow () {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        // The effects restart in the open animation's completion callback.
        UIUtils.OpenWindows(Tp, this, Shadow2, () => {
            EFF1.Init ();
            EFF2.Init ();
        });
        // Init runs on every show so payouts reflect income at that moment.
        Init();
        SetText(Title.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(Content2.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(Content2.key));
        SetText(TimeLan1.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(TimeLan1.key));
        SetText(TimeLan2.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(TimeLan2.key));
        SetText(TimeLan3.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(TimeLan3.key));

        switch (intoType) {
            case IntoType.IncomeProps:
                SetSprite(IncomeProps.gameObject.GetComponent<UISprite>(), "IncomeSelect");
                IncomeWindow.gameObject.SetActive(true);
                TimeWindow.gameObject.SetActive(false);
                // On the income tab, the time tab sprite shows either locked or normal, using the
                // same unlock check as the tab click.
                if(SingerObject<LevelUnlockMgr>.inst.IsUnlock(LevelUnlockMgr.UnlockFunction.TimeTool,SingerObject<GameSceneMgr>.inst.GetMapMaxLvl()))
                {
                   SetSprite(TimeProps.gameObject.GetComponent<UISprite>(), "TimeNomal");
                }
                else
                {
                    SetSprite(TimeProps.gameObject.GetComponent<UISprite>(), "TimeLock");
                }
                break;
            case IntoType.TimeProps:
                SetSprite(IncomeProps.gameObject.GetComponent<UISprite>(), "IncomeNomal");
                SetSprite(TimeProps.gameObject.GetComponent<UISprite>(), "TimeSelect");
                IncomeWindow.gameObject.SetActive(false);
                TimeWindow.gameObject.SetActive(true);
                break;
        }
    }

    protected override void ReLoad () {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    /// <summary>
    /// Grants the buff selected by the last ad button, clearing the pending ad type first. If
    /// curType is neither AtkSpeed nor Three, only the music change happens.
    /// </summary>
    public void AdsCallBack() {
        Cache.instance.adsType = Cache.AdsType.Null;
        if (curType == BuffMgr.BuffType.AtkSpeed) {
            SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.AtkSpeed, SceneProjectEntry.gameSetting.inc_Buff_Time);
            SingerObject<AwardMgr>.inst.AddEffect(AwardMgr.AwardType.DoubleSpeed);
        }else if (curType == BuffMgr.BuffType.Three) {
            SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.Three, SceneProjectEntry.gameSetting.inc_buff2_Time);
            SingerObject<AwardMgr>.inst.AddEffect(AwardMgr.AwardType.Three);
        }
        SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM4);
    }

    void UpdateBuff() {
        // Fill is remaining time divided by the cap from game settings, e.g. 300 seconds left with
        // a cap of 1200 gives 0.25; the float cast makes this a fractional division.
        BuffTime1.fillAmount = (float)SingerObject<BuffMgr>.inst.GetBuffTime(BuffMgr.BuffType.AtkSpeed) / GameSettingInfoList.inst.list [0].lim_Buff_Time;
        BuffTime2.fillAmount = (float)SingerObject<BuffMgr>.inst.GetBuffTime(BuffMgr.BuffType.Three) / GameSettingInfoList.inst.list[0].lim_Buff2_Time;

        // TransformSecond turns the remaining seconds into display text for each buff.
        SetText(TimeLabel1, UIUtils.TransformSecond(SingerObject<BuffMgr>.inst.GetBuffTime(BuffMgr.BuffType.AtkSpeed)));
        SetText(TimeLabel2, UIUtils.TransformSecond(SingerObject<BuffMgr>.inst.GetBuffTime(BuffMgr.BuffType.Three)));
    }

    /// <summary>
    /// Stores the tab before Show so DoShow draws the requested one.
    /// </summary>
    public void ShowByType(IntoType _intoType) {
        intoType = _intoType;
        Show ();
    }

    public void Init() {
        // GetMoneyPerSecond(false) returns a big-number string. Each payout is that times its
        // prop's seconds, e.g. "120" per second with _times2 of 60 gives "7200", formatted by
        // SLongUnitTransform for the labels.
        _secondMoney = SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond (false);
        _money1 = SLongNumberCalculator.multiply (_secondMoney, _times1);
        _money2 = SLongNumberCalculator.multiply (_secondMoney, _times2);
        _money3 = SLongNumberCalculator.multiply (_secondMoney, _times3);

        SetText (money1, SingerObject<SLongUnitTransform>.inst.Transform(_money1));
        SetText (money2, SingerObject<SLongUnitTransform>.inst.Transform(_money2));
        SetText (money3, SingerObject<SLongUnitTransform>.inst.Transform(_money3));
    }

    /// <summary>
    /// Same close as the Close button, but guarded by isClose so repeated back presses during the
    /// animation start only one close.
    /// </summary>
    public override void DoPauseKey () {
        if (!isClose) {
            isClose = true;
            UIUtils.CloseWindows(Tp, this, Shadow2, () => {
                SingerObject<AwardMgr>.inst.ShowEffect(AwardMgr.AwardType.None, 0f);
            });
        }
    }

    protected override void DoHide() {
        base.DoHide();
        // Turns off the banner that DoShow requested.
        SDKManager.Instance.Banner(false);
    }
}
