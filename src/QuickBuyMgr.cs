/*
 * Caches the price of the quick-buy item on the current map and raises OnQuickBuyMoneyChange when
 * a fresh price differs from the cache. QuickBuy takes the quick-buy level, asks SceneBuyManager
 * for its price, and buys on the Earth map only if the wallet can cover it.
 */
using System;

public class QuickBuyMgr : SingerObject<QuickBuyMgr>
{
    public Action OnQuickBuyMoneyChange;
    string quickBuyMoney;
    public string GetQuickBuyMoney()
    {
        getQuickBuyMoney();
        if (quickBuyMoney == null)
            quickBuyMoney = SingerObject<SceneBuyManager>.inst.GetQuickBuyMoney(SingerObject<GameSceneMgr>.inst.curMap);
        return quickBuyMoney;
    }
    public int GetQuickBuyLvl()
    {
        return SingerObject<SceneBuyManager>.inst.GetQuickBuyLvl(SingerObject<GameSceneMgr>.inst.curMap);
    }

    public bool QuickBuy()
    {
        int uLvl = GetQuickBuyLvl();
        Money m = SingerObject<SceneBuyManager>.inst.GetBuyMoney(SingerObject<GameSceneMgr>.inst.curMap, uLvl);
        if (!SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(m.moneyValue, (SLongMoneyMgr.MoneyType)m.moneyType))
        {
            return false;
        }
        SingerObject<SceneBuyManager>.inst.Buy(uLvl, m, SceneThingManager.BigMapType.Earth);
        return true;
    }

    string getQuickBuyMoney()
    {
        return SingerObject<SceneBuyManager>.inst.GetQuickBuyMoney(SingerObject<GameSceneMgr>.inst.curMap);
    }

    public void DoQuickBuyMoneyChange()
    {
        string qbm = getQuickBuyMoney();
        // The prices are compared as strings, so the event fires only when the price text changes.
        if (quickBuyMoney != qbm)
        {
            quickBuyMoney = qbm;
            UtilsEvent.Excute(OnQuickBuyMoneyChange);
        }
    }
}
