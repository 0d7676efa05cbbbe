/*
 * The timers of the money box and the gift pack, in game time. The money box comes after
 * rewardTime1 seconds, then, each time ResetMoneyAward restarts it (the box was opened), after a
 * random time from rewardTime1 to rewardTime2; it waits for the next reset once it has come. The
 * gift pack comes every spreeTime1 seconds. A timer that ends while its function is still locked
 * starts again without raising its event.
 */
using System;
using UnityEngine;

public class TimeAwardNewManager : SingerMonoObject<TimeAwardNewManager>
{
    public Action OnAwardMoneyTimeEnd;
    public Action OnAwardPackageTimeEnd;

    Func<bool> moneyUnlocked;
    Func<bool> packageUnlocked;
    float moneyTime;
    float packageTime;
    bool moneyRunning;
    bool isInit;

    public void Init(Func<bool> _moneyUnlocked, Func<bool> _packageUnlocked)
    {
        if (isInit)
            return;
        isInit = true;
        moneyUnlocked = _moneyUnlocked;
        packageUnlocked = _packageUnlocked;
        moneyTime = SceneProjectEntry.gameSetting.rewardTime1;
        moneyRunning = true;
        packageTime = SceneProjectEntry.gameSetting.spreeTime1;
    }

    public void ResetMoneyAward()
    {
        moneyTime = UnityEngine.Random.Range(SceneProjectEntry.gameSetting.rewardTime1, SceneProjectEntry.gameSetting.rewardTime2);
        moneyRunning = true;
    }

    void Update()
    {
        if (!isInit)
            return;

        if (moneyRunning)
        {
            moneyTime -= Time.deltaTime;
            if (moneyTime <= 0)
            {
                if (moneyUnlocked())
                {
                    moneyRunning = false;
                    UtilsEvent.Excute(OnAwardMoneyTimeEnd);
                }
                else
                {
                    ResetMoneyAward();
                }
            }
        }

        if (SceneProjectEntry.gameSetting.spreeTime1 > 0)
        {
            packageTime -= Time.deltaTime;
            if (packageTime <= 0)
            {
                packageTime = SceneProjectEntry.gameSetting.spreeTime1;
                if (packageUnlocked())
                    UtilsEvent.Excute(OnAwardPackageTimeEnd);
            }
        }
    }
}
