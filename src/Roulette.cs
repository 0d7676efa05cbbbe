/*
 * Drives a lucky-spin wheel. A button press picks an award id, paid with diamonds or free in test
 * mode. Update then spins the wheel freely for endTimes seconds, after which Rotate tweens it to
 * rest on that award's segment, and the tween-finish handler passes the id to the panel. isWork
 * blocks new presses until the tween ends. On the ad path, AdsCallBack starts the spin once the
 * reward arrives.
 */
using System;
using UnityEngine;

public class Roulette : MonoBehaviour
{
    public static Roulette instance;
    public ButtonState _adsBtn;
    public ButtonState _diamondBtn;
    public Transform _roulette;
    public bool isOn;
    public bool isWork;
    public int id;
    public float speed;
    public float times;
    public float endTimes;
    int rouletteAds;
    void Awake()
    {
        // A later Awake replaces the static instance.
        instance = this;
        speed = 10;
    }

    /// <summary>
    /// Each time the wheel is shown, the spin state resets, with two seconds of free spin.
    /// </summary>
    void OnEnable()
    {
        isOn = false;
        isWork = false;
        times = 0;
        endTimes = 2;
    }
    void Start()
    {
        _adsBtn.OnClick = delegate (GameObject go)
        {
            if (!isWork)
            {
                if (SceneProjectEntry.inst.IsTest)
                {
                    id = RandomAward();
                    isOn = true;
                    isWork = true;
                    Panel_Roulette.inst.Sound.Play();
                }
                else
                {
                    if (Cache.instance.RouletteTimes > 0)
                    {
                        Cache.instance.adsType = Cache.AdsType.Roulette;
                        Admobs_Manager.instance.ShowRewardBasedVideo();
                        AdsManager.Instance.onShowRewardAdtoId("luckyspin");
                        rouletteAds = PlayerPrefs.GetInt("rouletteAds");
                        rouletteAds++;
                        PlayerPrefs.SetInt("rouletteAds", rouletteAds);
                        Sender_Statistics.instance.RecordCustomEvent("rouletteAds", PlayerPrefs.GetInt("rouletteAds"));
                    }
                }
            }
        };
        _diamondBtn.OnClick = delegate (GameObject go)
        {
            if (!isWork)
            {
                if (SceneProjectEntry.inst.IsTest)
                {
                    id = RandomAward();
                    isOn = true;
                    isWork = true;
                    Panel_Roulette.inst.Sound.Play();
                }
                else
                {
                    // The cost comes from the first row of the expense table; when the player is
                    // short, the diamond shop panel opens instead.
                    if (SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamonds_LuckySpin.ToString(), SLongMoneyMgr.MoneyType.Diamond))
                    {
                        SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamonds_LuckySpin.ToString(), SLongMoneyMgr.MoneyType.Diamond);
                        id = RandomAward();
                        isOn = true;
                        isWork = true;
                        Panel_Roulette.inst.Sound.Play();
                    }
                    else
                    {
                        Panel_Diamonds.inst.Show();
                        Debug.Log("<color=#ff0000ff>金币不足</color>");
                    }
                }
            }
        };
        UtilsNGUI.SetTweenFinishEvent(_roulette.GetComponent<TweenRotation>(), l =>
        {
            isWork = false;
            Panel_Roulette.inst.FinishCallBack(id);
        });
    }
    void Update()
    {
        if (isOn)
        {
            times += Time.deltaTime;
            if (times < endTimes)
            {
                // Turns by speed degrees per frame, so the free-spin rate follows the frame rate.
                _roulette.Rotate(Vector3.back * speed);
            }
            else
            {
                times = 0;
                isOn = false;
                Rotate();
            }
        }
    }
    public void Rotate()
    {
        _roulette.GetComponent<TweenRotation>().from = _roulette.rotation.eulerAngles;
        // Segments are 60 degrees apart, with id 1 at 0. The target is -(id-1)*60 when the current
        // angle is at least 180 degrees from (id-1)*60; otherwise an extra full turn back is
        // added. For id 3 at z = 30: |30 - 120| = 90 < 180, so the target is -480.
        _roulette.GetComponent<TweenRotation>().to = new Vector3(0, 0, Math.Abs(_roulette.rotation.eulerAngles.z - (id - 1) * 60) >= 180 ? -(id - 1) * 60 : -((id - 1) * 60 + 360));
        _roulette.GetComponent<TweenRotation>().duration = 3f;
        UtilsNGUI.PlayTween(_roulette.GetComponent<TweenRotation>());
    }

    public int RandomAward()
    {
        // The integer Range excludes 101, so roll is 0 to 100. The first row whose rate is at
        // least roll wins, so rates act as cumulative thresholds: with rates 30, 70, 100, a roll
        // of 50 picks the second row. No match gives 0.
        float roll = UnityEngine.Random.Range(0, 101);
        for (int i = 0; i < TableLuckSpinList.inst.list.Count; i++)
        {
            if (roll <= TableLuckSpinList.inst.list[i].rate)
            {
                return TableLuckSpinList.inst.list[i].id;
            }
        }
        return 0;
    }
    public void AdsCallBack()
    {
        Cache.instance.adsType = Cache.AdsType.Null;
        Panel_Roulette.inst.ExpendTimes();
        id = RandomAward();
        isOn = true;
        isWork = true;
        Panel_Roulette.inst.Sound.Play();
    }
}
