/*
 * Fires an action once after the object has been idle for idleTime seconds, counting only frames
 * where CanUpdate allows it or where no condition is set.
 */
using System;
using UnityEngine;

public class IdelExcuteComponent : MonoBehaviour
{
    [Header("待机秒数")]
    public float idleTime = 10;
    public Action ExcuteEvent;
    public Func<bool> CanUpdate;
    public bool IsStop;

    /// <summary>
    /// Time is not reset on frames CanUpdate rejects, so those frames only pause the count; Reset
    /// starts it over.
    /// </summary>
    float curTime;

    public void Reset()
    {
        curTime = 0;
        IsStop = false;
    }

    void Update()
    {
        if(IsStop)return;

        if (CanUpdate == null || CanUpdate())
        {
            curTime += Time.deltaTime;

            if (curTime >= idleTime)
            {
                // Stopping first makes the action fire once; it runs again only after Reset.
                IsStop = true;

                ExcuteEvent.Excute();
            }
        }
    }
}
