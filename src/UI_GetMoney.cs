/*
 * The reward pop-up: SetDataAndShow credits the amount once to SLongMoneyMgr and shows it with the
 * coin or the diamond mark; the confirm button (or the shadow, where closing by it is allowed)
 * closes it.
 */
using UnityEngine;

public class UI_GetMoney : Window
{
    static UI_GetMoney _inst;
    static string UIPath { get { return "UI/UI_GetMoney"; } }

    public static UI_GetMoney inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<UI_GetMoney>();
            }
            return _inst;
        }
    }

    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public UILabel Money;
    public GameObject Coin;
    public GameObject Diamond;
    public ButtonState Confirm;

    protected override void DoInit()
    {
        Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        Money = transform.Find("GameObject/Money").GetComponent<UILabel>();
        Coin = transform.Find("GameObject/Coin").gameObject;
        Diamond = transform.Find("GameObject/Diamond").gameObject;
        Confirm = transform.Find("GameObject/Confirm").GetComponent<ButtonState>();

        if (UIUtils.CanClose)
        {
            Shadow.OnClick = (go) =>
            {
                UIUtils.CloseWindows(Ts, this, Shadow2);
            };
        }
        Confirm.OnClick = (go) =>
        {
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };
    }

    public void SetDataAndShow(string amount, SLongMoneyMgr.MoneyType type)
    {
        SingerObject<SLongMoneyMgr>.inst.AddMoney(amount, type);

        SetText(Money, SingerObject<SLongUnitTransform>.inst.Transform(amount));
        SetActive(Coin, type != SLongMoneyMgr.MoneyType.Diamond);
        SetActive(Diamond, type == SLongMoneyMgr.MoneyType.Diamond);
        Show();
    }

    protected override void DoShow()
    {
        UIUtils.OpenWindows(Ts, this, Shadow2);
    }
}
