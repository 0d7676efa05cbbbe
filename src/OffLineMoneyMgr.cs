/*
 * Tracks how long the game has been away and turns that time into offline earnings. One
 * OffLineTimeUnit per earnings kind holds banked seconds in offLineTime and, while its clock runs,
 * the second it restarted in startCalTime; only kind 0 is handled, as every loop stops at max = 1.
 * Init rebuilds the units from timestamps written by Save, StopCal freezes the clock on resume,
 * and ContinueOffline restarts it when the app pauses. The Take methods credit SLongMoneyMgr and
 * clear the banked seconds, and rates per second are read from OffLineUnitCalculate at each
 * computation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// While isStopCal is false, the seconds since startCalTime count on top of offLineTime; isUnlock
/// false makes the kind earn nothing.
/// </summary>
public class OffLineTimeUnit
{
	public bool isStopCal;
	public long offLineTime;
	public long startCalTime;
	public bool isUnlock;
}

public class OffLineMoneyMgr : SingerObject<OffLineMoneyMgr>
{
	string offLineTimesKey = Application.productName + "_offLineTimes";
	string spiritSkillKey = Application.productName + "_spiritSkill";

    /// <summary>
    /// Cap on counted seconds; Init raises it by the offline-time skill percentage.
    /// </summary>
    public int MAX_OFFLINE_SECOND = 2 * 60 * 60;


    Dictionary<int, long> offLineSecond;
	public Dictionary<int, OffLineTimeUnit> offLineTimeUnit;
	public Dictionary<int, string> offLineMoneyUnit;

	public OffLineMoneyGetType getType;

    string zero = "0";
	public enum OffLineMoneyGetType
	{
		Second,
		Minue,
		Hours
	}

	/// <summary>
	/// Example: a base of 7200 with a skill value of 50 gives 7200 + 3600 = 10800 seconds. Saved
	/// entries hold a timestamp, so a stored 9700 read at second 10500 yields 800 banked seconds,
	/// never below 0. Every unit starts frozen until ContinueOffline runs.
	/// </summary>
	public void Init(int _maxOfflineSecond = 2 * 60 * 60)
    {
		MAX_OFFLINE_SECOND = _maxOfflineSecond + (int)(_maxOfflineSecond * GetSpiritSkill());
        
        offLineSecond = UtilsTableData.GetIntLongDatasFromCache(offLineTimesKey);

        offLineTimeUnit = new Dictionary<int, OffLineTimeUnit>();
		int max = 1;
		long curSec = UtilsTime.GetNowSecond();
		for (int i = 0; i < max; i++)
		{
			offLineTimeUnit[i] = new OffLineTimeUnit();
			offLineTimeUnit[i].isStopCal = true;
			if (!offLineSecond.ContainsKey(i))
			{
				if (SingerObject<EarningsKindMgr>.inst.isUnlock((EarningsKindMgr.EarningsKindType)i))
				{
					offLineSecond[i] = 0;
					offLineTimeUnit[i].offLineTime = 0;
					offLineTimeUnit[i].isUnlock = true;
					offLineTimeUnit[i].startCalTime = curSec;
				}
			}
			else
			{
                if (SingerObject<EarningsKindMgr>.inst.isUnlock((EarningsKindMgr.EarningsKindType)i))
				{
					offLineSecond[i] = (long)Mathf.Max(curSec - offLineSecond[i], 0);
					offLineTimeUnit[i].offLineTime = offLineSecond[i];
					offLineTimeUnit[i].isUnlock = true;
					offLineTimeUnit[i].startCalTime = curSec;
				}
				else
				{
					offLineSecond[i] = 0;
					offLineTimeUnit[i].offLineTime = 0;
				}
			}
		}

	}

    public string GetOffLineMoney()
    {
        string total = zero;
        int max = 1;
        for (int i = 0; i < max; i++)
        {
            total = SLongNumberCalculator.add(total, GetOffLineMoney((EarningsKindMgr.EarningsKindType)i));
        }

        return total;
    }

	/// <summary>
	/// isGet is passed to DoubleTimeManager.UseDoubleTime, and the seconds it returns are added
	/// after the cap.
	/// </summary>
	public string GetOffLineMoney(EarningsKindMgr.EarningsKindType mt, bool isGet = false)
    {
        OffLineTimeUnit unit = UtilsCollections.GetByKey(offLineTimeUnit, (int)mt);
        long second = 0;
        if (!unit.isUnlock)
        {
            second = 0;
        }
        else
        {
            if (unit.isStopCal)
            {
                second = unit.offLineTime;
            }
            else
            {
                second = unit.offLineTime + UtilsTime.GetNowSecond() - unit.startCalTime;
            }
        }

		// The cap is applied before unit conversion. In Hours mode, 7199 seconds become 1 through
		// integer division, and the result is the per-unit rate string multiplied by that count.
		second = Mathf.Min((int)second, MAX_OFFLINE_SECOND);
		second += SingerObject<DoubleTimeManager>.inst.UseDoubleTime(mt, second, isGet);
		switch (getType)
		{
			case OffLineMoneyGetType.Minue:
				second = second / 60;
				break;

			case OffLineMoneyGetType.Hours:
				second = second / 3600;
				break;
		}
        offLineMoneyUnit = OffLineUnitCalculate.GetMoneyUnit();
        return SLongNumberCalculator.multiply(UtilsCollections.GetByKey(offLineMoneyUnit, (int)mt), "" + second);
	}

	/// <summary>
	/// Converts a given second count without the cap, the running clock or double time, using the
	/// rates last stored in offLineMoneyUnit by the other overload.
	/// </summary>
	public string GetOffLineMoney(EarningsKindMgr.EarningsKindType mt, long second)
	{

		switch (getType)
		{
			case OffLineMoneyGetType.Minue:
				second = second / 60;
				break;

			case OffLineMoneyGetType.Hours:
				second = second / 3600;
				break;
		}
		return SLongNumberCalculator.multiply(UtilsCollections.GetByKey(offLineMoneyUnit, (int)mt), "" + second);
	}

    /// <summary>
    /// Credits the currency mapped to the kind with its earnings times rate, calling
    /// GetOffLineMoney with isGet true, then clears the banked seconds.
    /// </summary>
    public void TakeOffLineMoney(EarningsKindMgr.EarningsKindType mt, int rate = 1)
    {
        SingerObject<SLongMoneyMgr>.inst.AddMoney(SLongNumberCalculator.multiply(GetOffLineMoney(mt, true), rate), SingerObject<EarningsKindMgr>.inst.GetKindMoneyType(mt));
		offLineTimeUnit[(int)mt].offLineTime = 0;
    }

	public void TakeOffLineMoney(int rate = 1)
	{
		int max = 1;
		for (int i = 0; i < max; i++)
        {
			TakeOffLineMoney((EarningsKindMgr.EarningsKindType)i, rate);
		}
	}

    /// <summary>
    /// Credits an already computed amount to Money1 and clears the banked seconds of every unit;
    /// with addToMoney false it only clears.
    /// </summary>
    public void TakeOffLineMoneyKown(string money, int rate = 1, bool addToMoney = true)
    {
		
		int max = 1;
		for (int i = 0; i < max; i++)
        {
            offLineTimeUnit[i].offLineTime = 0;
        }
        if (addToMoney)
        {
            SingerObject<SLongMoneyMgr>.inst.AddMoney(SLongNumberCalculator.multiply(money, rate), SLongMoneyMgr.MoneyType.Money1);
        }
    }

	public void StopCal()
	{
		int max = 1;
		long curSec =UtilsTime.GetNowSecond();
		for (int i = 0; i < max; i++)
		{
			offLineTimeUnit[i].isStopCal = true;
			// Folds the seconds since the last restart into offLineTime before freezing.
			offLineTimeUnit[i].offLineTime += curSec - offLineTimeUnit[i].startCalTime;
		}
	}

	public void ContinueOffline(EarningsKindMgr.EarningsKindType unContinue)
	{
		int max = 1;
		long curSec =UtilsTime.GetNowSecond();
		for (int i = 0; i < max; i++)
		{
            if (!offLineTimeUnit[i].isStopCal)
            {
                offLineTimeUnit[i].offLineTime += curSec - offLineTimeUnit[i].startCalTime;
            }
			offLineTimeUnit[i].isStopCal = false;
			offLineTimeUnit[i].startCalTime = curSec;
		}

		// The excluded kind is frozen again only when its index is below max.
		if ((int)unContinue < max)
		{
			offLineTimeUnit[(int)unContinue].isStopCal = true;
		}
	}

    public void ContinueOffline()
    {
        int max = 1;

        long curSec = UtilsTime.GetNowSecond();
        try
        {
            for (int i = 0; i < max; i++)
            {
                if (!offLineTimeUnit[i].isStopCal)
                {
                    offLineTimeUnit[i].offLineTime += curSec - offLineTimeUnit[i].startCalTime;
                }

                offLineTimeUnit[i].isStopCal = false;
                offLineTimeUnit[i].startCalTime = curSec;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

    }

    public void Save()
    {
        long curSec = UtilsTime.GetNowSecond();

        List<int> keys = new List<int>();
        int max = 1;
        for (int i = 0; i < max; i++)
        {
            keys.Add(i);
        }

        UtilsCollections.ListDoSomething(keys, (k, ind) => {
            // Saves the moment the banked time would have started: for a frozen unit, now minus
            // banked seconds; for a running one, startCalTime minus banked seconds. With
            // startCalTime 10000 and 300 banked, 9700 is stored, so Init at 10500 restores 800.
            // Locked or missing units store the current second, which restores 0.
            if (offLineTimeUnit.ContainsKey(k) && offLineTimeUnit[k].isUnlock)
            {
                if (offLineTimeUnit[k].isStopCal)
                {
                    offLineSecond[k] = curSec - offLineTimeUnit[k].offLineTime;
                }
                else
                {
                    offLineSecond[k] = offLineTimeUnit[k].startCalTime - offLineTimeUnit[k].offLineTime;
                }
            }
            else
            {
                offLineSecond[k] = curSec;
            }
        });

        UtilsTableData.SaveDatas(offLineTimesKey, offLineSecond);
    }



	/// <summary>
	/// A skill value of 25 gives 0.25; without an OutLineTime skill on the first skill manager, the
	/// result is 0.
	/// </summary>
	public float GetSpiritSkill()
	{
		return getSpiritSkill() / 100f;
	}

	public int getSpiritSkill()
	{
		Skill skill = SingerObject<SceneThingManager>.inst.skillManagers[0].GetSkill(SkillMgr.SkillType.OutLineTime);

		if (skill == null)
		{
			return 0;
		}
		return skill.GetCurAddValue();
	}
}
