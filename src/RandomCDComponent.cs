/*
 * Fires DoExcute at random intervals between minShowCd and maxShowCd seconds. Time counts only
 * while isStop is false and IsCanUpdate, if set, returns true. Each firing zeroes the elapsed time
 * and draws a new interval.
 */
using System;
using UnityEngine;

public class RandomCDComponent : MonoBehaviour
{
    public float minShowCd = 1, maxShowCd = 2;
    public Func<bool> IsCanUpdate;
    public Action<RandomCDComponent> DoExcute;
    public bool isStop = true;
    public string money;
    float showCd;
    float curCd;

    public int data;
    void Start()
    {
        resetShowCd();
    }

    void resetShowCd()
    {
        showCd = UnityEngine.Random.Range(minShowCd, maxShowCd);
    }

    void Update()
    {
        if (isStop)
            return;

        if (IsCanUpdate != null && !IsCanUpdate())
            return;

        curCd += Time.deltaTime;
        if (curCd >= showCd)
        {
            Excute();
        }
    }

    void Excute()
    {
        curCd = 0;
        resetShowCd();
        UtilsEvent.Excute(DoExcute, this);
    }
}
