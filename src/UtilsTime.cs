/*
 * Reads the local clock as whole seconds or milliseconds counted in DateTime ticks from the
 * calendar's start, and formats second counts as zero-padded clock text.
 */
using UnityEngine;
using System;

public class UtilsTime
{
    public static long GetNowSecond()
    {
        return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
    }
    public static long GetNowMilSecond()
    {
        return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }
    /// <summary>
    /// Example: 125 gives "02:05"; minutes are not capped at 59, so 3725 gives "62:05".
    /// </summary>
    public static string GetMMSSString(int second)
    {
        if (second < 0) return "00:00";
        int minute = second / 60;
        int rSecond = second % 60;
        return string.Format("{0}:{1}", minute >= 10 ? string.Empty + minute : "0" + minute, rSecond >= 10 ? string.Empty + rSecond : "0" + rSecond);
    }
    public static string GetHHMMSSString(int second)
    {
        // Negative input returns the two-field "00:00" rather than three fields. Example: 3725
        // gives "01:02:05".
        if (second < 0) return "00:00";
        int h = second / 3600;
        int minute = second % 3600 / 60;
        int rSecond = second % 60;
        return string.Format("{0}:{1}:{2}", h >= 10 ? string.Empty + h : "0" + h, 
            minute >= 10 ? string.Empty + minute : "0" + minute,
            rSecond >= 10 ? string.Empty + rSecond : "0" + rSecond);
    }

}
