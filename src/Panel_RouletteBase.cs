using UnityEngine;

public class Panel_RouletteBase : Window
{
    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public ButtonState Close;
    public LanguageComponent Title;
    public Roulette roulette;
    public UILabel award1;
    public UILabel award2;
    public UILabel award3;
    public UILabel award4;
    public UILabel award5;
    public UILabel award6;
    public UIeff EFF;
    public LanguageComponent AdsLan;
    public UILabel Times;
    public UILabel diamond;
    public AudioSource Sound;

    protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
        roulette = transform.Find("GameObject/Roulette").GetComponent<Roulette>();
        award1 = transform.Find("GameObject/Roulette/roulette/award1").GetComponent<UILabel>();
        award2 = transform.Find("GameObject/Roulette/roulette/award2").GetComponent<UILabel>();
        award3 = transform.Find("GameObject/Roulette/roulette/award3").GetComponent<UILabel>();
        award4 = transform.Find("GameObject/Roulette/roulette/award4").GetComponent<UILabel>();
        award5 = transform.Find("GameObject/Roulette/roulette/award5").GetComponent<UILabel>();
        award6 = transform.Find("GameObject/Roulette/roulette/award6").GetComponent<UILabel>();
        EFF = transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
        AdsLan = transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
        Times = transform.Find("GameObject/Ads/Times").GetComponent<UILabel>();
        diamond = transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
        Sound = transform.Find("GameObject/Sound").GetComponent<AudioSource>();
    }
}
