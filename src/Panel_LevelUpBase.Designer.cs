using UnityEngine;

public class Panel_LevelUpBase : Window
{
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public UIeff EFF;
	public LanguageComponent Title;
	public ButtonState Close;
	public UISprite roleUp;
	public UILabel roleUpLevel;
	public UISprite role;
	public UILabel roleLevel;
	public ButtonState Ads;
	public UIeff EFF2;
	public UILabel AdsLabel;
	public LanguageComponent AdsLan;
	public ButtonState Diamond;
	public UILabel diamond;

	protected override void DoInit()
	{
		Shadow = base.transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = base.transform.Find("Shadow2").gameObject;
		Ts = base.transform.Find("GameObject").GetComponent<TweenScale>();
		EFF = base.transform.Find("GameObject/EFF").GetComponent<UIeff>();
		Title = base.transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
		Close = base.transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
		roleUp = base.transform.Find("GameObject/roleUp").GetComponent<UISprite>();
		roleUpLevel = base.transform.Find("GameObject/roleUp/Sprite/roleUpLevel").GetComponent<UILabel>();
		role = base.transform.Find("GameObject/role").GetComponent<UISprite>();
		roleLevel = base.transform.Find("GameObject/role/Sprite/roleLevel").GetComponent<UILabel>();
		Ads = base.transform.Find("GameObject/Ads").GetComponent<ButtonState>();
		EFF2 = base.transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
		AdsLabel = base.transform.Find("GameObject/Ads/Label").GetComponent<UILabel>();
		AdsLan = base.transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
		Diamond = base.transform.Find("GameObject/Diamond").GetComponent<ButtonState>();
		diamond = base.transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
	}
}
