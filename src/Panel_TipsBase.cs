/*
 * Binds the tip dialog's child widgets to public fields when the window initialises, finding each
 * one under the window's transform by a fixed child path. Each path must match the prefab: if a
 * child is renamed or moved, Find returns null and the GetComponent call after it throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_TipsBase : Window
{
    #region 自动生成代码



    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public LanguageComponent Title;
    public UILabel Content;
    public ButtonState Close;
    public ButtonState OK;
    public LanguageComponent OKLan;

    protected override void DoInit()
    {
                Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
                Shadow2 = transform.Find("Shadow2").gameObject;
                Ts = transform.Find("GameObject").GetComponent<TweenScale>();
                Title = transform.Find("GameObject/BG/Title").GetComponent<LanguageComponent>();
                Content = transform.Find("GameObject/Content").GetComponent<UILabel>();
                Close = transform.Find("GameObject/Close").GetComponent<ButtonState>();
                OK = transform.Find("GameObject/OK").GetComponent<ButtonState>();
                OKLan = transform.Find("GameObject/OK/Label").GetComponent<LanguageComponent>();
    }

    #endregion

}
