/*
 * Base of the window transforms: Play remembers the end callback and hands the window to DoPlay,
 * which calls ExcuteOnEnd when its effect is over; the callback runs once.
 */
using System;
using UnityEngine;

public abstract class WindowTransformBase : MonoBehaviour
{
    Action onEnd;

    public void Play(Window win, Action _onEnd)
    {
        onEnd = _onEnd;
        DoPlay(win);
    }

    protected abstract void DoPlay(Window win);

    protected void ExcuteOnEnd()
    {
        var end = onEnd;
        onEnd = null;
        UtilsEvent.Excute(end);
    }
}
