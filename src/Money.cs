public struct Money
{
    public int moneyType;
    public string moneyValue;
    /// <summary>
    /// Price kinds that are not a currency (watch an ad, level not reached, beyond the top level);
    /// their values lie apart from SLongMoneyMgr.MoneyType's.
    /// </summary>
    public enum SpMoneyType
    {
        LookAds = 100,
        Null,
        Max
    }
    public Money(int _mt, string _mv)
    {
        moneyType = _mt;
        moneyValue = _mv;
    }

    public Money(int _mt, int _mv)
    {
        moneyType = _mt;
        moneyValue = "" + _mv;
    }
}
