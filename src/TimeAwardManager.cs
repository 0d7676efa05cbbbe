/*
 * Periodically sends a flying gift across the map and grants gift-table rewards. Init takes effect
 * only once and starts a countdown. When the countdown ends, the flyer starts moving if the
 * optional condition allows; otherwise the same wait repeats. When a flight ends, a new random
 * wait between rewardTime1 and rewardTime2 starts, and clicking the flyer stops it and shows
 * Panel_Fixed.
 */
using System;
using UnityEngine;
/// <summary>
/// 豪华大礼包等奖励随机出现在地图中。
/// </summary>
public class TimeAwardManager : SingerObject<TimeAwardManager>
{
    private Func<bool> CanPlayCondition;
    private FlyRoundLineComponent flyCom;
    CutDown cd;
    float cdTime;

    bool isInit = false;

    #region 公共方法
    /// <summary>
    /// 构造
    /// </summary>
    public TimeAwardManager()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_canPlayCondition">触发播放的条件函数</param>
    public void Init(FlyRoundLineComponent com, Func<bool> _canPlayCondition = null)
    {
        // 防止初始化2次
        if (isInit)
            return;

        isInit = true;
        CanPlayCondition = _canPlayCondition;
        // isInit is already set at this point, so a null component leaves the manager
        // uninitialised for good, since later calls return early.
        if (com == null)
            return;

        cdTime = SceneProjectEntry.gameSetting.rewardTime1;
        flyCom = com;
        flyCom.OnEnd = () => 
        {
            // Random wait between the two settings; for example, 60 and 120 give any value from 60
            // to 120.
            cdTime = UnityEngine.Random.Range(SceneProjectEntry.gameSetting.rewardTime1, SceneProjectEntry.gameSetting.rewardTime2);
            cd.StartCutDown(cdTime);
        };
        // The countdown component lives on the flyer's parent, so that parent has to exist.
        cd = flyCom.transform.parent.gameObject.AddComponent<CutDown>();
        cd.OnTimeEnd = (_cd) =>
        {
            if((CanPlayCondition == null )||  (CanPlayCondition != null && CanPlayCondition()))
            {
                flyCom.StartMove();
            }
            else//玩家在购买钻石等窗口时触发此动画则不会显示，等下一个间隔再继续判断是否可以显示。
            {
                cd.StartCutDown(cdTime);
            }
        };
        cd.StartCutDown(cdTime);

        UtilsGameObject.SetActive(flyCom, false);
        UtilsNGUI.SetOnClick(flyCom.gameObject, (GameObject _go) =>
        {
            flyCom.StopMove();
            Panel_Fixed.inst.Show();
        });
    }

    /// <summary>
    /// 领取一次奖励
    /// </summary>
    /// <param name="index">领取的序号</param>
    public void GetAward(int index)
    {
        // 根据序号取礼包配置，加奖励
        TableSpree ts = TableSpreeList.inst.list.GetByIndex(index);
        // When the lookup returns null nothing is granted; otherwise award_id is cast to the award
        // type and added for the current map.
        if (ts != null)
            AwardMgr.inst.AddAward((AwardMgr.AwardType)ts.award_id, ts.award_value, GameSceneMgr.inst.curMap);
    }
    #endregion

}
