/*
 * Confirmation popup for unlocking a battle grid cell. The caller sets unlockAction, the price
 * text through SetMoneyValue and the button state through SetButtonState, then shows the panel.
 * Pressing unlock runs unlockAction, plays the buy sound and closes with the scale tween; the
 * close button only closes. The panel itself spends nothing; whatever the unlock does happens in
 * the callback.
 */
using UnityEngine;

public class Panel_BattleGridUnlockPanel : Window
{
    private static Panel_BattleGridUnlockPanel _inst;

    private static string UIPath
    {
        get
        {
            return "Page_BattleGridUnlockPanel";
        }
    }
    
    public static Panel_BattleGridUnlockPanel inst
    {
        get
        {
            if (_inst == null)
            {
                var go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_BattleGridUnlockPanel>();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Must be set before unlock is pressed; while it is null the unlock button does nothing at
    /// all, not even closing.
    /// </summary>
    public System.Action unlockAction;

    public ButtonState closeBtn;
    public ButtonState unlockBtn;
    public TweenScale Ts;
    public GameObject Shadow;
    public GameObject Shadow2;

    public UILabel money;

    protected override void DoShow()
    {
        base.DoShow();
        UIUtils.OpenWindows(Ts, this, Shadow2);
    }

    protected override void DoHide()
    {
        base.DoHide();
    }

    protected override void DoInit()
    {
        base.DoInit();
        closeBtn = transform.Find("GameObject/close").GetComponent<ButtonState>();
        unlockBtn = transform.Find("GameObject/unlock").GetComponent<ButtonState>();
        Ts = transform.Find("GameObject").GetComponent<TweenScale>();
        // The price label is the child label of the unlock button, so SetButtonState's outline
        // color changes it.
        money = transform.Find("GameObject/unlock/label").GetComponent<UILabel>();
        Shadow2 = transform.Find("Shadow2").gameObject;
        
        closeBtn.OnClick = (btn) =>
        {
            UIUtils.CloseWindows(Ts, this, Shadow2);
        };
        unlockBtn.OnClick = (btn) =>
        {
            // The callback runs before the sound and the close, so it sees the panel still open.
            if (unlockAction != null)
            {
                unlockAction();
                //play sound
                SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Buy);
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
        };
    }

    public void SetMoneyValue(string moneyValue)
    {
        // moneyValue goes through LanguageManager.GetTxt, so it is looked up as a text key rather
        // than shown as is.
        SetText(money, SingerObject<LanguageManager>.inst.GetTxt(moneyValue));
    }

    protected override void DoTop()
    {
        base.DoTop();
    }

    protected override void ReLoad()
    {
        base.ReLoad();
    }

    /// <summary>
    /// Enables or disables both the UIButton and its BoxCollider, so a disabled button ignores
    /// touches, and switches the price label outline between two fixed colors to show the state.
    /// </summary>
    public void SetButtonState(bool isClick)
    {
        unlockBtn.GetComponent<UIButton>().isEnabled = isClick;
        unlockBtn.GetComponent<BoxCollider>().enabled = isClick;
        Color color;
        if (isClick)
        {
            ColorUtility.TryParseHtmlString("#19825FFF",out color);
        }
        else
        {
            ColorUtility.TryParseHtmlString("#42404E", out color);
        }
        
        money.effectColor = color;
    }
}
