public struct Money
{
    public int moneyType;
    public string moneyValue;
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
