/*
 * Slides a newly shown window's content panel from one local position to another. The window is
 * shown at once, and then the previous top window is put back above it for one frame. After that
 * frame the new window is raised again, its panel is set to from and tweened to to over duration.
 * The transform manager's topGo stays active until the tween ends.
 */
using UnityEngine;
using System.Collections;

public class WindowTf_Move : WindowTransformBase
{
    public float duration = 0.3f;
    public Vector3 from;
    public Vector3 to;
    IEnumerator ienum;
    protected override void DoPlay(Window win)
    {
        var preWin = SingerObject<WindowManager>.inst.topWindow;

        win.Show();
        // With no previous window, or when the window being shown was already on top, the slide is
        // skipped and the transform finishes at once.
        if (preWin == null )
        {
            ExcuteOnEnd();
            return;
        };
        if(preWin == win)
        {
            ExcuteOnEnd();
            return;
        }
        SingerObject<WindowManager>.inst.SetTopUnExcuteShowTop(preWin);
        ienum = ShowTween(win);
        UtilsGameObject.SetActive(SingerObject<WindowTransformManager>.inst.topGo, true);
        SingerMonoObject<ThreadAsynManager>.inst.StartCoroutine(ienum);
    }
    IEnumerator ShowTween(Window win)
    {
        yield return null;
        SingerObject<WindowManager>.inst.SetTopUnExcuteShowTop(win);
        win.contentPanel.transform.localPosition = from;
        var tw = TweenPosition.Begin(win.contentPanel.gameObject, duration, to);
        UtilsNGUI.SetTweenFinishEvent(tw, (_tw) =>
        {
            UtilsGameObject.SetActive(SingerObject<WindowTransformManager>.inst.topGo, false);
            ExcuteOnEnd();
        });
    }
}
