/*
 * Runs the lucky spin panel: it lists six prizes from TableLuckSpinList, shows the spins left and
 * turns a finished spin into an award. It is a lazily created singleton on the Page_Roulette
 * prefab, built on Panel_RouletteBase, whose DoInit runs first. Closing through the shadow, the
 * close button or the pause key is refused while Roulette.instance.isWork is set. FinishCallBack
 * receives a 1-based prize id, reads row id - 1 and opens Panel_Award with the computed amount.
 * ExpendTimes lowers the spin counter kept in Cache.
 */
using UnityEngine;

public class Panel_Roulette : Panel_RouletteBase
{
    private static Panel_Roulette _inst;
    private static string UIPath { get { return "Page_Roulette"; } }

    public static Panel_Roulette inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Roulette>();
            }
            return _inst;
        }
    }
    protected override void DoInit()
    {
        base.DoInit();
        // CanClose is read only once, here. The shadow click is wired only if CanClose was true
        // when the panel was first set up.
        if (UIUtils.CanClose)
        {
            Shadow.OnClick = go =>
            {
                if (!Roulette.instance.isWork)
                {
                    isClose = true;
                    UIUtils.CloseWindows(Ts, this, Shadow2);
                }
            };
        }
        Close.OnClick = go =>
        {
            if (!Roulette.instance.isWork)
            {
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
        };
        // The diamond price is set once at init from the first row of TableDiamondsExpendList, so
        // later showings do not refresh it.
        SetText(diamond, TableDiamondsExpendList.inst.list[0].diamonds_LuckySpin.ToString());
    }

    private int _id;
    private bool isClose;
    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        UIUtils.OpenWindows(Ts, this, Shadow2, () =>
        {
            EFF.Init();
        });
        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(AdsLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(AdsLan.key));
        // The denominator is fixed at 3, so RouletteTimes 2 shows "2/3".
        SetText(Times, Cache.instance.RouletteTimes + "/3");
        // Labels award1 to award6 map to table rows 0 to 5, so the table needs at least six rows.
        SetText(award1, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[0].desc));
        SetText(award2, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[1].desc));
        SetText(award3, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[2].desc));
        SetText(award4, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[3].desc));
        SetText(award5, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[4].desc));
        SetText(award6, SingerObject<LanguageManager>.inst.GetTxt(TableLuckSpinList.inst.list[5].desc));
        SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.OnSpinHide, null);
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    public void FinishCallBack(int id)
    {
        _id = id;
        try
        {
            // id is 1-based, so id 1 reads row 0. The row's award_id is cast to AwardType to
            // choose how the amount is worked out.
            AwardMgr.AwardType awardType = (AwardMgr.AwardType)TableLuckSpinList.inst.list[id - 1].award_id;
            switch (awardType)
            {
                case AwardMgr.AwardType.OneHourCoin:
                    // A coin prize is the current map's income per second times a duration.
                    // award_value 2 gives 2 × 3600 = 7200 seconds here, or 2 × 60 = 120 seconds in
                    // the minute case below.
                    string aa = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(SingerObject<GameSceneMgr>.inst.curMap), TableLuckSpinList.inst.list[id - 1].award_value * 60 * 60);
                    Panel_Award.inst.SetDataAndShow(_id, TableLuckSpinList.inst.list[_id - 1].desc, aa, true);
                    break;
                case AwardMgr.AwardType.OneMinueCoin:
                    string gs = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(SingerObject<GameSceneMgr>.inst.curMap), TableLuckSpinList.inst.list[id - 1].award_value * 60);
                    Panel_Award.inst.SetDataAndShow(_id, TableLuckSpinList.inst.list[_id - 1].desc, gs, true);
                    break;
                case AwardMgr.AwardType.Diamond:
                    // A diamond prize passes award_value as text, with false as the last argument.
                    // Like the coin cases, this branch does not call GetAward; only the default
                    // branch does.
                    Panel_Award.inst.SetDataAndShow(_id, TableLuckSpinList.inst.list[_id - 1].desc, TableLuckSpinList.inst.list[id - 1].award_value.ToString() , false);
                    break;
                default:
                    GetAward(awardType, _id);
                    Panel_Award.inst.SetDataAndShow(_id, TableLuckSpinList.inst.list[_id - 1].desc, string.Empty, true);
                    break;
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("��" + id + "�Ž�������");
            throw;
        }
    }

    public void GetAward(AwardMgr.AwardType awardType, int id)
    {
        // Adds the row's award_value for the given type on the current map; id is 1-based, as in
        // FinishCallBack.
        SingerObject<AwardMgr>.inst.AddAward(awardType, TableLuckSpinList.inst.list[id - 1].award_value, SingerObject<GameSceneMgr>.inst.curMap);
    }

    public void ExpendTimes()
    {
        // Lowers the shared counter by one and refreshes the label, so 3 becomes "2/3".
        Cache.instance.RouletteTimes -= 1;
        SetText(Times, Cache.instance.RouletteTimes + "/3");
    }

    protected override void DoHide()
    {
        base.DoHide();
        // Hiding resets the award effect to None and turns the banner off.
        SingerObject<AwardMgr>.inst.ShowEffect(AwardMgr.AwardType.None);
        SDKManager.Instance.Banner(false);
    }

    public override void DoPauseKey()
    {
        // isClose stops a second close while the first close animation runs. The isWork check
        // matches the buttons, so a spin in progress keeps the panel open.
        if (!isClose)
        {
            if (!Roulette.instance.isWork)
            {
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
        }
    }
}
