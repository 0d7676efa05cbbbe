/*
 * Caches the daily panel's widgets from fixed child paths in DoInit, which derived classes call
 * before they wire any handlers. Each row is a daily1 to daily3 transform, and its claim button
 * and that button's label sit under it.
 */
using UnityEngine;

public class Panel_DailyBase : Window
{
    public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public LanguageComponent Title;
	public ButtonState Close;

	public Transform daily1;
	/// <summary>
	/// claim1 (the ButtonState) and Claim1 (the LanguageComponent on the button's Label) differ
	/// only in capitalization. Check the case whenever you use one of them.
	/// </summary>
	public ButtonState claim1;
	public LanguageComponent Claim1;

	public Transform daily2;
	public ButtonState claim2;
	public LanguageComponent Claim2;

	public Transform daily3;
	public ButtonState claim3;
	public LanguageComponent Claim3;

	protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        daily1 = transform.Find("GameObject/daily1").GetComponent<Transform>();
        claim1 = transform.Find("GameObject/daily1/claim").GetComponent<ButtonState>();
        Claim1 = transform.Find("GameObject/daily1/claim/Label").GetComponent<LanguageComponent>();
        daily2 = transform.Find("GameObject/daily2").GetComponent<Transform>();
        claim2 = transform.Find("GameObject/daily2/claim").GetComponent<ButtonState>();
        Claim2 = transform.Find("GameObject/daily2/claim/Label").GetComponent<LanguageComponent>();
        daily3 = transform.Find("GameObject/daily3").GetComponent<Transform>();
        claim3 = transform.Find("GameObject/daily3/claim").GetComponent<ButtonState>();
        Claim3 = transform.Find("GameObject/daily3/claim/Label").GetComponent<LanguageComponent>();
    }
}
