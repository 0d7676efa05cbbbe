/*
 * Holds the player profile, which Init loads from PlayerPrefs and Save writes back: the name, a
 * running coin total and VIP status. VIP lasts for a time window: OnBeComeVip stores an expiry
 * timestamp in seconds, and Init sets isVip by comparing the current time with it. Init also
 * subscribes to money changes, so each non-negative Money1 change is added to maxMoney.
 */
using UnityEngine;
using System;

public class PlayerInfo : SingerObject<PlayerInfo>
{

    /// <summary>
    /// 名字
    /// </summary>
    string name;

    /// <summary>
    /// vip
    /// </summary>
    bool isVip = false;

    bool isVipEver = false;
    /// <summary>
    /// vip截止时间
    /// 时间戳格式，每次载入游戏刷新
    /// </summary>
    long disableTime = 0;

    /// <summary>
    /// vip次数
    /// </summary>
    int VIPtimes = 0;



    /// <summary>
    /// 历史最大钱数
    /// </summary>
    string maxMoney = "0";



    int freeDay = 3;

    int subTime = 7;

    char minus = '-';

    #region Vip

    public Action<bool> OnBecomeVipEvent;


    string SAVE_KEY { get { return Application.productName + "_PlayerInfo_Name"; } }

    string MAX_MONEY_SAVE_KEY { get { return Application.productName + "_MAX_MONEY_SAVE_KEY"; } }


    public bool IsVip { get { return isVip; } }

    /// <summary>
    /// True if VIP was ever granted or is active now; the first time VIP is seen active, it latches
    /// the flag.
    /// </summary>
    public bool IsVipEver
    {
        get
        {
            if (!isVipEver)
            {
                if (IsVip)
                {
                    isVipEver = true;
                }
                return IsVip;
            }
            return true;
        }
    }

    string isVipEver_KEY
    {
        get
        {
            return Application.productName + "_isVipEver";
        }
    }

    public void OnBeComeVip(bool flag)
    {
        isVip = flag;

        if (flag)
        {
            isVipEver = true;
            PlayerPrefs.SetInt(isVipEver_KEY, 1);
        }


        // Listeners hear of the new status before the expiry is computed.
        OnBecomeVipEvent.Excute(flag);

        if (flag)
        {
            VIPtimes = PlayerPrefs.GetInt("VIPtimes");
            VIPtimes++;
            PlayerPrefs.SetInt("VIPtimes", VIPtimes);
            Sender_Statistics.instance.RecordCustomEvent("VIPtimes", PlayerPrefs.GetInt("VIPtimes"));
            disableTime = 0;
            // The first grant gets freeDay plus subTime days and later grants only subTime,
            // counted from now; the first is (3 + 7) * 86400 = 864000 seconds ahead, and a new
            // grant replaces, rather than extends, a running expiry.
            if (VIPtimes == 1)
            {
                disableTime = freeDay;
            }


            disableTime += subTime;
            disableTime *= 24 * 3600;
            disableTime += UtilsTime.GetNowSecond();
            PlayerPrefs.SetString("disableTime", "" + disableTime);
        }
    }


    #endregion


    public string GetName()
    {
        var value = "Player";

        if (!string.IsNullOrEmpty(value))
        {
            return value;
        }

        if (string.IsNullOrEmpty(name))
        {
            SetRandomName();
        }
        return name;
    }

    /// <summary>
    /// 获取历史钱币量数量级
    /// </summary>
    /// <returns></returns>
    public double GetMaxMoney()
    {
        return SingerObject<SLongUnitTransform>.inst.GetLog10(maxMoney);
    }

    /// <summary>
    /// 获取历史钱币量显示格式
    /// </summary>
    /// <returns></returns>
    public string GetMaxMoneyFormat()
    {
        return SingerObject<SLongUnitTransform>.inst.Transform(maxMoney);
    }

    public void Init()
    {
        isVipEver = PlayerPrefs.GetInt(isVipEver_KEY) == 1;


        name = PlayerPrefs.GetString(SAVE_KEY);

        maxMoney = PlayerPrefs.GetString(MAX_MONEY_SAVE_KEY, "0");


        SingerObject<SLongMoneyMgr>.inst.OnMoneyChange += (mt, mv) =>
        {
            // Amounts are big-number strings; a leading '-' marks a decrease, which is skipped, so
            // maxMoney adds up gains rather than tracking the balance.
            if (mt == SLongMoneyMgr.MoneyType.Money1 && mv[0] != minus)
            {
                maxMoney = SLongNumberCalculator.add(maxMoney, mv);
            }
        };



        string time = PlayerPrefs.GetString("disableTime", "");
        disableTime = 0;
        // A missing or malformed stored time leaves disableTime at 0, which makes isVip false.
        long.TryParse(time, out disableTime);

        isVip = UtilsTime.GetNowSecond() < disableTime;
    }



    public void SetRandomName()
    {
        // The upper bound is exclusive, and the number is zero-padded to eight digits, so 1234
        // gives "Player_00001234".
        name = "Player_" + UnityEngine.Random.Range(1000, 99999999).ToString("00000000");
    }

    public void Save()
    {
        if (string.IsNullOrEmpty(name))
        {
            SetRandomName();
        }

        PlayerPrefs.SetString(SAVE_KEY, name);

        PlayerPrefs.SetString(MAX_MONEY_SAVE_KEY, maxMoney);



        // The VIP expiry is not written here; OnBeComeVip stores it when VIP is granted.
        PlayerPrefs.SetInt(isVipEver_KEY, isVipEver ? 1 : 0);
    }
}
