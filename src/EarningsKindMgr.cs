/*
 * Answers unlock checks for earnings kinds through the settable IsUnlockFunction, treating every
 * kind as locked when none is set. GetKindMoneyType maps every kind to Money1.
 */
using System;
using UnityEngine;

public class EarningsKindMgr : SingerObject<EarningsKindMgr>
{
    public enum EarningsKindType
    {
        Kind1 = 0,
        Max = 1
    }
    public Func<EarningsKindType, bool> IsUnlockFunction;
    public bool isUnlock(EarningsKindType ekT)
    {
        if (IsUnlockFunction != null)
        {
            return IsUnlockFunction(ekT);
        }
        return false;
    }

    public SLongMoneyMgr.MoneyType GetKindMoneyType(EarningsKindType ekt)
    {
        return SLongMoneyMgr.MoneyType.Money1;
    }
}
