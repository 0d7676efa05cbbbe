/*
 * Finds the rare box panel's child objects by hierarchy path and stores them in public fields that
 * Panel_RareBox reads after calling this DoInit. If a child is renamed or moved, Find returns null
 * and the following GetComponent or gameObject call throws, so the paths must follow the prefab.
 */
using UnityEngine;

public class Panel_RareBoxBase : Window
{
    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public ButtonState Close;
    public LanguageComponent Title;
    public UISprite Role;
    public UILabel Level;
    public UISprite Atk;
    public LanguageComponent ATKLan;
    public UISprite Speed;
    public LanguageComponent SPEEDLan;
    public ButtonState Ads;
    public UIeff EFF;
    public UILabel AdsLabel;
    public LanguageComponent AdsLan;
    public ButtonState Diamond;
    public UILabel diamond;

    protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        // Ts is the scale tween on the panel's root content, which Panel_RareBox passes to
        // UIUtils.OpenWindows and CloseWindows together with Shadow2.
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
        Role = transform.Find("GameObject/Award/Role").GetComponent<UISprite>();
        Level = transform.Find("GameObject/Award/Data/Level/Label").GetComponent<UILabel>();
        Atk = transform.Find("GameObject/Award/Data/Atk/Sprite").GetComponent<UISprite>();
        ATKLan = transform.Find("GameObject/Award/Data/Atk/Label").GetComponent<LanguageComponent>();
        Speed = transform.Find("GameObject/Award/Data/Speed/Sprite").GetComponent<UISprite>();
        SPEEDLan = transform.Find("GameObject/Award/Data/Speed/Label").GetComponent<LanguageComponent>();
        Ads = transform.Find("GameObject/Ads").GetComponent<ButtonState>();
        EFF = transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
        AdsLabel = transform.Find("GameObject/Ads/Label").GetComponent<UILabel>();
        // AdsLabel and AdsLan come from the same child, giving the ad button's label both as text
        // and as its language key component.
        AdsLan = transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
        Diamond = transform.Find("GameObject/Diamond").GetComponent<ButtonState>();
        diamond = transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
    }
}
