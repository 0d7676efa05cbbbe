/*
 * Shortens long decimal digit strings for display and estimates their magnitude. init must run
 * first, because it fills the unit list that Transform, transformSix and GetUnitIntFormat index,
 * one step per three digits: empty, K, M, B, T, then aa to zz. Transform shows one decimal in
 * ThreeAndDot mode and hands off to transformSix in Six mode, which keeps up to six digits with a
 * comma.
 */
using System.Collections.Generic;
using UnityEngine;

public class SLongUnitTransform : SingerObject<SLongUnitTransform>
{
    /// <summary>
    /// 单位集合
    /// </summary>
    List<string> units;
    List<string> baseUnit;
    public TransformType transformType;
    /// <summary>
    /// Number of digits covered by each unit step.
    /// </summary>
    private int unitSpace = 3;
    private string zero = "0";
    private string one = "1";
    /// <summary>
    /// GetLog10 parses at most this many leading digits; the remaining digits only add to the
    /// exponent.
    /// </summary>
    private int exactLen = 15;
    private string dot = ".";

    public enum TransformType
    {
        ThreeAndDot = 0,
        Six,
    }

    public void init(TransformType _transformType = TransformType.ThreeAndDot)
    {
        transformType = _transformType;
        units = new List<string> { string.Empty, "K", "M", "B", "T" };

        string lowercase = "abcdefghijklmnopqrstuvwxyz";
        int len = lowercase.Length;
        for (int i = 0; i < len; i++)
        {
            for (int j = 0; j < len; j++)
            {
                units.Add(string.Format("{0}{1}", lowercase[i], lowercase[j]));
            }
        }
    }

    public string Transform(string num)
    {
        if (transformType == TransformType.Six)
            return transformSix(num);

        int offset = num.Length - 1;
        // Strings of up to three digits come back unchanged.
        if (offset < 3)
        {
            return num;
        }
        else
        {
            // Example: "1234567" gives offset 6, index 2 ("M") and offsetRes 7 % 3 = 1, so the
            // result is "1.2M". "123456" gives index 1 and offsetRes 3, so the result is "123.4K".
            int index = offset / unitSpace;
            int offsetRes;
            if (index >= units.Count)
            {
                offsetRes = offset + 1 - (units.Count - 1) * unitSpace;
                index = units.Count - 1;
            }
            else
            {
                offsetRes = (offset + 1) % unitSpace;
                offsetRes = offsetRes != 0 ? offsetRes : unitSpace;
            }
            return string.Format("{0}.{1}{2}", num.Substring(0, offsetRes), num.Substring(offsetRes, 1), units[index]);
        }
    }

    /// <summary>
    /// 传入符号获取相应整型数字,例如传入K返回1000
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    public string GetUnitIntFormat(string unit)
    {
        // Both "0" and any unit not in the list yield "1", a neutral multiplier.
        if (unit == zero)
        {
            return one;
        }
        int index = units.IndexOf(unit);
        if (index == -1)
        {
            return one;
        }
        else
        {
            // One "000" is added per index step, so "K" at index 1 gives "1000" and "M" gives
            // "1000000".
            string intFormat = "1";
            for (int i = 0; i < index; i++)
            {
                intFormat += "000";
            }
            return intFormat;
        }
    }

    /// <summary>
    /// 获取数值的大概算法函数
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public double GetLog10(string num)
    {
        int offset = num.Length - 1;
        float resNum = 0;
        string realNum;
        if (offset < exactLen)
            realNum = num;
        else
            realNum = num.Substring(0, exactLen);
        // Example: "12345" becomes "1.2345"; its log10 of about 0.09 plus offset 4 gives about
        // 4.09. If parsing fails, resNum stays 0 and Mathf.Log10 returns negative infinity.
        if (offset > 0)
            realNum = realNum.Insert(1, dot);

        float.TryParse(realNum, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out resNum);
        return Mathf.Log10(resNum) + offset;
    }

    private string transformSix(string num)
    {
        int offset = num.Length - 1;
        if (offset < 3)
        {
            return num;
        }
        else if (offset < 6)
        {
            // Four to six digits get a thousands comma and no unit, so "12345" becomes "12,345".
            return string.Format("{0},{1}", num.Substring(0, num.Length - 3), num.Substring(num.Length - 3, 3));
        }
        else
        {
            // Example: "1234567" gives offset 6, index 1 ("K") and offsetRes 1 + 3 = 4. The head
            // "1234" recurses to "1,234", giving "1,234K". "123456789" keeps six digits and gives
            // "123,456K".
            int index = offset / unitSpace - 1;
            int offsetRes;
            if (index >= units.Count)
            {
                offsetRes = offset + 1 - (units.Count - 1) * unitSpace;
                index = units.Count - 1;
            }
            else
            {
                offsetRes = (offset + 1) % unitSpace;
                offsetRes = offsetRes != 0 ? offsetRes : unitSpace;
                offsetRes += unitSpace;
            }
            return transformSix(num.Substring(0, offsetRes)) + units[index];
        }
    }
}
