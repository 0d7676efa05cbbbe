/*
 * Runs the VIP purchase popup as a lazily loaded singleton. DoInit wires the close and buy buttons
 * and copies a template tween's settings onto a tween added to the buy button. DoShow plays the
 * label tweens and the buy button tween, then runs the copied tween after it. A purchase goes
 * through SDK payment and IAP product 6, or straight to BuyCallBack in test mode.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Panel_Vip : Panel_VipBase
{

    #region 单例

    /// <summary>
    /// 非动态创建
    /// </summary>
    private static Panel_Vip _inst;

    /// <summary>
    /// UI路径
    /// </summary>
    private static string UIPath { get { return "Page_Vip"; } }

    /// <summary>
    /// 动态调用，如果不存在，则动态创建加入场景
    /// </summary>
    public static Panel_Vip inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = obj.AddComponent<Panel_Vip>();
            }
            return _inst;
        }
    }

    #endregion


    #region Mono


    protected override void DoInit()
    {
        base.DoInit();

        Close.OnClick =
            (go) =>
            {
                isClose = true;

                // CloseTw stops every tween and hides the effect before the window is hidden.
                CloseTw();
                Hide();
            };

        Buy.OnClick =
            (go) =>
            {

                if (SceneProjectEntry.inst.IsTest)
                {
                    BuyCallBack();
                    return;
                }

                UI_Purchase_Loading.inst.Show();

                // Shows the purchase loading screen, then starts SDK payment with a callback that
                // processes IAP product 6, passing null as the second callback.
                SDKManager.Instance.Pay(() =>
                {
                    IAPManager.inst.ProcessPurchase(6);
                }, null);
            };

        // tweenScale1 copies the range, curve and style of the template tween under "Tween" and
        // starts disabled, so it plays only when the buy tween finishes.
        tweenScale1.from = tweenScale.from;
        tweenScale1.to = tweenScale.to;
        tweenScale1.animationCurve = tweenScale.animationCurve;
        tweenScale1.style = tweenScale.style;
        tweenScale1.enabled = false;
    }
    
    protected override void DoShow()
    {
        isClose = false;
        UtilsNGUI.PlayTween(labelTweem1, false);
        UtilsNGUI.PlayTween(labelTweem2, false);
        UtilsNGUI.PlayTween(labelTweem3, false);
        buyTween.SetOnFinished(() =>
        {
            UtilsNGUI.PlayTween(tweenScale1, false);
        });
        UtilsNGUI.PlayTween(buyTween, false);
    }
    

    public void OnEnable()
    {

    }





    public void CloseTw()
    {
        var tws = new List<UITweener>();
        tws.Add(labelTweem1);
        tws.Add(labelTweem2);
        tws.Add(labelTweem3);
        tws.Add(buyTween);
        tws.Add(tweenScale1);

        UtilsNGUI.DisabledTweens(tws);
        EFF.Hide();
    }

    #endregion

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    public void BuyCallBack()
    {
        Debug.Log("在购回调");
        // Grants VIP, which also counts the grant and stores an expiry in PlayerInfo, adds 10
        // diamonds and hides the popup.
        SingerObject<PlayerInfo>.inst.OnBeComeVip(true);
        SingerObject<SLongMoneyMgr>.inst.AddMoney("10",SLongMoneyMgr.MoneyType.Diamond);
        Hide();
    }
    bool isClose;

    /// <summary>
    /// The back key closes the popup once per showing; isClose guards this and DoShow clears it.
    /// </summary>
    public override void DoPauseKey()
    {

        if (!isClose)
        {
            isClose = true;
            CloseTw();
            Hide();
        }
    }

    private void Update()
    {

    }
}
