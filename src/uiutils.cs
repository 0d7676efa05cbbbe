/*
 * Plays the open and close animations for dialogs, and formats colours and countdowns. Each open
 * or close method sets up a tween the caller passes in, toggles the shadow object and starts the
 * tween. Close always attaches a finish callback that runs the caller's action and then hides the
 * window. All four animations share the same 0.4 second duration.
 */
using System;
using UnityEngine;

public class UIUtils
{
    static float _duration = 0.4f;
    public static bool CanClose = false;

    public static void OpenWindows(TweenPosition Tw, Window window, GameObject shadow, Action action = null, bool finish = true)
    {
        shadow.SetActive(false);
        // Slides in from 1280 units below the centre up to the centre.
        Tw.from = new Vector3(0, -1280, 0);
        Tw.to = new Vector3(0, 0, 0);
        Tw.duration = _duration;
        Tw.animationCurve = AnimationUtils.inst.animOpen;
        if (action != null)
        {
            // With finish true the action waits for the tween to end; with false it runs at once,
            // before the tween starts.
            if (finish)
            {
                UtilsNGUI.SetTweenFinishEvent(Tw, () => action());
            }
            else
            {
                action();
                UtilsNGUI.SetTweenFinishNull(Tw);
            }
        }
        else 
        {
            UtilsNGUI.SetTweenFinishNull(Tw);
        }
        UtilsNGUI.PlayTween(Tw);
    }

    public static void OpenWindows(TweenScale Tw, Window window, GameObject shadow, Action action = null, bool finish = true)
    {
        shadow.SetActive(false);
        Tw.from = Vector3.zero;
        Tw.to = Vector3.one;
        Tw.duration = _duration;
        Tw.animationCurve = AnimationUtils.inst.animOpen;
        if (action != null)
        {
            if (finish)
            {
                UtilsNGUI.SetTweenFinishEvent(Tw, () => action());
            }
            else
            {
                action();
                UtilsNGUI.SetTweenFinishNull(Tw);
            }
        }
        else
        {
            UtilsNGUI.SetTweenFinishNull(Tw);
        }
        UtilsNGUI.PlayTween(Tw);
        
    }

    public static void CloseWindows(TweenPosition Tw, Window window, GameObject shadow, Action action = null)
    {
        shadow.SetActive(true);
        Tw.from = new Vector3(0, 0, 0);
        Tw.to = new Vector3(0, -1280, 0);
        Tw.duration = _duration;
        Tw.animationCurve = AnimationUtils.inst.animClose;
        UtilsNGUI.PlayTween(Tw);
        // The callback runs the caller's action before window.Hide(), so the action runs while the
        // window has not yet been hidden.
        UtilsNGUI.SetTweenFinishEvent(Tw, () =>
        {
            if (action != null)
            {
                action();
            }
            window.Hide();
        });
    }

    public static void CloseWindows(TweenScale Tw, Window window, GameObject shadow, Action action = null)
    {
        shadow.SetActive(true);
        Tw.from = Vector3.one;
        Tw.to = Vector3.zero;
        Tw.duration = _duration;
        Tw.animationCurve = AnimationUtils.inst.animClose;
        UtilsNGUI.PlayTween(Tw);
        UtilsNGUI.SetTweenFinishEvent(Tw, () =>
        {
            if (action != null)
            {
                action();
            }
            window.Hide();
        });
    }

    ///<summary>自定义RGB颜色转Color(含A)</summary>
    public static Color HexToColor(string hex)
    {
        // Expects at least eight hex digits in RRGGBBAA order; fewer digits make Substring throw,
        // and non-hex text makes byte.Parse throw. Example: FF000080 gives red with alpha 128/255,
        // about 0.5.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        float _r = r / 255f;
        float _g = g / 255f;
        float _b = b / 255f;
        float _a = a / 255f;

        return new Color(_r, _g, _b, _a);
    }


    /// <summary>
    /// 处理倒计时格式
    /// </summary>
    /// <param name="_second"></param>
    /// <returns></returns>
    public static string TransformSecond(int _second)
    {
        // Only the minutes and seconds parts are shown, so whole hours drop out: 75 gives 01:15,
        // while 3725 (1 h 2 min 5 s) gives 02:05.
        TimeSpan _ts = new TimeSpan(0, 0, _second);

        return _ts.Minutes.ToString().PadLeft(2, '0') + ":" + _ts.Seconds.ToString().PadLeft(2, '0');
    }

}
