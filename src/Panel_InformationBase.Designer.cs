using UnityEngine;

public class Panel_InformationBase : Window
{
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public ButtonState Close;
	public LanguageComponent Title;
	public UILabel Name;
	public ButtonState Sound;
	public ButtonState Music;
	public UILabel Money;
	public LanguageComponent SECLan;
	public LanguageComponent LabelLan;

	protected override void DoInit()
	{
		Shadow = base.transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = base.transform.Find("Shadow2").gameObject;
		Ts = base.transform.Find("GameObject").GetComponent<TweenScale>();
		Close = base.transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
		Title = base.transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
		Name = base.transform.Find("GameObject/Window/Name/Label").GetComponent<UILabel>();
		Sound = base.transform.Find("GameObject/Window/Sound/Btn").GetComponent<ButtonState>();
		Music = base.transform.Find("GameObject/Window/Music/Btn").GetComponent<ButtonState>();
		Money = base.transform.Find("GameObject/Money/Label1").GetComponent<UILabel>();
		SECLan = base.transform.Find("GameObject/Money/Label2").GetComponent<LanguageComponent>();
		LabelLan = base.transform.Find("GameObject/Money/Label3").GetComponent<LanguageComponent>();
	}
}
