/*
 * Builds an away-income notification when the app goes to the background. It takes the idle money
 * rate per second, multiplies it by six hours, formats the big number with units, and schedules a
 * daily-repeating notification six hours ahead. On resume the stored number is cleared. getPuse
 * returns traditional Chinese, English (also used for an unknown language) or simplified Chinese
 * text; any other language yields an empty string.
 */
using System;
using UnityEngine;

public class PuseMgr : MonoBehaviour
{
    public string number = string.Empty;
    public string getPuse
    {
        get {
            var str = string.Empty;
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseTraditional:
                    return "親愛的主人，你的軍隊為國庫賺了" + number + "，馬上進來買買買!";
                case SystemLanguage.Unknown:
                case SystemLanguage.English:
                    return "My dear Lord, Your legion has earned " + number + "，come back and lead them now!";
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                    str = "亲爱的主人，你的军队为国库赚了" + number + "，马上进来买买买!";
                    break;
            }
            return str;
        }
    }
    /// <summary>
    /// Uses today's date at the given hour with minutes and seconds at zero; an hour outside 0 to
    /// 23 makes the DateTime constructor throw.
    /// </summary>
    public static void NotificationMessage(string message, int hour, bool isRepeatDay)//小时,是否重复
    {
        //当前时间
        int year = DateTime.Now.Year;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        DateTime newDate = new DateTime(year, month, day, hour, 0, 0);
        NotificationMessage(message, newDate, isRepeatDay);
    }
    /// <summary>
    /// 本地通知推送
    /// </summary>
    /// <param name="message">内容</param>
    /// <param name="newDate">推送日期</param>
    /// <param name="isRepeatDay">是否每天重复</param>
    public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
    {
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            Debug.Log("进了后台");
            string mpSpeed = SingerObject<GetMoneyMgr>.inst.GetAllTimeProMoneyPerSecond();
            // 3600 * 6 = 21600 seconds; a rate of 5 per second gives 108000 before unit
            // formatting.
            int sec = 3600 * 6;
            number = SLongNumberCalculator.multiply(mpSpeed, sec);
            number = SingerObject<SLongUnitTransform>.inst.Transform(number);
            NotificationMessage(getPuse, DateTime.Now.AddSeconds(sec), true);
        }
        else
        {
            number = string.Empty;
            CleanNotification();
        }
    }
    void CleanNotification()
    {

    }
}
