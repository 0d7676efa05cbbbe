/*
 * Binds the VIP popup's widgets by fixed child paths when it initialises. The fields cover the
 * backdrops, the scale tween and effect on the content object, the buttons, three label tweens,
 * the buy button's tween and a template tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_VipBase : Window
{

    #region 自动生成代码



    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public UIeff EFF;
    public ButtonState Close;
    public ButtonState Buy;
    public LanguageComponent Btn1;
    public TweenScale labelTweem1;
    public TweenScale labelTweem2;
    public TweenScale labelTweem3;
    public TweenScale buyTween;
    public TweenScale tweenScale1;
    public TweenScale tweenScale;

    protected override void DoInit()
    {
                Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
                Shadow2 = transform.Find("Shadow2").gameObject;
                Ts = transform.Find("GameObject").GetComponent<TweenScale>();
                EFF = transform.Find("GameObject").GetComponent<UIeff>();
                Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
                Buy = transform.Find("GameObject/Buy").GetComponent<ButtonState>();
                Btn1 = transform.Find("GameObject/Buy/Label (1)").GetComponent<LanguageComponent>();
                labelTweem1 = transform.Find("GameObject/Content/Sprite (1)").GetComponent<TweenScale>();
                labelTweem2 = transform.Find("GameObject/Content/Sprite (2)").GetComponent<TweenScale>();
                labelTweem3 = transform.Find("GameObject/Content/Sprite (3)").GetComponent<TweenScale>();
                buyTween = Buy.transform.GetComponent<TweenScale>();
                tweenScale = transform.Find("Tween").GetComponent<TweenScale>();
                // Adds a second TweenScale to the buy button rather than finding one; Panel_Vip
                // copies the template's settings onto it.
                tweenScale1 = Buy.gameObject.AddComponent<TweenScale>();
    }

    #endregion

}
