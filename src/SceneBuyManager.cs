/*
 * Prices and buys scene items. Each item id has a purchase count per map, kept in saved lists, and
 * gold prices grow with that count. GetBuyMoney decides whether an id costs gold, diamonds or an
 * ad, or is locked or out of range, and Buy carries that out. A completed purchase fires
 * OnBuySuccess and then either shows a free-upgrade panel or produces the item. One ad-offer id
 * per map is tracked separately. Init must run before pricing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景购买物品管理
/// </summary>
public class SceneBuyManager : SingerObject<SceneBuyManager>
{
    public Action<SceneThingManager.BigMapType, int> OnBuySuccess;
    SceneThingManager.BigMapType adsBuyBmt;
    /// <summary>
    /// Item id waiting for an ad reward, with adsBuyBmt as its map; -1 when no ad purchase is
    /// pending.
    /// </summary>
    int adsBuyId = -1;

    /// <summary>
    /// 记录每个场景购买的次数
    /// </summary>
    Dictionary<SceneThingManager.BigMapType, List<long>> buyTimes;

    string SAVE_KEY = Application.productName + "_BUY_TIMES_";
    public int adsIdStart = 4;

    public void Init()
    {
        buyTimes = new Dictionary<SceneThingManager.BigMapType, List<long>>();
        // Only map index 0 is loaded, and its list is padded with zeros so every table item has a
        // count at index id-1.
        for (int i = 0, lenth = 1; i < lenth; i++)
        {
            SceneThingManager.BigMapType bmt = (SceneThingManager.BigMapType)i;
            buyTimes[bmt] = UtilsTableData.GetLongListFromCache(SAVE_KEY + i);

            while (buyTimes[bmt].Count < TableThingList.inst.list.Count)
                buyTimes[bmt].Add(0);
        }

        initAdsBuyed();
    }

    public string GetQuickBuyMoney(SceneThingManager.BigMapType bmt)
    {
        int uLvl = GetQuickBuyLvl(bmt);
        var data = SingerObject<CombineThingDataManager>.inst.GetThingData(uLvl);
        // Without item data for the level the price is "0"; otherwise it is the regular price,
        // which skips GetBuyMoney's diamond and lock rules.
        if (data != null)
            return GetBuyMoney1(bmt, uLvl).moneyValue;
        return "0";
    }
    public int GetQuickBuyLvl(SceneThingManager.BigMapType bmt)
    {
        // The highest level reached plus fast_buy, never below 1; a max of 8 with fast_buy -3
        // gives 5.
        return Mathf.Max(SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt) + SceneProjectEntry.gameSetting.fast_buy, 1);
    }

    public string GetFirstBuyMoney1(SceneThingManager.BigMapType bmt, int id)
    {
        CombineThingData ctd = SingerObject<CombineThingDataManager>.inst.GetThingData(id);
        if (ctd == null)
            return "0";
        if (id == 1)
        {
            return SLongNumberCalculator.multiply(ctd.moneyBuyStart, Mathf.Pow(SceneProjectEntry.gameSetting.incCoins_lv1, 0));
        }
        else
        {
            return SLongNumberCalculator.multiply(ctd.moneyBuyStart, Mathf.Pow(SceneProjectEntry.gameSetting.incCoins_lv2, 0));
        }
    }
    /// <summary>
    /// Ids above the current max level are Max. Id 1 goes straight to the regular price. Ids 2 and
    /// 3 cost diamonds beyond max + coins_Buy and gold otherwise. Higher ids are locked beyond max
    /// + diamond_BuyLv, cost diamonds beyond max + coins_Buy if the item has a diamond price, and
    /// cost gold otherwise. With max 10, diamond_BuyLv -2 and coins_Buy -4, ids 9 and 10 are
    /// locked, 7 and 8 cost diamonds, and 4 to 6 cost gold.
    /// </summary>
    public Money GetBuyMoney(SceneThingManager.BigMapType bmt, int id)
    {
        int curMaxId = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt);
        if (id > curMaxId)
        {
            return new Money((int)Money.SpMoneyType.Max, 0);
        }
        CombineThingData ctd = SingerObject<CombineThingDataManager>.inst.GetThingData(id);
        if (id == 1)
        {
            return GetBuyMoney1(bmt, id);
        }
        else if (id <= 3)
        {
            if (curMaxId + SceneProjectEntry.gameSetting.coins_Buy < id)
            {
                return new Money((int)SLongMoneyMgr.MoneyType.Diamond, ctd.tableData.diamond_coin);
            }
            else
            {
                return GetBuyMoney1(bmt, id);
            }
        }
        else
        {
            if (id > curMaxId + SceneProjectEntry.gameSetting.diamond_BuyLv)
            {
                return new Money((int)Money.SpMoneyType.Null, id - SceneProjectEntry.gameSetting.coins_Buy); //等级条件没达到
            }
            else if (id > curMaxId + SceneProjectEntry.gameSetting.coins_Buy && ctd.tableData.diamond_coin != 0)
            {
                return new Money((int)SLongMoneyMgr.MoneyType.Diamond, ctd.tableData.diamond_coin);
            }
            else
            { return GetBuyMoney1(bmt, id); }
        }
    }
    private Money GetBuyMoney1(SceneThingManager.BigMapType bmt, int id)
    {
        // The ad offer replaces the gold price only for the map's current ad id, at or above
        // adsIdStart, once ShopBuyAds is unlocked at the map's max level.
        if (isAdsBtn(bmt, id) && id >= adsIdStart
            && SingerObject<LevelUnlockMgr>.inst.IsUnlock(LevelUnlockMgr.UnlockFunction.ShopBuyAds, SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt)))
        {
            return new Money((int)Money.SpMoneyType.LookAds, 1);
        }

        CombineThingData ctd = SingerObject<CombineThingDataManager>.inst.GetThingData(id);
        // Price = moneyBuyStart × factor^buyCount × sale, with one factor for level 1 and another
        // for all higher levels; a start of 100, a factor of 1.2, 2 buys and a sale of 1 give 144.
        if (id == 1)
        {
            return new Money((int)SLongMoneyMgr.MoneyType.Gold,
                SLongNumberCalculator.multiply(ctd.moneyBuyStart, (Mathf.Pow(SceneProjectEntry.gameSetting.incCoins_lv1,
                GetBuyTimes(bmt, id)) * SingerObject<DiscountManager>.inst.GetSale(bmt))));
        }
        else
        {
            return new Money((int)SLongMoneyMgr.MoneyType.Gold,
                SLongNumberCalculator.multiply(ctd.moneyBuyStart, (Mathf.Pow(SceneProjectEntry.gameSetting.incCoins_lv2,
                GetBuyTimes(bmt, id)) * SingerObject<DiscountManager>.inst.GetSale(bmt))));
        }
    }

    /// <summary>
    /// Marks the id as ad-bought and clears the map's ad slot. It then runs the normal completion,
    /// which counts the buy as a gold buy, shows the award panel and clears the pending id.
    /// </summary>
    public void LookAdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        recordAdsBuyed(adsBuyBmt, adsBuyId);
        BuyComplected(adsBuyBmt, adsBuyId);
        Panel_Award.inst.SetDataAndShow(adsBuyId);
        adsBuyId = -1;
    }

    public void Buy(int id, Money money, SceneThingManager.BigMapType bmt = SceneThingManager.BigMapType.Earth)
    {
        // Ad offers first check that a new item fits, then wait for the reward callback or, in
        // test mode, complete at once.
        if (money.moneyType == (int)Money.SpMoneyType.LookAds)
        {
            if (SingerObject<SceneThingManager>.inst.CanProduceNewThing(bmt, id))
            {

                adsBuyBmt = bmt;
                adsBuyId = id;
                if (SceneProjectEntry.inst.IsTest)
                {
                    LookAdsCallBack();
                }
                else
                {
                    PlayAds();
                }
            }
            else
            {
                var td = TableDescriptionList.inst.list[1];
                SingerObject<SceneMessageManager>.inst.ShowTip(td);
            }
            return;
        }

        if (money.moneyType == (int)Money.SpMoneyType.Null || money.moneyType == (int)Money.SpMoneyType.Max)
        {
            return;
        }
        SLongMoneyMgr.MoneyType mt = (SLongMoneyMgr.MoneyType)money.moneyType;
        if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(money.moneyValue, mt))
        {
            // Space is checked before payment, so a full scene shows a tip and takes no money.
            if (SingerObject<SceneThingManager>.inst.CanProduceNewThing(bmt, id))
            {
                SingerObject<SLongMoneyMgr>.inst.UseMoney(money.moneyValue, mt);
                BuyComplected(bmt, id, mt == SLongMoneyMgr.MoneyType.Diamond);
            }
            else
            {
                var td = TableDescriptionList.inst.list[1];
                SingerObject<SceneMessageManager>.inst.ShowTip(td);
            }
        }
        else
        {
            Debug.LogError("没有足够的金币");
        }
    }

    public long GetBuyTimes(SceneThingManager.BigMapType bmt, int id)
    {
        return UtilsCollections.GetByIndex<long>(buyTimes[bmt], id - 1);
    }

    void PlayAds()
    {
        Cache.instance.adsType = Cache.AdsType.Shop;
        Admobs_Manager.instance.ShowRewardBasedVideo();
        AdsManager.Instance.onShowRewardAdtoId("free_warrior");
        CTBugAds = PlayerPrefs.GetInt("CTBugAds");
        CTBugAds++;
        PlayerPrefs.SetInt("CTBugAds", CTBugAds);
        Sender_Statistics.instance.RecordCustomEvent("CTBugAds", PlayerPrefs.GetInt("CTBugAds"));
    }

    /// <summary>
    /// Only non-diamond buys raise the count, so diamond purchases leave the gold price unchanged.
    /// If FreeUpgrade_Condition returns a higher id, the level-up panel opens and UpLvlCallBack
    /// produces whatever level it passes back.
    /// </summary>
    void BuyComplected(SceneThingManager.BigMapType bmt, int id, bool isDiamond = false)
    {
        if (!isDiamond)
            RecordBuyTimes(bmt, id);
        UtilsEvent.Excute(OnBuySuccess, bmt, id);
        int curMaxLvl = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt);
        int upid = FreeUpgrade_Condition.CanUpgrade(id, curMaxLvl);
        if (upid > 0)
        {
            Panel_LevelUp.inst.callback = UpLvlCallBack;
            Panel_LevelUp.inst.SetDataAndShow(id, upid, (int)bmt, -1, -1);
        }
        else
        {
            ProduceNewThing(bmt, id);
        }
    }

    void ProduceNewThing(SceneThingManager.BigMapType bmt, int id)
    {
        SceneAndIndex sai = SingerObject<SceneThingManager>.inst.ProduceNewThing(bmt, id, true, true);
        if (sai != null)
            SingerObject<ObjectPoolMgr>.inst.ReturnPool<SceneAndIndex>(sai);
    }

    void RecordBuyTimes(SceneThingManager.BigMapType bmt, int id)
    {
        var l = buyTimes[bmt];
        l[id - 1]++;
    }
    void UpLvlCallBack(int _uLvl, int bmp, int sst, int ind)
    {
        ProduceNewThing((SceneThingManager.BigMapType)bmp, _uLvl);
    }

    public void Save()
    {
        // Saves only map 0, matching Init, and writes nothing if Init has not created the lists.
        int lenth = 1;
        if (buyTimes == null)
            return;
        for (int i = 0; i < lenth; i++)
        {
            UtilsTableData.SaveDatas(SAVE_KEY + i, buyTimes[(SceneThingManager.BigMapType)i]);
        }
        saveAdsBuyed();
    }

    string ADS_BTN_BUYS => Application.productName + "_ADS_BTN_BUYS";
    List<int> adsBuyed;
    List<int> adsBtn;
    string ADS_BTNS => Application.productName + "_ADS_BTNS";
    void initAdsBuyed()
    {
        adsBuyed = UtilsTableData.GetIntListFromCache(ADS_BTN_BUYS);
        int lenth = 1;
        while (adsBuyed.Count < lenth)
        {
            adsBuyed.Add(0);
        }

        adsBtn = UtilsTableData.GetIntListFromCache(ADS_BTNS);
        while (adsBtn.Count < lenth)
        {
            adsBtn.Add(0);
        }
    }
    bool isAdsBtn(SceneThingManager.BigMapType bmt, int id)
    {
        // Each map has one ad id in adsBtn, and the ad button appears on it only while the show
        // rule allows ads.
        return SingerObject<Admob_BtnShowRule>.inst.CanShowAdsBtn() && adsBtn[(int)bmt] == id;
    }

    int CTBugAds;
    /// <summary>
    /// While the highest ad-bought id is below a positive max + ads_BuyLv_1, that sum becomes the
    /// ad id. Otherwise an existing id at or above max + ads_BuyLv_2 is kept; if there is none, one
    /// is drawn from max + ads_BuyLv_2 to max + ads_BuyLv_1. With max 8, lv_1 2, lv_2 -1 and
    /// adsBuyed 10, an id of 7 or more is kept, otherwise 7 to 10 is drawn.
    /// </summary>
    public void ResetAdsBtn(SceneThingManager.BigMapType bmt)
    {
        int curMaxId = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt);
        int adsBuyOne = curMaxId + SceneProjectEntry.gameSetting.ads_BuyLv_1;
        if (adsBuyOne > 0 && adsBuyed[(int)bmt] < adsBuyOne)
        {
            adsBtn[(int)bmt] = adsBuyOne;
            return;
        }

        int idxV = adsBtn[(int)bmt];
        if (idxV > 0 && idxV >= curMaxId + SceneProjectEntry.gameSetting.ads_BuyLv_2)
        {
            return;
        }
        int randDis = SceneProjectEntry.gameSetting.ads_BuyLv_1 - SceneProjectEntry.gameSetting.ads_BuyLv_2;
        int randV = UnityEngine.Random.Range(0, randDis + 1);
        adsBtn[(int)bmt] = curMaxId + SceneProjectEntry.gameSetting.ads_BuyLv_2 + randV;
    }

    void saveAdsBuyed()
    {
        UtilsTableData.SaveDatas(ADS_BTN_BUYS, adsBuyed);
        UtilsTableData.SaveDatas(ADS_BTNS, adsBtn);
    }
    /// <summary>
    /// Keeps the highest ad-bought id per map, uses one ad allowance and zeroes the slot so
    /// ResetAdsBtn chooses anew.
    /// </summary>
    void recordAdsBuyed(SceneThingManager.BigMapType bmt, int id)
    {
        if (id > adsBuyed[(int)bmt])
        {
            adsBuyed[(int)bmt] = id;
        }
        SingerObject<Admob_BtnShowRule>.inst.UseAdsTimes();
        adsBtn[(int)bmt] = 0;
    }
}
