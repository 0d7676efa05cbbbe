/*
 * Tracks which battle slots the player already has and sells the next one for in-game money. init
 * reads the owned slot numbers from a comma-separated PlayerPrefs string, or replaces it with all
 * ten when VIP players get everything. The table rows after that count become purchasable.
 * IsCanLockGrid only checks whether the player can pay. IsCanLock also pays and records the slot
 * through LockBattleGrid, which updates both lists and the saved string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockBattleGridCtrl
{         
    public List<TableUnlockBattlefieldGrid> list;     
    public Dictionary<string, string> unlockList;

    public List<int> UnlockGridList;
    public List<int> LockGridList;

    public string BattleGridMaxCount = "1,2,3,4,5,6,7,8,9,10";

    /// <summary>
    /// Uses UnlockGridCtrl's enum; under All, init gives VIP players every slot in
    /// BattleGridMaxCount.
    /// </summary>
    public static UnlockGridCtrl.VipUnlockType VipUnlockType = UnlockGridCtrl.VipUnlockType.All;
    public static string lockGridKey = Application.productName + "_lockGrid";

    private string lockGridStr;

    public void init()
    {
        unlockList = new Dictionary<string, string>();
        list = TableUnlockBattlefieldGridList.inst.list;
        LockGridList = new List<int>();
        UnlockGridList = new List<int>();

        // New players start owning slots 1 and 2.
        lockGridStr = PlayerPrefs.GetString(lockGridKey, "1,2");

        if (VipUnlockType == UnlockGridCtrl.VipUnlockType.All && SingerObject<PlayerInfo>.inst.IsVipEver)
        {                       
            this.lockGridStr = this.BattleGridMaxCount;
            PlayerPrefs.SetString(lockGridKey, this.BattleGridMaxCount);
        }           

        string[] strList = lockGridStr.Split(',');

        for (int i = 0; i < strList.Length; i++)
        {
            this.LockGridList.Add(int.Parse(strList[i]));
        }

        this.LockGridList.Sort();

        // Purchasable slots continue after the owned count, assuming the saved numbers run 1..n:
        // owned 1,2 with ten table rows gives slots 3 to 10.
        for (int i = LockGridList.Count + 1; i <= list.Count; i++)
        {
            this.UnlockGridList.Add(i);
        }
    }

    /// <summary>
    /// 检测是否够钱柜子
    /// </summary>
    public bool IsCanLock() {
        
        bool isEnough = false;
        float moneyValue=0.0f;

        if (this.UnlockGridList == null || this.UnlockGridList.Count == 0)
        {
            return isEnough;
        }

        int index = this.GetUnLockIndex();
        if (!index.Equals(-1))
        {
            BattleMoney money = this.GetMoneyValue(index);
            // A price that cannot be parsed leaves moneyValue at 0.
            float.TryParse(money.moneyValue, out moneyValue);
            string value = SLongNumberCalculator.multiply(SingerObject<SLongUnitTransform>.inst.GetUnitIntFormat(money.unit), moneyValue);
            Debug.Log("是否够钱解锁：" + SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(value));
            isEnough = SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(value);
            if (isEnough)
            {
                // The money is spent before the slot is recorded as owned.
                SingerObject<SLongMoneyMgr>.inst.UseMoney(value);
                this.LockBattleGrid(index);
            }
        }
        return isEnough;
    }

    public bool IsCanLockGrid()
    {

        bool isEnough = false;
        float moneyValue = 0.0f;

        if (this.UnlockGridList == null || this.UnlockGridList.Count == 0)
        {
            return isEnough;
        }

        int index = this.GetUnLockIndex();
        if (!index.Equals(-1))
        {
            BattleMoney money = this.GetMoneyValue(index);
            float.TryParse(money.moneyValue, out moneyValue);
            string value = SLongNumberCalculator.multiply(SingerObject<SLongUnitTransform>.inst.GetUnitIntFormat(money.unit), moneyValue);
            isEnough = SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(value);
        }
        return isEnough;
    }


    /// <summary>
    /// 获取已经解锁的柜子下
    /// </summary>
    /// <returns></returns>
    public int GetUnLockIndex() {

        if (this.UnlockGridList == null || this.UnlockGridList.Count <= 0)
        {
            return -1;
        }

        // The list is built in ascending order, so the first entry is the lowest-numbered slot
        // still for sale.
        return UnlockGridList[0];

    }

    /// <summary>
    /// 获取锁了多少格子
    /// </summary>
    public int GetLockCount() {

        if (this.LockGridList == null || this.LockGridList.Count <= 0) {

            // An empty or missing owned list reports 10.
            return 10;
        } 

        return this.LockGridList.Count;

    }


    /// <summary>
    /// 获取解锁showCase需要的钱，和单位
    /// </summary>
    public BattleMoney GetMoneyValue(int gridIndex)
    {
        BattleMoney value = new BattleMoney();
        // Looks up the table row whose battlefieldGridCount equals the slot number; with no match
        // the returned BattleMoney keeps its default fields.
        for (int i = 0; i < list.Count; i++)
        {
            if (this.list[i].battlefieldGridCount.Equals(gridIndex))
            {           
                value.moneyValue = this.list[i].coinCount;
                value.unit = this.list[i].unit;
                Debug.Log("第" + gridIndex + "级的格子解锁需要的金币为："+ this.list[i].coinCount + "单位：" + this.list[i].unit);
                return value; 
            }
        }
        return value;
    }

    public void LockBattleGrid(int index)
    {
        this.LockGridList.Add(index);
        this.UnlockGridList.Remove(index);
        // Appends to the saved string rather than rebuilding it, so the stored order is purchase
        // order; init sorts it on reload.
        string str = lockGridStr + "," + index;
        PlayerPrefs.SetString(lockGridKey, str);
        lockGridStr = str;
        Debug.Log("存数据：" + lockGridStr);
    }

    public void VipLockBattleGrid() {
        // Only the saved string changes; LockGridList and UnlockGridList show all ten slots after
        // the next init().
        this.lockGridStr = this.BattleGridMaxCount;
        PlayerPrefs.SetString(lockGridKey, this.BattleGridMaxCount);
    }

}
