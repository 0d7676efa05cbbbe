/*
 * Holds the game's tuning values, which are read once from the JSON text asset table/GameSetting
 * into a list of settings entries and exposed through a lazily created static instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
#pragma warning disable 0414 // private field assigned but not used.
/// <summary>
/// JsonUtility fills public fields by name, so each field name must match its key in the settings
/// JSON exactly. A key with no matching field is ignored, and a missing key leaves the field at its
/// default value.
/// </summary>
[System.Serializable]
public class GameSettingInfo
{

    public int clickRate;
    public float autoOpenCD;
    public int SmallSceneMaxCount;
    public int SmallSceneClassCount;

    public string expendCoins_lv1;
    public float incCoins_lv1;
    public string expendCoins_lv2;
    public float incCoins_lv2;

    public float lv_IncCoins;
    public string income_lv1;
    public float incIncome;

    public int ads_Upgrade_MaxLv;
    public int ads_UpgradeIncMaxLv;
    public int ads_Upgrade_IncMaxlv;
    public float P_adsUpgrade;
    public int coins_Buy;
    public int diamond_BuyLv;
    public int ads_BuyLv_1;
    public int ads_BuyLv_2;
    public float P_freeRoleInc1;
    public int roleIncomeCd_1;
    public float roleIncomeCd_2;


    public float FreeRoleTime1;
    public float FreeRoleTime2;
    public int ads_BuyTime;

    public int rewardTime1;
    public int rewardTime2;

    public int inc_Buff_Time;
    public int lim_Buff_Time;

    public int offline_time;
    public string startCoins;
    public string startDiamonds;

    public int interstitialAds_Time;
    public int fast_buy;

    public int timedReward;

    public int pro_salePrice;//道具商店大礼包折扣

    public int displayMaxRoleAtk;//英雄最大显示等级
    public int displayMinRoleCd;//免费英雄最大等待时间

    public int rareBoxLv;//稀有宝箱等级
    public int proRareBox;//免费稀有宝箱概率
    public int preRareBoxDiamCount;//稀有宝箱钻石笼子个数
    public int rareBoxMinDiam;//免费稀有宝箱添加一个需要钻石
    public float tips0_time;//钻石等不足提示时间

    /// <summary>
    /// 50%时间增加免费英雄
    /// </summary>
    public int spreeTime1;

    public int slideIncSpeed;//滑动升级比例

    public int victory_coins;
    public string victory_coinsDisplay;
    public int victory_DisplayTime;


    public int spree_DisplayTime;
    public int VIP_PopUp_CD;//VIP弹窗CD
    public int rareBox_CD;
    public int ProRewardInterstitial;
    public int shareDiamonsd;
    public int box_IncLv;
    public int box_award_id;
    public int buff_AdsCd;
    public int game_adsUpgradeLv;
    public int inc_buff2_Time;
    public int lim_Buff2_Time;
    public int Vip_DailyDiamonds;
  

    public int offline_PopUpTime;
    

}

[System.Serializable]
public class GameSettingInfoList
{
    /// <summary>
    /// Holds one GameSettingInfo for each entry in the JSON's list array.
    /// </summary>
    public List<GameSettingInfo> list;
    static GameSettingInfoList _inst = null;

    /// <summary>
    /// 静态单例
    /// </summary>
    public static GameSettingInfoList inst
    {
        get
        {
            // The asset is loaded and parsed only on first access, and later calls return the same
            // object.
            if (_inst == null)
            {
                var temp = Resources.Load<TextAsset>("table/GameSetting");
                if (temp != null && !string.IsNullOrEmpty(temp.text))
                {
                    _inst = JsonUtility.FromJson<GameSettingInfoList>(temp.text);

                }
                else
                {
                    // When the asset is missing or its text is empty, an empty list is used, so
                    // callers get zero entries instead of a null list.
                    _inst = new GameSettingInfoList();
                    _inst.list = new List<GameSettingInfo>();
                }
            }
            return _inst;
        }
    }
    
}
