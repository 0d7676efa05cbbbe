/*
 * Tracks remaining double-time seconds per earnings kind, loaded from a cache under a product-name
 * key. UseDoubleTime spends them or only queries them, and calls Init first if needed. ResetAll
 * needs Init to have run already.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoubleTimeManager : SingerObject<DoubleTimeManager>
{
    private Dictionary<int, long> doubleTimeSecond;

    string doubleTimesKey = Application.productName + "_doubleTimes";

    public void Init()
    {
        doubleTimeSecond = UtilsTableData.GetIntLongDatasFromCache(doubleTimesKey);
        int count = 1;
        long curSec = UtilsTime.GetNowSecond();

        // Only kind 0 gets a default zero slot.
        for (int i = 0; i < count; i++)
        {
            if (!doubleTimeSecond.ContainsKey(i))
            {
                doubleTimeSecond[i] = (long)0;
            }
        }
    }



    public long UseDoubleTime(EarningsKindMgr.EarningsKindType earningType, long second, bool isUse = true)
    {
        if (doubleTimeSecond == null)
        {
            Init();
        }
        if (!doubleTimeSecond.ContainsKey((int)earningType))
        {
            return 0;
        }
        long time = doubleTimeSecond[(int)earningType];
        // Returns how many of the requested seconds are covered. With 30 stored, asking for 50
        // returns 30 and leaves 0, while asking for 10 returns 10 and leaves 20. With isUse false
        // the store is left untouched.
        if (time >= second)
        {
            if (isUse) { doubleTimeSecond[(int)earningType] -= second; }
            return second;
        }
        else
        { if (isUse) { doubleTimeSecond[(int)earningType] = 0; } return time; }
    }

    public void ResetAll()
    {
        doubleTimeSecond.Clear();
        int count = 1;
        for (int i = 0; i < count; i++)
        {
            doubleTimeSecond[i] = (long)0;
        }
    }
}
