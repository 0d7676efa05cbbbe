/*
 * Shortens counts to thousands and rolls percent chances: 1500 shows as 1K, and a rate of 100 or
 * more always succeeds.
 */
using System;
using UnityEngine;

public class UtilsNumber
{
    public static string GetFormatNumber(int number)
    {
        if (number > 1000)
            return string.Format("{0}K", number / 1000);
        return string.Empty + number;
    }
    public static bool GetRandomRate(int number)
    {
        if (number >= 100)
            return true;
        return UnityEngine.Random.Range(0, 100) < number;
    }
}
