/*
 * Holds references to the gift window's widgets, found by child path under this transform in
 * DoInit, for Panel_Fixed to fill in and wire up. Panel_Fixed.DoInit calls this before setting
 * handlers, so every field is assigned first. A missing child makes Find return null, and the
 * lookup on it then throws.
 */
using UnityEngine;
using AnyPortrait;

public class Panel_FixedBase : Window
{
	public ButtonState Shadow;
	
	public GameObject Shadow2;
	
	public TweenScale Ts;
	
	public UIeff EFF;

	public LanguageComponent Title;
	
	public ButtonState Close;

	
	public UISprite Award;
	
	public GameObject Level;
	
	public UILabel LevelLab;
	
	public UILabel Content;

	
	/// <summary>
	/// Ads, EFF2 and AdsLan share the video button's subtree, while Diamond and its diamond label
	/// form the paid option.
	/// </summary>
	public ButtonState Ads;
	
	public UIeff EFF2;
	
	public LanguageComponent AdsLan;

	
	public ButtonState Diamond;
	
	public UILabel diamond;


	protected override void DoInit()
	{
		Shadow=transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2=transform.Find("Shadow2").gameObject;
		Ts=transform.Find("GameObject").GetComponent<TweenScale>();
		EFF=transform.Find("GameObject/EFF").GetComponent<UIeff>();
		Title=transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
		Close=transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
		Award=transform.Find("GameObject/Award").GetComponent<UISprite>();
		Level=transform.Find("GameObject/Award/Level").gameObject;
		LevelLab=transform.Find("GameObject/Award/Level/Label").GetComponent<UILabel>();
		Content=transform.Find("GameObject/Content").GetComponent<UILabel>();
		Ads=transform.Find("GameObject/Ads").GetComponent<ButtonState>();
		EFF2=transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
		AdsLan=transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
		Diamond=transform.Find("GameObject/Diamond").GetComponent<ButtonState>();
		diamond=transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
	}
} 
