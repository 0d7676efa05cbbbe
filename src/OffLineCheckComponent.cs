/*
 * Decides, at startup and on each resume, how offline earnings are granted. The moment the app
 * goes to the background is stored in PlayerPrefs. When more than offline_PopUpTime seconds have
 * passed since then, nonzero earnings open the offline panel unless CanShow returns false;
 * otherwise they are credited straight to Money1. StartCheck grants nothing while the guide runs.
 */
using System;
using UnityEngine;
public class OffLineCheckComponent : SingerMonoObject<OffLineCheckComponent>
{
	private bool isInit;
    public Func<bool> CanShow;
	long curOffLineTime;

    string zero = "0";
	int offLineShowTime = 600;

	public void StartCheck(EarningsKindMgr.EarningsKindType ekt = EarningsKindMgr.EarningsKindType.Max)
	{
		curOffLineTime = 0;
		// Without a stored time the value is 0, so the elapsed time is the whole current second
		// count and the panel path is taken.
		string time = PlayerPrefs.GetString("_curOffLineTime", "0");
		offLineShowTime = SceneProjectEntry.gameSetting.offline_PopUpTime;
		long.TryParse(time, out curOffLineTime);

		if(!SceneProjectEntry.inst.IsGuiding)
		{
			OffLineUnitCalculate.Set(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecondDic());
			string money;
			if (ekt == EarningsKindMgr.EarningsKindType.Max)
			{
				money = SingerObject<OffLineMoneyMgr>.inst.GetOffLineMoney();
			}
			else
			{
				money = SingerObject<OffLineMoneyMgr>.inst.GetOffLineMoney(ekt);
			}
			
			if (!string.IsNullOrEmpty(money) && money != zero)
			{
				if (UtilsTime.GetNowSecond() - curOffLineTime > offLineShowTime)
				{
                    if (CanShow == null || CanShow())
                    {
                        Panel_Offline.inst.SetDataAndShow(money);
                    }else
                    {
						SingerObject<OffLineMoneyMgr>.inst.TakeOffLineMoneyKown(money, 1);
                    }
				}
				else
				{
					SingerObject<OffLineMoneyMgr>.inst.TakeOffLineMoneyKown(money, 1);
				}
			}
		}

		if(isInit)
		{
			return;
		}
		isInit = true;

		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationPause(bool flag)
	{
		if (!flag)
		{
			if (isInit)
			{
				SingerObject<OffLineMoneyMgr>.inst.StopCal();
				// With offLineShowTime 600, pausing at second 1000 and resuming at 1700 gives 700,
				// which reruns StartCheck; resuming at 1500 credits silently instead.
				if (UtilsTime.GetNowSecond() - curOffLineTime > offLineShowTime)
				{
					StartCheck();
				}
				else
				{
                    OffLineUnitCalculate.Set(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecondDic());
					string money = SingerObject<OffLineMoneyMgr>.inst.GetOffLineMoney();

					if (!string.IsNullOrEmpty(money) && money != zero)
					{
						SingerObject<OffLineMoneyMgr>.inst.TakeOffLineMoneyKown(money, 1);
					}
				}
			}
		}
		else
		{
			curOffLineTime = UtilsTime.GetNowSecond();
			SingerObject<OffLineMoneyMgr>.inst.ContinueOffline();
			PlayerPrefs.SetString("_curOffLineTime", "" + curOffLineTime);
		}
	}


}
