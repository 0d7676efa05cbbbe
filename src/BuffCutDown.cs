/*
 * A countdown for one buff type whose remaining seconds can be extended or replaced, always capped
 * at BuffMgr's MaxCD.
 */
using UnityEngine;

public class BuffCutDown : CutDownBar
{
    public BuffMgr.BuffType buffType;
    
    /// <summary>
    /// 增加CD
    /// </summary>
    /// <param name="_times"></param>
    public void AddCD(float _times)
    {
        // A finished countdown can sit below zero, so it is clamped first; for example, -2 plus 10
        // gives 10, not 8.
        if (curSecond < 0)
        {
            curSecond = 0;
        }
        curSecond += _times;
        curSecond = Mathf.Min(SingerObject<BuffMgr>.inst.MaxCD, curSecond);
        // Only a stopped countdown is restarted; a running one simply carries on from the larger
        // curSecond.
        if (isStop)
        {
            StartCutDown(curSecond);
        }
    }

    /// <summary>
    /// 重新设置buff时间
    /// </summary>
    /// <param name="_times"></param>
    public void ResetCD(float _times)
    {
        // Replaces the time instead of adding to it, and always restarts the countdown, even when
        // it was already running.
        curSecond = _times;
          curSecond = Mathf.Min(SingerObject<BuffMgr>.inst.MaxCD, curSecond);

        StartCutDown(curSecond);
    }

    /// <summary>
    /// Remaining seconds, which can be negative after the countdown ends.
    /// </summary>
    public float downCd
    {
        get
        {
            return curSecond;
        }
    }
}
