/*
 * Limits how often interstitial ads are shown, either by a minimum number of seconds between shows
 * or by a random chance, with an optional extra condition checked first.
 */
using System;
using UnityEngine;

public class InsertAdsShowRule
{
    public enum ShowType
    {
        Time,
        Rate,
    }



    private Func<bool> canShowInterCondition;

    long preShowTime;

    /// <summary>
    /// In Time mode, the minimum gap in seconds; Rate mode does not use it.
    /// </summary>
    int param;

    public ShowType showType = ShowType.Time;

    public void Init(ShowType _showType, int _param = 300, Func<bool> _canShowInterCondition = null)
    {
        showType = _showType;

        param = _param;

        // The clock starts at Init, so the first ad can appear only after param seconds.
        preShowTime = UtilsTime.GetNowSecond();

        canShowInterCondition = _canShowInterCondition;
    }

    public bool IsCanShowInter()
    {
        return canShowInterCondition == null || canShowInterCondition();
    }

    public void ShowInsert()
    {
        //通过时间来限制广告播放频率
        if (showType == ShowType.Time)
        {
            long time = UtilsTime.GetNowSecond();

            // With param 300 and a last show at 1000, an ad can show from second 1301; a failed
            // condition leaves preShowTime alone, so later calls try again.
            if (time > preShowTime + param)
            {
                if (canShowInterCondition != null && !canShowInterCondition())
                {
                    return;
                }

                showAds();

                preShowTime = time;
            }
        }
        //通过概率
        else
        {
            if (canShowInterCondition != null && !canShowInterCondition())
            {
                return;
            }

            int r = UnityEngine.Random.Range(0, 100);
            // Random.Range over integers excludes 100, so values 0 to 5 pass, about a 6% chance,
            // and the ad manager's isTrueAds flag must also be set.
            if (r < 6 && AdsManager.Instance.isTrueAds)
            {
                showAds();
                AdsManager.Instance.isTrueAds = false;
                AdsManager.Instance.onTime();
            }
        }
    }

    void showAds()
    {
        Debug.LogError("顯示插屏");
        AdsManager.Instance.onShowInterstitial();
    }
}
