/*
 * Base for the offline earnings popup that finds its controls by child path under the root and
 * GameObject when initialised.
 */
using UnityEngine;

public class Panel_OfflineBase : Window
{
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public LanguageComponent Title;
    public ButtonState Close;
    public UILabel Money;
    public ButtonState Ads;
    public UIeff EFF;
    /// <summary>
    /// AdsLabel and AdsLan come from the same Ads/Label node; Panel_Offline sets that text through
    /// AdsLan's key.
    /// </summary>
    public UILabel AdsLabel;
    public LanguageComponent AdsLan;
    public ButtonState Diamond;
    public LanguageComponent DiamondLan;
    /// <summary>
    /// Lowercase diamond is the cost label, while Diamond is the button.
    /// </summary>
    public UILabel diamond;
    protected override void DoInit ()
	{
		Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = transform.Find("Shadow2").gameObject;
		Ts = transform.Find ("GameObject").GetComponent<TweenScale> ();
        Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        Money = transform.Find("GameObject/Money").GetComponent<UILabel>();
        Ads = transform.Find("GameObject/Ads").GetComponent<ButtonState>();
        EFF = transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
        AdsLabel = transform.Find("GameObject/Ads/Label").GetComponent<UILabel>();
        AdsLan = transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
        Diamond = transform.Find("GameObject/Diamond").GetComponent<ButtonState>();
        DiamondLan = transform.Find("GameObject/Diamond/Label").GetComponent<LanguageComponent>();
        diamond = transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
    }
}
