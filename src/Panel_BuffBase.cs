/*
 * Binds the widgets of a buff panel prefab to public fields so that other code can drive them. The
 * panel has a tweened body, two selector buttons, an IncomeWindow with two buff entries and a
 * TimeWindow with three shop entries. DoInit is the only logic: it walks fixed child paths from
 * this panel's transform and caches each component. It wires no handlers and sets no text, so the
 * fields stay empty until DoInit has run.
 */
using UnityEngine;

public class Panel_BuffBase : Window
{
    public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenPosition Tp;
	public ButtonState Close;
	public LanguageComponent Title;

	/// <summary>
	/// IncomeProps and TimeProps are direct children of the body, alongside the IncomeWindow and
	/// TimeWindow roots.
	/// </summary>
	public ButtonState IncomeProps;
	public ButtonState TimeProps;

	public GameObject IncomeWindow;
	/// <summary>
	/// Ads1 through Content1 all resolve under IncomeWindow/Buff1, and the fields ending in 2
	/// mirror them under Buff2. The numeric suffix is the only link between a field and its entry.
	/// </summary>
	public ButtonState Ads1;
	public UIeff EFF1;
	public LanguageComponent AdsLan1;
	public ButtonState IncomeDiamond1;
	public UILabel IncomeDiamondnNum1;
	public UISprite BuffTime1;
	public UILabel TimeLabel1;
	public LanguageComponent Content1;

	public ButtonState Ads2;
	public UIeff EFF2;
	public LanguageComponent AdsLan2;
	public ButtonState IncomeDiamond2;
	public UILabel IncomeDiamondnNum2;
	public UISprite BuffTime2;
	public UILabel TimeLabel2;
	public LanguageComponent Content2;

	public GameObject TimeWindow;
	/// <summary>
	/// Suffixes 1 to 3 map to shop1 to shop3 under TimeWindow. Each TimeLan label sits under
	/// bg/Sprite, not under the diamond button.
	/// </summary>
	public LanguageComponent TimeLan1;
	public ButtonState TimeDiamond1;
	public UILabel TimeDiamondNum1;
	public UILabel money1;

	public LanguageComponent TimeLan2;
	public ButtonState TimeDiamond2;
	public UILabel TimeDiamondNum2;
	public UILabel money2;

	public LanguageComponent TimeLan3;
	public ButtonState TimeDiamond3;
	public UILabel TimeDiamondNum3;
	public UILabel money3;

	/// <summary>
	/// Each lookup chains GetComponent onto transform.Find. If a prefab child is renamed or moved,
	/// Find returns null and the chained call throws, and every binding after it is skipped. Edit
	/// these paths and the prefab hierarchy together.
	/// </summary>
	protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        // Tp comes from the "GameObject" child. Every other path except Shadow and Shadow2 starts
        // under that child, so tweening it moves the whole panel body while the two shadows stay
        // put.
        Tp = transform.Find("GameObject").GetComponent<TweenPosition>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
        IncomeProps = transform.Find("GameObject/IncomeProps").GetComponent<ButtonState>();
        TimeProps = transform.Find("GameObject/TimeProps").GetComponent<ButtonState>();
        IncomeWindow = transform.Find("GameObject/IncomeWindow").gameObject;
        Ads1 = transform.Find("GameObject/IncomeWindow/Buff1/Ads").GetComponent<ButtonState>();
        EFF1 = transform.Find("GameObject/IncomeWindow/Buff1/Ads/EFF").GetComponent<UIeff>();
        AdsLan1 = transform.Find("GameObject/IncomeWindow/Buff1/Ads/Label").GetComponent<LanguageComponent>();
        IncomeDiamond1 = transform.Find("GameObject/IncomeWindow/Buff1/Diamond").GetComponent<ButtonState>();
        IncomeDiamondnNum1 = transform.Find("GameObject/IncomeWindow/Buff1/Diamond/num").GetComponent<UILabel>();
        // BuffTime is a sprite two levels down at Time/Time, while TimeLabel is the Label directly
        // under the buff entry. These are separate nodes, not one widget.
        BuffTime1 = transform.Find("GameObject/IncomeWindow/Buff1/Time/Time").GetComponent<UISprite>();
        TimeLabel1 = transform.Find("GameObject/IncomeWindow/Buff1/Label").GetComponent<UILabel>();
        Content1 = transform.Find("GameObject/IncomeWindow/Buff1/Content").GetComponent<LanguageComponent>();
        Ads2 = transform.Find("GameObject/IncomeWindow/Buff2/Ads").GetComponent<ButtonState>();
        EFF2 = transform.Find("GameObject/IncomeWindow/Buff2/Ads/EFF").GetComponent<UIeff>();
        AdsLan2 = transform.Find("GameObject/IncomeWindow/Buff2/Ads/Label").GetComponent<LanguageComponent>();
        IncomeDiamond2 = transform.Find("GameObject/IncomeWindow/Buff2/Diamond").GetComponent<ButtonState>();
        IncomeDiamondnNum2 = transform.Find("GameObject/IncomeWindow/Buff2/Diamond/num").GetComponent<UILabel>();
        BuffTime2 = transform.Find("GameObject/IncomeWindow/Buff2/Time/Time").GetComponent<UISprite>();
        TimeLabel2 = transform.Find("GameObject/IncomeWindow/Buff2/Label").GetComponent<UILabel>();
        Content2 = transform.Find("GameObject/IncomeWindow/Buff2/Content").GetComponent<LanguageComponent>();
        TimeWindow = transform.Find("GameObject/TimeWindow").gameObject;
        TimeLan1 = transform.Find("GameObject/TimeWindow/shop1/bg/Sprite/Label").GetComponent<LanguageComponent>();
        TimeDiamond1 = transform.Find("GameObject/TimeWindow/shop1/diamond").GetComponent<ButtonState>();
        TimeDiamondNum1 = transform.Find("GameObject/TimeWindow/shop1/diamond/num").GetComponent<UILabel>();
        // The money label is a sibling of the diamond button, whereas TimeDiamondNum is a child of
        // that button.
        money1 = transform.Find("GameObject/TimeWindow/shop1/money").GetComponent<UILabel>(); 
        TimeLan2 = transform.Find("GameObject/TimeWindow/shop2/bg/Sprite/Label").GetComponent<LanguageComponent>();
        TimeDiamond2 = transform.Find("GameObject/TimeWindow/shop2/diamond").GetComponent<ButtonState>();
        TimeDiamondNum2 = transform.Find("GameObject/TimeWindow/shop2/diamond/num").GetComponent<UILabel>();
        money2 = transform.Find("GameObject/TimeWindow/shop2/money").GetComponent<UILabel>();
        TimeLan3 = transform.Find("GameObject/TimeWindow/shop3/bg/Sprite/Label").GetComponent<LanguageComponent>();
        TimeDiamond3 = transform.Find("GameObject/TimeWindow/shop3/diamond").GetComponent<ButtonState>();
        TimeDiamondNum3 = transform.Find("GameObject/TimeWindow/shop3/diamond/num").GetComponent<UILabel>();
        money3 = transform.Find("GameObject/TimeWindow/shop3/money").GetComponent<UILabel>();
    }
}
