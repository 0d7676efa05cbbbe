/*
 * Keeps each currency balance as a string of decimal digits, so amounts are not limited by a
 * built-in integer type. SLongMoneyMgr holds the balances in a dictionary keyed by the MoneyType
 * number, loads them in Init and writes them in Save. UseMoney and AddMoney change a balance
 * through SLongNumberCalculator, then report the signed change both to OnMoneyChange and through
 * the EventDispatcher. SLongNumberCalculator adds, subtracts, multiplies and compares non-negative
 * integer digit strings. Addition and multiplication reverse the digits so that index 0 is the
 * ones place, while subtraction and comparison work from the most significant digit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 货币管理
/// </summary>
public class SLongMoneyMgr : SingerObject<SLongMoneyMgr>
{
    /// <summary>
    /// Receives the currency and the change as a digit string, prefixed with "-" when money was
    /// spent.
    /// </summary>
    public Action <MoneyType,string > OnMoneyChange;
    public enum MoneyType
    {
        Unkonw = -3,
        Unlock = -2,
        Ads = -1,
        Money1 = 0,
        //钻石
        Diamond,
        //体力
        Sp,
        Max,
        //Diamond and Money1 under the names some callers use
        Money2 = Diamond,
        Gold = Money1
    }

    /// <summary>
    /// This stays null until Init runs, so GetMoney, UseMoney and AddMoney need Init first.
    /// </summary>
    Dictionary<int, string> moneys;
    string CacheName = Application.productName + "_Moneys";
    /// <summary>
    /// AddMoney compares by string equality, so only exactly "0" is skipped; "00" would still be
    /// added and reported.
    /// </summary>
    string zero = "0";
    public string GetMoneyFormat(MoneyType typ = MoneyType.Money1)
    {
       // The raw digit string is handed to SLongUnitTransform to produce the display text.
       return SingerObject<SLongUnitTransform>.inst.Transform(GetMoney(typ));
    }
    public string GetMoney(MoneyType typ = MoneyType.Money1)
    {
        string value = null;
        moneys.TryGetValue((int)typ, out value);
        // A missing or empty entry counts as zero, so a new currency starts at "0".
        if (string.IsNullOrEmpty(value))
        {
            value = "0";
        }
        return value;
    }

    

    /// <summary>
    /// Returns false and changes nothing when the balance is too small.
    /// </summary>
    public bool UseMoney(string value, MoneyType typ = MoneyType.Money1)
    {
        if (IsEnoughMoney(value, typ))
        {
            string money = GetMoney(typ); 
            // IsEnoughMoney has already ensured balance >= value, so the difference is not
            // negative.
            moneys[(int)typ] = SLongNumberCalculator.sub( money,value);
            UtilsEvent.Excute(OnMoneyChange, typ,"-"+ value);
            SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.OnMoneyChange, "" + (int)typ,"-"+value);
            return true;
        }
        return false;
    }
    public void AddMoney(string value, MoneyType typ = MoneyType.Money1)
    {
        if (value == zero)
        {
            return;
        }
        string money = GetMoney(typ);
        moneys[(int)typ] = SLongNumberCalculator.add( money, value);
        UtilsEvent.Excute(OnMoneyChange, typ, value);
        SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.OnMoneyChange, "" + (int)typ, value);
    }

    public bool IsEnoughMoney(string value, MoneyType typ = MoneyType.Money1)
    {
        // Example: balance "100" and cost "99" compare as 1 because the longer string wins, so the
        // check passes; an equal balance gives 0 and also passes.
        return  SLongNumberCalculator.num1BiggerThanNum2( GetMoney(typ), value) >=0;
    }

    public void Save()
    {
        // Calling Save before Init writes nothing.
        if (moneys != null)
        {
            UtilsTableData.SaveDatas(CacheName, moneys);
        }
    }

    public void Init()
    {
        moneys = UtilsTableData.GetIntStringDatasFromCache(CacheName);
    }
}
/// <summary>
/// 大数相加 大数相加 只能非负数 只能整数
/// </summary>
class SLongNumberCalculator
{
    #region
    /// <summary>
    /// 大数的加法（两个大数求和，两个非负数只能是整数）
    /// </summary>
    /// <param name="param1">参数1</param>
    /// <param name="param2">参数2</param>
    /// <returns>结果</returns>
    public static string add(string param1, string param2)
    {
        // The digits are reversed so index 0 is the ones place. Example "95"+"7": reversed "59"
        // and "7"; 5+7=12 leaves 2 and carries 1; 9+0+1=10 leaves 0 and carries 1; this gives
        // "201", which reverses to "102".
        char[] ch1 = param1.ToCharArray();
        char[] ch2 = param2.ToCharArray();
        Array.Reverse(ch1);
        Array.Reverse(ch2);
        char[] array = adds(ch1, ch2);
        Array.Reverse(array);
        return new string(array);
    }
    static string zero = "0";
    /// <summary>
    /// 大数的减法（两个大数相减求差）
    /// </summary>
    /// <param name="num1">参数1</param>
    /// <param name="num2">参数2</param>
    public static string sub(string num1, string num2)
    {
        return sub(num1.ToCharArray(), num2.ToCharArray());
    }
    /// <summary>
    /// The integer is converted to its decimal string and multiplied exactly by the string
    /// overload.
    /// </summary>
    public static string multiply(string param1, int param2)
    {
        return multiply(param1, "" + param2);
    }
    public static string multiply(string param1, float param2)
    {
        if (param1 == null || param1 == zero)
        {
            return zero;
        }
        // The factor is scaled by 10^clear=100 and rounded to an integer string, the product is
        // computed exactly, and the last two digits are dropped, which truncates the fraction.
        // Example "250"×1.5f: 150 gives "37500", then "375".
        int clear = 2;
        string result = multiply(param1, ((double)(param2 * Mathf.Pow(10, clear))).ToString("0"));
        if (result == zero)
        {
            return result; 
        }
        else if(result.Length<=clear)
        {
            return zero;
        }
        return result.Substring(0, result.Length - clear);
    }
    public static string multiply(string param1, long  param2)
    {
        return multiply(param1, "" + param2);
    }
    /// <summary>
    /// 大数相乘
    /// </summary>
    public static string multiply(string param1, string param2)
    {
        char[] ch1 = param1.ToCharArray();
        char[] ch2 = param2.ToCharArray();
        char[] array = initArray(1);
        Array.Reverse(ch1);
        Array.Reverse(ch2);
        // Long multiplication: for each digit of the second number, starting at the ones place,
        // the first number is multiplied by that digit, shifted i places by addZeros and added to
        // the running total. Example 12×34: 4×12 gives 48, 3×12 shifted once gives 360, and the
        // sum is 408.
        for (int i = 0; i < ch2.Length; i++)
        {
            int m = int.Parse(ch2[i].ToString());
            char[] tmp = multiplies(m, ch1);
            char[] array2 = addZeros(tmp, i);
            array = adds(array2, array);
        }
        Array.Reverse(array);
        return new string(array);
    }
    /// <summary>
    /// 判断大小  num1 大于num2 return 1；  num1 等于num2 return 0；  num1 小于 num2 return -1;
    /// </summary>
    public static int num1BiggerThanNum2(string num1, string num2)
    {
        // Length decides first, so inputs must carry no leading zeros for the result to match
        // numeric order.
        return num1BiggerThanNum2(num1.ToCharArray(), num2.ToCharArray());
    }
    #endregion
    #region
    /// <summary>
    /// 字符串数组相加
    /// </summary>
    private static char[] adds(char[] ch1, char[] ch2)
    {
        // A null operand logs an error and returns the other operand unchanged, or "0" when both
        // are null.
        if (ch1 == null && ch2 == null)
        {
            Debug.LogError("xxxxxxxxxx");
            return new char[] { '0' };
        }
        else if (ch1 == null)
        {
            Debug.LogError("xxxxxxxxxx2");
            return ch2;
        }
        else if (ch2 == null)
        {
            Debug.LogError("xxxxxxxxxx3");
            return ch1;
        }
        //取最大的一个值
        int max = ch1.Length <= ch2.Length ? ch2.Length : ch1.Length;
        //初始化数组为最大值，防止相加溢出
        char[] array1 = initArray(ch1, max);
        char[] array2 = initArray(ch2, max);
        // One slot more than the longer operand holds a final carry.
        char[] array = initArray(max + 1);
        for (int i = 0; i < max; i++)
        {
            int a = int.Parse(array1[i].ToString());
            int b = int.Parse(array2[i].ToString());
            int c = int.Parse(array[i].ToString());
            // a+b+carry is at most 9+9+1=19, so it has at most two digits: the low digit stays,
            // and the high one is written to the next slot, where the next iteration reads it as
            // c.
            char[] c1 = (a + b + c).ToString().ToCharArray();
            if (c1.Length == 2)
            {
                array[i] = c1[1];
                array[i + 1] = c1[0];
            }
            else
            {
                array[i] = c1[0];
            }
        }
        // Trailing slots are the most significant digits, so an unused carry slot is trimmed here.
        return delZeros(array);
    }

    private static char[] multiplies(int n, char[] chs)
    {
        // One extra slot holds the last carry; n*c+d is at most 9*9+8=89, so each step yields at
        // most two digits.
        char[] tmp = initArray(chs.Length + 1);
        for (int i = 0; i < chs.Length; i++)
        {
            int c = int.Parse(chs[i].ToString());
            int d = int.Parse(tmp[i].ToString());
            char[] c1 = (n * c + d).ToString().ToCharArray();
            if (c1.Length == 2)
            {
                tmp[i] = c1[1];
                tmp[i + 1] = c1[0];
            }
            else
            {
                tmp[i] = c1[0];
            }
        }
        return delZeros(tmp);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private static char[] initArray(int n)
    {
        char[] array = new char[n];
        for (int i = 0; i < n; i++)
        {
            array[i] = '0';
        }
        return array;
    }

    /// <summary>
    /// 字符串数组初始化：不足的补零
    /// </summary>
    private static char[] initArray(char[] cha, int n)
    {
        // In reversed form the '0' padding lands at the high end, so the value is unchanged; an n
        // smaller than the input truncates it, which delZeros relies on.
        char[] array = new char[n];
        int i = 0;
        for (; i < n && i < cha.Length; i++)
        {
            array[i] = cha[i];
        }
        for (; i < n; i++)
        {
            array[i] = '0';
        }
        return array;
    }

    private static char[] addZeros(char[] ch, int n)
    {
        // Zeros put in front of a reversed number shift it up n places, multiplying it by 10^n.
        char[] array = new char[ch.Length + n];
        int i = 0;
        for (; i < n; i++)
        {
            array[i] = '0';
        }
        for (; i < array.Length; i++)
        {
            array[i] = ch[i - n];
        }
        return array;
    }

    private static char[] delZeros(char[] ch)
    {
        int i = 0;
        // The loop stops before the last character, so at least one digit is kept: reversed "000"
        // becomes "0".
        for (; i < ch.Length - 1; i++)
        {
            if (ch[ch.Length - 1 - i] != '0')
                break;
        }
        return initArray(ch, ch.Length - i);
    }

    /// <summary>
    /// 大数相减代码
    /// 当其中一个操作数是负数时没有考虑进去，因为算法已经很复杂，可以利用十进制加法的递推式稍作改造。
    /// </summary>
    private static string sub(char[] num1, char[] num2)
    {
        string result = string.Empty;
        string symbol = string.Empty;
        int borrow = 0;
        // Operands are compared first: equal ones return "0", and a smaller num1 is swapped so the
        // larger is always the minuend, with a '-' recorded.
        int tag = num1BiggerThanNum2(num1, num2);
        if (tag < 0)
        {
            char[] tmp = num1;
            num1 = num2;
            num2 = tmp;
            symbol += '-';
        }
        if (tag == 0)
        {
            return "0";
        }
        // The shorter operand is padded with leading zeros so the digits line up by place.
        if (num1.Length > num2.Length)
        {
            num2 = initString(num1, num2);
        }
        if (num1.Length < num2.Length)
        {
            num1 = initString(num1, num2);
        }
        for (int i = num1.Length - 1; i >= 0; i--)
        {
            // The char codes of '0' to '9' are consecutive, so subtracting the chars gives the
            // digit difference. Example "100"-"7": 0-7 gives 3 with a borrow, 0-0-1 gives 9 with a
            // borrow, and 1-0-1 gives 0; the digits reverse to "093", which removeZero turns into
            // "93".
            int sub = (num1[i]) - num2[i] - borrow;
            borrow = 0;
            if (sub < 0)
            {
                sub += 10;
                borrow = 1;
            }
            result += sub;
        }
        // The digits were collected ones-first, so they are appended in reverse after the sign.
        for (int i = result.Length - 1; i >= 0; i--)
        {
            symbol += result[i];
        }
        return removeZero(symbol);
    }
    /// <summary>
    /// Returns whichever of a and b is shorter, left-padded with '0' to the longer length; sub
    /// calls it only when the lengths differ.
    /// </summary>
    public static char[] initString(char[] a, char[] b)
    {
        var aLen = a.Length;
        var bLen = b.Length;
        var res = new char[Math.Max(aLen, bLen)];
        var z = Math.Abs(aLen - bLen);
        for (var i = 0; i < Math.Max(aLen, bLen); i++)
        {
            if (i < z)
            {
                res[i] = '0';
            }
            else
            {
                if (aLen > bLen)
                {
                    res[i] = b[i - z];
                }
                if (aLen < bLen)
                {
                    res[i] = a[i - z];
                }
            }
        }
        return res;
    }
    /// <summary>
    /// num1 大于num2 return 1；  num1 等于num2 return 0；  num1 小于 num2 return -1;
    /// </summary>
    private static int num1BiggerThanNum2(char[] num1, char[] num2)
    {
        if (num1.Length > num2.Length)
            return 1;
        else if (num1.Length < num2.Length)
            return -1;
        else
        {
            if (num1.Length == num2.Length)
            {
                // For the same length, char code order matches numeric order, so the first
                // differing digit decides.
                for (int i = 0; i < num2.Length; i++)
                {
                    if (num1[i] > num2[i])
                        return 1;
                    else if (num1[i] < num2[i])
                        return -1;
                }
            }
        }
        return 0;
    }
    private static string removeZero(string str)
    {
        string result = string.Empty;
        bool removeZeroTag = false;
        // Leading '0' characters are dropped; an input made only of zeros gives an empty string.
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] != '0')
            {
                removeZeroTag = true;
            }
            if (removeZeroTag)
            {
                result += str[i];
            }
        }
        return result;
    }
    #endregion
}
