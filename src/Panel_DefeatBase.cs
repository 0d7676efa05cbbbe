/*
 * Caches the defeat panel's widgets from fixed child paths during DoInit. The body text has two
 * alternatives: a generic Content group holding Content1 to Content4, and separate CN and HANT
 * objects. The derived panel chooses between them by language. Every lookup throws if its path is
 * missing from the prefab.
 */
using UnityEngine;

/// <summary>
/// Panel_Defeat
/// </summary>
public class Panel_DefeatBase : Window
{
    	public ButtonState Shadow;
		public GameObject Shadow2;
		public TweenScale Ts;
		public LanguageComponent Title;
		/// <summary>
		/// Content and CN are swapped as whole GameObjects, and text is written only to Content4 or
		/// CN's own Content4 child.
		/// </summary>
		public GameObject Content;
		public LanguageComponent Content1;
		public LanguageComponent Content2;
		public LanguageComponent Content3;
		public LanguageComponent Content4;
		public GameObject CN;
		public GameObject HANT;
		public ButtonState Ads;
		public UIeff EFF;
		public LanguageComponent AdsLan;
		public ButtonState Drop;
		public ButtonState Back;
		public LanguageComponent DropLan;

	protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
        Content = transform.Find("GameObject/BG/Content").gameObject;
        Content1 = transform.Find("GameObject/BG/Content/Content1").GetComponent<LanguageComponent>();
        Content2 = transform.Find("GameObject/BG/Content/Content2").GetComponent<LanguageComponent>();
        Content3 = transform.Find("GameObject/BG/Content/Content3").GetComponent<LanguageComponent>();
        Content4 = transform.Find("GameObject/BG/Content/Content4").GetComponent<LanguageComponent>();
        CN = transform.Find("GameObject/BG/CN").gameObject;
        HANT = transform.Find("GameObject/BG/HANT").gameObject;
        Ads = transform.Find("GameObject/Ads").GetComponent<ButtonState>();
        EFF = transform.Find("GameObject/Ads/EFF").GetComponent<UIeff>();
        AdsLan = transform.Find("GameObject/Ads/Label").GetComponent<LanguageComponent>();
        Drop = transform.Find("GameObject/Drop").GetComponent<ButtonState>();
        Back = transform.Find("GameObject/Back").GetComponent<ButtonState>();
        // DropLan is read from the Drop button object itself, unlike AdsLan, which comes from a
        // child Label.
        DropLan = transform.Find("GameObject/Drop").GetComponent<LanguageComponent>();
    }
}
