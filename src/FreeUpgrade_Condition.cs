/*
 * Decides whether an ad-paid free upgrade is offered and to which level, returning -1 when it is
 * not.
 */
using System;
using UnityEngine;
public class FreeUpgrade_Condition
{
    public static int CanUpgrade(int lvl, int maxLvl)
    {
        if (!SingerObject<LevelUnlockMgr>.inst.IsUnlock(LevelUnlockMgr.UnlockFunction.ShopUpgradeAds, maxLvl))
        {
            return -1;
        }
        // Needs a ready video, no guide running, lvl no more than ads_Upgrade_MaxLv above maxLvl,
        // and a random roll under P_adsUpgrade.
        if (SingerObject<TempAdsManager>.inst.IsReadyVideo()
               && !SceneProjectEntry.inst.IsGuiding
               && lvl <= (maxLvl + SceneProjectEntry.gameSetting.ads_Upgrade_MaxLv)
               && UnityEngine.Random.Range(0f, 1f) < SceneProjectEntry.gameSetting.P_adsUpgrade)
        {
            return GetUpgradeLvl(lvl, maxLvl);
        }
        return -1;
    }
    private static int GetUpgradeLvl(int lvl, int maxLvl)
    {
        // The int Range upper bound is exclusive, so this adds 1 to ads_UpgradeIncMaxLv levels
        // before capping. For example, lvl 8 plus a roll of 3 with a cap of 9 gives 9.
        var suitLvl = UnityEngine.Random.Range(1, SceneProjectEntry.gameSetting.ads_UpgradeIncMaxLv + 1) + lvl;
        return Mathf.Min(maxLvl + SceneProjectEntry.gameSetting.ads_Upgrade_IncMaxlv, suitLvl);
    }
}
