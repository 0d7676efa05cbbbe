/*
 * Counts a duration down in FixedUpdate steps through Game_Element. StartCutDown arms it, Stop and
 * Continue pause and resume it, and OnTimeEnd fires when the count crosses zero.
 */
using UnityEngine;

public class CutDown : Game_Element
{
    public System.Action<CutDown> OnTimeEnd = null;
    protected float second = 0f;
    protected float curSecond = 0f;
    public bool isLoop = false;
    protected bool isStop = true;
    public void StartCutDown(float _second, bool _isLoop = false)
    {
        this.isLoop = _isLoop;
        this.second = _second;
        this.curSecond = _second;
        this.isStop = false;
        DoStart();
    }
    protected virtual void DoStart() { }
    public void Stop()
    {
        isStop = true;
    }
    public void Continue()
    {
        isStop = false;
    }
    protected override void DoFixedUpdate()
    {
        if (isStop)
        {
            return;
        }
        // A spent timer stops here without firing again, so Continue after a non-looping end does
        // nothing.
        if (curSecond <= 0f)
        {
            isStop = true;
            return;
        }
        DoTimeChange();
        curSecond -= Time.fixedDeltaTime;
        if (curSecond <= 0f)
        {
            // Looping refills the full duration, and OnTimeEnd fires either way.
            if(isLoop) { curSecond = this.second; }
            else { isStop = true; }
            UtilsEvent.Excute(OnTimeEnd, this);
        }
    }
    protected virtual void DoTimeChange() { }
}
