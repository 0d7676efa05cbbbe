/*
 * Keeps an in-memory balance per currency kind, keyed by the enum's int value, and loads it from
 * or saves it to a cache entry named after the product. Init must run before any other member,
 * because moneys is only assigned there. Every spend or gain notifies both the OnMoneyChange
 * delegate and the global EventDispatcher with the kind and the signed change.
 */
using UnityEngine;
using System.Collections.Generic;
public class MoneyMgr : SingerObject<MoneyMgr>
{
	public System.Action<MoneyType, int> OnMoneyChange;
	private Dictionary<int, int> moneys;
	private string CacheName = Application.productName + "_Moneys";

	public int GetMoney(MoneyType typ = MoneyType.Money1)
	{
		// A kind with no entry reads as 0.
		int value = 0;
		moneys.TryGetValue((int)typ, out value);
		return value;
	}

	/// <summary>
	/// When the balance is short, returns false and leaves it untouched: with 50 owned,
	/// UseMoney(60) fails and UseMoney(50) leaves 0.
	/// </summary>
	public bool UseMoney(int value, MoneyType typ = MoneyType.Money1)
	{
		if(IsEnoughMoney(value, typ))
		{
			int ownCoin = GetMoney(typ);
			moneys[(int)typ] = ownCoin - value;
            // Spends report a negative delta, so spending 30 reports -30.
            UtilsEvent.Excute(OnMoneyChange, typ, -value);
            SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.OnMoneyChange, new int[] { (int)typ, -value });
			return true;
		}

		return false;
	}

	public void AddMoney(int value, MoneyType typ = MoneyType.Money1)
	{
		int ownCoin = GetMoney(typ);
		moneys[(int)typ] = ownCoin + value;
        UtilsEvent.Excute(OnMoneyChange, typ, value);
		SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.OnMoneyChange, new int[] { (int)typ, value });
	}

    public bool IsEnoughMoney(int value, MoneyType typ = MoneyType.Money1)
	{
		int ownMoney = GetMoney(typ);

		return ownMoney >= value;
	}

	public void Save()
	{
		UtilsTableData.SaveDatas(CacheName, moneys);
	}

	public void Init()
	{
		moneys = UtilsTableData.GetIntIntDatasFromCache(CacheName);
	}

	/// <summary>
	/// 如果后续要增加钱的类型，这个类型由数据表来设置
	/// </summary>
	public enum MoneyType
	{
		/// <summary>
		/// 金币
		/// </summary>
		Money1,
		/// <summary>
		/// 钻石
		/// </summary>
		Money2,
        Sp
	}
}
