/*
 * The unit shop: one row a unit level, up to the highest level reached on the current map, each
 * with its price from SceneBuyManager.GetBuyMoney: coins, diamonds, an ad (marked with the coins
 * the unit is worth), or a lock naming the level to reach first. A row also shows how many times
 * the unit was bought. Tapping a row buys it through SceneBuyManager.Buy, which also runs the ad
 * path; every purchase refreshes the rows and the choice of the ad row.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_Shop : Window
{
    static Panel_Shop _inst;
    static string UIPath { get { return "Page_Shop"; } }

    public static Panel_Shop inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<Panel_Shop>();
            }
            return _inst;
        }
    }

    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public ButtonState Close;
    public LanguageComponent Title;
    public ListView ShopView;

    private List<int> ids = new List<int>();
    private bool isClose;

    protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
        ShopView = transform.Find("GameObject/ShopView").GetComponent<ListView>();

        if (UIUtils.CanClose)
        {
            Shadow.OnClick = (go) =>
            {
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            };
        }
        Close.OnClick = (go) =>
        {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };

        ShopView.OnInitItemEvent = (it) =>
        {
            it.AddCustomObj("role", it.transform.Find("role").GetComponent<UISprite>());
            it.AddCustomObj("level", it.transform.Find("level").GetComponent<UILabel>());
            it.AddCustomObj("times", it.transform.Find("times").GetComponent<UILabel>());
            it.AddCustomObj("buy", it.transform.Find("buy").gameObject);
            it.AddCustomObj("coin", it.transform.Find("buy/coin").gameObject);
            it.AddCustomObj("diamond", it.transform.Find("buy/diamond").gameObject);
            it.AddCustomObj("ads", it.transform.Find("buy/ads").gameObject);
            it.AddCustomObj("price", it.transform.Find("buy/price").GetComponent<UILabel>());
            it.AddCustomObj("lock", it.transform.Find("lock").gameObject);
            it.AddCustomObj("lockLevel", it.transform.Find("lock/level").GetComponent<UILabel>());
        };

        ShopView.OnDisplayItemEvent = (it, obj) =>
        {
            int id = obj.TransformObj<int>();
            it.name = id.ToString();
            SceneThingManager.BigMapType bmt = SingerObject<GameSceneMgr>.inst.curMap;
            Money m = SingerObject<SceneBuyManager>.inst.GetBuyMoney(bmt, id);
            bool isLock = m.moneyType == (int)Money.SpMoneyType.Null;
            bool isAds = m.moneyType == (int)Money.SpMoneyType.LookAds;

            SetSprite(it.GetCustomObj<UISprite>("role"), "role_" + id);
            SetText(it.GetCustomObj<UILabel>("level"), "LV" + id);
            SetText(it.GetCustomObj<UILabel>("times"), SingerObject<SceneBuyManager>.inst.GetBuyTimes(bmt, id).ToString());
            SetActive(it.GetCustomObj<GameObject>("buy"), !isLock);
            SetActive(it.GetCustomObj<GameObject>("lock"), isLock);
            SetActive(it.GetCustomObj<GameObject>("coin"), m.moneyType == (int)SLongMoneyMgr.MoneyType.Money1);
            SetActive(it.GetCustomObj<GameObject>("diamond"), m.moneyType == (int)SLongMoneyMgr.MoneyType.Diamond);
            SetActive(it.GetCustomObj<GameObject>("ads"), isAds);
            if (isLock)
                SetText(it.GetCustomObj<UILabel>("lockLevel"), "LV" + m.moneyValue);
            else
                SetText(it.GetCustomObj<UILabel>("price"), SingerObject<SLongUnitTransform>.inst.Transform(
                    isAds ? SingerObject<SceneBuyManager>.inst.GetFirstBuyMoney1(bmt, id) : m.moneyValue));
        };

        ShopView.OnClickEvent = (index) =>
        {
            int id = ids[index];
            SceneThingManager.BigMapType bmt = SingerObject<GameSceneMgr>.inst.curMap;
            SingerObject<SceneBuyManager>.inst.Buy(id, SingerObject<SceneBuyManager>.inst.GetBuyMoney(bmt, id), bmt);
        };

        SingerObject<SceneBuyManager>.inst.OnBuySuccess += (bmt, id) =>
        {
            if (isShowing)
                Fresh();
        };
    }

    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        UIUtils.OpenWindows(Ts, this, Shadow2);
        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        Fresh();
    }

    void Fresh()
    {
        SceneThingManager.BigMapType bmt = SingerObject<GameSceneMgr>.inst.curMap;
        SingerObject<SceneBuyManager>.inst.ResetAdsBtn(bmt);
        ids.Clear();
        int max = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt);
        for (int i = 1; i <= max; i++)
            ids.Add(i);
        ShopView.SetData(ids);
    }

    public override void DoPauseKey()
    {
        if (!isClose)
        {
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
