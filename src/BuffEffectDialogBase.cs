/*
 * Finds the parts of the buff announcement by child path in DoInit: the coin effect whose end
 * drives the queue, the icon's position and alpha tweens, and the label for the buff text.
 */
using UnityEngine;

public class BuffEffectDialogBase : Window
{

    public EffectLife eff_buff_jinbi_1;

    public TweenPosition tp_icon;
    public TweenAlpha ta_icon;

    public UILabel txt;

    protected override void DoInit()
    {
        eff_buff_jinbi_1 = transform.Find("eff_buff_jinbi_1").GetComponent<EffectLife>();
       
        tp_icon = transform.Find("eff_buff_jinbi_1/Texture").GetComponent<TweenPosition>();
        ta_icon = transform.Find("eff_buff_jinbi_1/Texture").GetComponent<TweenAlpha>();

        txt = transform.Find("eff_buff_jinbi_1/Texture/txt").GetComponent<UILabel>();
    }
}
