/*
 * Keeps daily progress in PlayerPrefs through one instance set in Awake: per-task counters and
 * claim flags, a day count, the last active date, roulette spins and an FB value. Awake loads the
 * counters. On the first run, or the first run on a later calendar date, it counts a new day,
 * stores today's date, resets all tasks, grants the VIP diamonds, sets roulette spins to 3 and
 * counts a sign-in. UpdateDailyTask raises OnDailyCompleted once a task reaches its target;
 * Completed marks the task as claimed and shows the reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Cache : MonoBehaviour
{
    public static Cache instance;
    public Action OnDailyCompleted;
    /// <summary>
    /// Dates are stored as year-month-day without a time, so day changes are detected at whole-date
    /// precision.
    /// </summary>
    private string format = "yyyy-MM-dd";

    /// <summary>
    /// Each value indexes dailyList, dailyFlagList and DailyTaskInfoList, and each name is a
    /// PlayerPrefs key, so renaming or reordering a value changes stored data.
    /// </summary>
    public enum DailyTask
    {
        Synthesis,
        Ads,
        Sign
    }

    public List<int> dailyList;
    public List<int> dailyFlagList;
    private int _days;
    public int Days
    {
        get
        {
            // Zero also means not loaded, so a stored 0 is read again from PlayerPrefs on every
            // get; RouletteTimes and FB behave the same way.
            if (_days == 0)
            {
                _days = PlayerPrefs.GetInt("Days");
            }
            return _days;
        }
        set
        {
            _days = value;
            PlayerPrefs.SetInt("Days", _days);
        }
    }
    private string _date;
    public string Date
    {
        get
        {
            // An empty cache is refilled from PlayerPrefs; with no stored key the value stays
            // empty, which Awake treats as a first run.
            if (_date == null || _date==string.Empty)
            {
                _date = PlayerPrefs.GetString("Date");
            }
            return _date;
        }
        set
        {
            _date = value;
            PlayerPrefs.SetString("Date", _date);
        }
    }
    private int _rouletteTimes;
    public int RouletteTimes
    {
        get
        {
            if (_rouletteTimes == 0)
            {
                _rouletteTimes = PlayerPrefs.GetInt("RouletteTimes");
            }
            return _rouletteTimes;
        }
        set
        {
            _rouletteTimes = value;
            PlayerPrefs.SetInt("RouletteTimes", _rouletteTimes);
        }
    }
    private int _fb;
    public int FB
    {
        get
        {
            if (_fb == 0)
            {
                _fb = PlayerPrefs.GetInt("FB");
            }
            return _fb;
        }
        set
        {
            _fb = value;
            PlayerPrefs.SetInt("FB", _fb);
        }
    }

    public enum AdsType
    {
        Null,
        Buff,
        Defeat,
        Fixed,
        LevelUp,
        Offline,
        Roulette,
        Shop,
        Victory,
        Rare,
        Diamonds,
    }

    /// <summary>
    /// adsType only wraps this field; it is not persisted.
    /// </summary>
    public AdsType adstype;
    public AdsType adsType
    {
        get
        {
            return adstype;
        }
        set
        {
            adstype = value;
        }
    }

    void Start()
    {
     
    }

    void Update()
    {
        
    }

    void Awake()
    {
        instance = this;
        GetDailyTask();
        if (Date != null && Date != string.Empty)
        {
            // Convert.ToDateTime parses the stored string in the current culture and throws
            // FormatException if it cannot.
            DateTime oldData = Convert.ToDateTime(Date);
            DateTime newData = DateTime.Now;
            // Only the date parts are compared; for example, 23:59 followed by 00:01 the next day
            // gives 1 and starts a new day, while a clock set back gives a negative result and
            // nothing resets.
            int result = (newData.Date - oldData.Date).Days;
            if (result > 0)
            {
                // Days counts active days, not calendar days: a three-day gap still adds only 1.
                Days += 1;
                Date = newData.ToString(format);
                //积累类任务清零
                //Completed List 清零
                ResetDailyTask();
                CheckVip();
                RouletteTimes = 3;
                // This runs after the reset, so the sign-in counter for the new day starts at 1.
                UpdateDailyTask(DailyTask.Sign);
            }
        }
        else
        {
            Days += 1;
            Date = DateTime.Now.ToString(format);
            //积累类任务清零
            //Completed List 清零
            ResetDailyTask();
            CheckVip();
            RouletteTimes = 3;
            UpdateDailyTask(DailyTask.Sign);
        }
    }

    private void GetDailyTask()
    {
        dailyList = new List<int>();
        dailyFlagList = new List<int>();
        // Enum.GetValues returns values in order, so list position i matches (int)DailyTask i.
        var array = Enum.GetValues(typeof(DailyTask));
        foreach (var item in array)
        {
            DailyTask tmp = (DailyTask)item;
            dailyList.Add(PlayerPrefs.GetInt(tmp.ToString()));
            dailyFlagList.Add(PlayerPrefs.GetInt(tmp.ToString() + "Flag"));
        }
    }

    public void UpdateDailyTask(DailyTask dt)
    {
        // The counter keeps growing past the target, and OnDailyCompleted fires on every update at
        // or above it, not only the first.
        dailyList[(int)dt]++;
        PlayerPrefs.SetInt(dt.ToString(), dailyList[(int)dt]);
        if (dailyList[(int)dt] >= DailyTaskInfoList.inst.list[(int)dt].value)
        {
            UtilsEvent.Excute(OnDailyCompleted);
        }
    }

    private void ResetDailyTask()
    {
        dailyList = new List<int>();
        dailyFlagList = new List<int>();
        var array = Enum.GetValues(typeof(DailyTask));
        foreach (var item in array)
        {
            DailyTask tmp = (DailyTask)item; 
            PlayerPrefs.SetInt(tmp.ToString(), 0);
            PlayerPrefs.SetInt(tmp.ToString() + "Flag", 0);
            dailyList.Add(0);
            dailyFlagList.Add(0);
        }
    }

    public void Completed(DailyTask dt)
    {
        dailyFlagList[(int)dt] = 1;
        PlayerPrefs.SetInt(dt.ToString() + "Flag", 1);
        // The table's moneyType is shifted down by 20000 to give the money type; for example,
        // 20001 becomes 1.
        UI_GetMoney.inst.SetDataAndShow(DailyTaskInfoList.inst.list[(int)dt].bonusValue.ToString(),(SLongMoneyMgr.MoneyType)(DailyTaskInfoList.inst.list[(int)dt].moneyType - 20000));
    }

    public bool IsCompleted(DailyTask dt)
    {
        return dailyFlagList[(int)dt] == 1;
    }

    //任务是否完成且没领取
    public bool HaveCompleted()
    {
        // Returns true at the first task that has reached its target and is still unclaimed, and
        // false when there is none.
        for (int i = 0; i < dailyFlagList.Count; i++)
        {
            if (dailyFlagList[i] == 0 && dailyList[i] >= DailyTaskInfoList.inst.list[i].value)
            {
                return true;
            }
        }
        return false;
    }

    public void CheckVip()
    {
        if (SingerObject<PlayerInfo>.inst.IsVip)
        {
            // The VIP grant uses the first settings row's daily diamonds, passed as a string.
            SingerObject<SLongMoneyMgr>.inst.AddMoney(GameSettingInfoList.inst.list[0].Vip_DailyDiamonds.ToString(), SLongMoneyMgr.MoneyType.Diamond);
        }
    }
}
