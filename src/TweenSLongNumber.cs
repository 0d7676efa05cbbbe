/*
 * Counts a money label up (or down) to a new amount. The amounts are digit strings of any length,
 * so the steps are worked out with SLongNumberCalculator, and every value shown is formatted by
 * SLongUnitTransform. number sets the amount shown at once; PlayTween counts from the amount shown
 * to the target over duration seconds and ends on the target exactly.
 */
using UnityEngine;

public class TweenSLongNumber : MonoBehaviour
{
    public float duration = 0.5f;

    UILabel lab;
    string from;
    string target;
    string cur;
    bool isUp;
    float time = -1;

    public string number
    {
        set
        {
            cur = value;
            target = value;
            time = -1;
            show(value);
        }
    }

    public void PlayTween(string _target)
    {
        if (cur == null)
        {
            number = _target;
            return;
        }
        from = cur;
        target = _target;
        isUp = SLongNumberCalculator.num1BiggerThanNum2(target, from) >= 0;
        time = 0;
    }

    void Update()
    {
        if (time < 0)
            return;
        time += Time.deltaTime;
        if (time >= duration)
        {
            number = target;
            return;
        }
        float rate = time / duration;
        if (isUp)
            cur = SLongNumberCalculator.add(from, SLongNumberCalculator.multiply(SLongNumberCalculator.sub(target, from), rate));
        else
            cur = SLongNumberCalculator.sub(from, SLongNumberCalculator.multiply(SLongNumberCalculator.sub(from, target), rate));
        show(cur);
    }

    void show(string value)
    {
        if (lab == null)
            lab = GetComponent<UILabel>();
        UtilsNGUI.SetText(lab, SingerObject<SLongUnitTransform>.inst.Transform(value));
    }
}
