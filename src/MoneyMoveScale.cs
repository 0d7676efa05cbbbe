/*
 * Pops an item with a scale tween while showing its effect. Reset restores unit scale and hides
 * the effect, and OnEnd fires when the tween finishes, as hooked in Awake.
 */
using UnityEngine;
using System;
public class MoneyMoveScale : MonoBehaviour
{
    public System.Action OnEnd;
    public TweenScale ts;
    public EffectLife eff;

    void Awake()
    {
        UtilsNGUI.SetTweenFinishEvent(ts, (_tw) => {
            UtilsEvent.Excute(OnEnd);
        });
    }

    public void Reset()
    {
        ts.transform.localScale = Vector3.one;
        ts.enabled = false;
        UtilsGameObject.SetActive(eff, false);
    }

    public void Play()
    {
        UtilsGameObject.SetActive(eff, true);
        UtilsNGUI.PlayTween(ts, false);
    }
}
