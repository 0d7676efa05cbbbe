/*
 * Gates the video-ad button behind a cooldown of ads_BuyTime added to the last show time, which
 * PlayerPrefs keeps between sessions. Init must run first, and UseAdsTimes restarts the cooldown.
 */
using UnityEngine;



public class Admob_BtnShowRule : SingerObject<Admob_BtnShowRule>
{
    public string SAVE_KEY = Application.productName + "AdsBtnShowRule";
    public long prevShow = 0;
    int ads_BuyTime = 0;
    long nextShowTime = 0;
    bool canShow = false;
    public void Init()
    {
        ads_BuyTime = SceneProjectEntry.gameSetting.ads_BuyTime;
        prevShow = 0;
        // A missing or unparsable value leaves prevShow at 0, so the cooldown is already over.
        long.TryParse(PlayerPrefs.GetString(SAVE_KEY), out prevShow);
        nextShowTime = prevShow + ads_BuyTime;
    }

    public void UseAdsTimes()
    {
        prevShow = UtilsTime.GetNowSecond();
        nextShowTime = prevShow + ads_BuyTime;
        canShow = false;
    }

    public bool CanShowAdsBtn()
    {
        // Once it is true, canShow stays true until UseAdsTimes, and the clock is no longer read.
        if (!canShow)
        {
            canShow = UtilsTime.GetNowSecond() >= nextShowTime;
        }
        return canShow && TempAdsManager.inst.IsReadyVideo();
    }

    public void Save()
    {
        PlayerPrefs.SetString(SAVE_KEY, "" + prevShow);
    }
}
