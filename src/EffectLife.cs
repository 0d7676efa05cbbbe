/*
 * Runs a one-shot effect for life seconds of frame time. Enabling resets the timer and restarts
 * the first child sprite animation, and when time runs out the object deactivates itself and fires
 * OnEnd. Deactivation stops Update, so OnEnd fires once per activation; Stop and Continue pause
 * and resume the timer.
 */
using UnityEngine;
using System;
public class EffectLife : MonoBehaviour
{
    public Action OnEnd;
    [Header("生命周期")]
    public float life;
    private float curLife;
    private bool isStop;
    UISpriteAnimation spAni;
    public void Stop()
    {
        isStop = true;
    }
    public void Continue()
    {
        isStop = false;
    }

    public void Reset()
    {
        curLife = life;
        if (spAni == null) { spAni = GetComponentInChildren<UISpriteAnimation>(true); }

        if (spAni != null) { spAni.ResetToBeginning(); spAni.Play(); }
    }
    void OnEnable()
    { 
        Reset();
    }
    void Update()
    {
        if (isStop)
        {
            return;
        }
        if (curLife <= 0)
        {
            UtilsGameObject.SetActive(this.gameObject, false);
            UtilsEvent.Excute(OnEnd);
            return;
        }
        curLife -= Time.deltaTime;
    }
}
