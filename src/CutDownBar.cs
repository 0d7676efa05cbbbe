/*
 * Shows a CutDown's remaining time on an optional progress bar and an optional label. It refreshes
 * on start and on every tick, before that tick's step is subtracted.
 */
using UnityEngine;

public class CutDownBar : CutDown
{

    public UIProgressBar bar;
    public UILabel txt;
    public enum CutDownType
    {
        Second,
        MMSS,
        HHMMSS
    }
    public CutDownType cutDownType = CutDownType.Second;
    protected override void DoStart()
    {
        fresh(true);
    }
    protected override void DoTimeChange()
    {
        fresh();
    }
    private void fresh(bool isFirst = false)
    {
        if (bar != null)
        {
            // Fraction left, from 1 at the start down toward 0.
            bar.value = curSecond / second;
        }
        if (txt != null)
        {
            // While ticking, partial seconds round up, so 4.3 seconds left shows 5. The first
            // refresh truncates instead.
            var showSec = isFirst ? (int)curSecond : (int)System.Math.Ceiling(curSecond);
            switch (cutDownType)
            {
                case CutDownType.HHMMSS:
                    txt.text = UtilsTime.GetHHMMSSString(showSec);
                    break;
                case CutDownType.MMSS:
                    txt.text = UtilsTime.GetMMSSString(showSec);
                    break;
                default:
                    txt.text = "" + showSec;
                    break;
            }
        }
    }
}
