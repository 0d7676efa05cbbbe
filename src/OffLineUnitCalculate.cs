/*
 * Static holder of per-kind offline money rates. Set stores an empty dictionary in place of null,
 * but before any Set, GetMoneyUnit returns null.
 */
using System.Collections.Generic;

public class OffLineUnitCalculate
{
    private static Dictionary<int, string> moneyUnit;
    public static Dictionary<int, string> GetMoneyUnit()
    {
        return moneyUnit;
    }

    public static void Set(Dictionary<int, string> _moneyUnit)
    {
        moneyUnit = _moneyUnit == null ? new Dictionary<int, string>() : _moneyUnit;
    }
}
