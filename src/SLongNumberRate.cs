/*
 * Estimates num1 divided by num2 as a float for non-negative decimal digit strings, without
 * big-number division. Divisors of up to ten digits are parsed directly; for longer ones, both
 * numbers are cut down by the same power of ten before dividing.
 */
using UnityEngine;

public class SLongNumberRate {
    static string zero = "0";
    public static float GetRate(string num1,string num2)
    {

        if (string.IsNullOrEmpty(num1) ||string.IsNullOrEmpty(num2))
        {
            return 0;
        }
        if (num1 == zero ||num2 == zero)
        {
            return 0;
        }
       if (num1.Length > num2.Length)
        {
            return 1f;
        }
        float t1 = 0;
        float t2 = 0;
        if (num2.Length <= 10)
        {
            float.TryParse(num1, out t1);
            float.TryParse(num2, out t2);
            if (t2 == 0)
            {
                return 0;
            }
            return t1 / t2;
        }
        if (num2.Length-num1.Length >=3)
        {
            // 两个数字位数相差太多，比值无意义
            return 0.01f;
        }
        // num1 keeps its top three digits, and num2 loses the same count of low digits. Example: a
        // 12-digit num1 "123456789012" and a 13-digit num2 "9876543210987" drop 9 digits each,
        // giving 123/9876 ≈ 0.0125.
        int clearLen = num1.Length - 3;
        num1 = num1.Substring(0, 3);
        num2 = num2.Substring(0, num2.Length - clearLen);
        float.TryParse(num1, out t1);
        float.TryParse(num2, out t2);
        if (t2 == 0)
        {
            return 0;
        }
        return t1 / t2;

    }
}
