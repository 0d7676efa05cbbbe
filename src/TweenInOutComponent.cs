/*
 * An effect that fades in when it is activated and fades out on PlayTweenOut, through the
 * TweenAlpha on its object played forward and then backward. The end of each fade raises
 * OnTweenInEvent or OnTweenOutEvent.
 */
using System;
using UnityEngine;

public class TweenInOutComponent : MonoBehaviour
{
    public Action OnTweenInEvent;
    public Action OnTweenOutEvent;

    TweenAlpha tw;
    bool isOut;

    void OnEnable()
    {
        isOut = false;
        play();
    }

    public void PlayTweenOut()
    {
        isOut = true;
        play();
    }

    void play()
    {
        if (tw == null)
        {
            tw = GetComponent<TweenAlpha>();
            UtilsNGUI.SetTweenFinishEvent(tw, (_tw) =>
            {
                UtilsEvent.Excute(isOut ? OnTweenOutEvent : OnTweenInEvent);
            });
        }
        // The fade out runs back from where the fade in ended.
        if (isOut)
            tw.PlayReverse();
        else
            UtilsNGUI.PlayTween(tw);
    }
}
