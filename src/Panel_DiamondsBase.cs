/*
 * Holds references to the diamond shop page's widgets, found by child path under this transform in
 * DoInit, for Panel_Diamonds to wire up and update. Panel_Diamonds.DoInit calls this first, so
 * every field is set before handlers are attached. A renamed child makes Find return null, and the
 * GetComponent call on it then throws.
 */
using UnityEngine;
using AnyPortrait;

public class Panel_DiamondsBase : Window
{
	public ButtonState Shadow;
	
	public GameObject Shadow2;
	
	public TweenScale Ts;

	public LanguageComponent Title;
	
	public ButtonState Close;
	public ButtonState btn1;
	public ButtonState btn2;
	public ButtonState btn3;
	public ButtonState btn4;
	public ButtonState btn5;
	public ButtonState btn6;
	public ButtonState btn0;
	public UILabel cutDownLabel;
	public UIeff eff;
	public GameObject free_in;
	public GameObject free;

	protected override void DoInit()
	{
		Shadow=transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2=transform.Find("Shadow2").gameObject;
		Ts=transform.Find("GameObject").GetComponent<TweenScale>();
		Title=transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
		Close=transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
		btn1=transform.Find("GameObject/Shop1/btn").GetComponent<ButtonState>();
		btn2=transform.Find("GameObject/Shop2/btn").GetComponent<ButtonState>();
		btn3=transform.Find("GameObject/Shop3/btn").GetComponent<ButtonState>();
		btn4=transform.Find("GameObject/Shop4/btn").GetComponent<ButtonState>();
		btn5=transform.Find("GameObject/Shop5/btn").GetComponent<ButtonState>();
		btn6=transform.Find("GameObject/Shop6/btn").GetComponent<ButtonState>();
		btn0=transform.Find("GameObject/Shop0/btn").GetComponent<ButtonState>();
		// cutDownLabel, eff, free_in and free all sit under the free-video button; CDTimer and
		// TimerEndEvent toggle free_in, the label and free together.
		cutDownLabel=transform.Find("GameObject/Shop0/btn/label").GetComponent<UILabel>();
		eff=transform.Find("GameObject/Shop0/btn/EFF").GetComponent<UIeff>();
		free_in=transform.Find("GameObject/Shop0/btn/free_in").gameObject;
		free=transform.Find("GameObject/Shop0/btn/free").gameObject;
	}
} 
