/*
 * Binds the victory popup's widgets to public fields when the window initialises, finding each
 * under fixed child paths. They include the backdrops, the effect, the scale tween, the buttons
 * and their labels, the money labels, the content object and the DragonBones armature.
 * Panel_Victory's DoInit calls this first, so every field it uses is set before it attaches
 * handlers. If a child is renamed in the prefab, the matching lookup fails.
 */
using DragonBones;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Panel_VictoryBase : Window
{

    #region 自动生成代码



    public ButtonState Shadow;
    public GameObject Shadow2;
    public UIeff Eff;
    public TweenScale Ts;
    public ButtonState Close;
    public UILabel Money;
    public UILabel MoneyDesc;
    public ButtonState Ads;
    public UILabel AdsLabel;
    public ButtonState Diamond;
    public LanguageComponent DiamondLan;
    public UILabel diamond;
    public GameObject goPanel;
    public UnityArmatureComponent victory;

    protected override void DoInit()
    {
                Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
                Shadow2 = transform.Find("Shadow2").gameObject;
                Eff = transform.Find("Eff").GetComponent<UIeff>();
                // Ts and goPanel come from the same child, GameObject: one is its TweenScale and
                // the other is the object itself.
                Ts = transform.Find("GameObject").GetComponent<TweenScale>();
                Close = transform.Find("GameObject/Close").GetComponent<ButtonState>();
                Money = transform.Find("GameObject/Money/Label").GetComponent<UILabel>();
                MoneyDesc = transform.Find("GameObject/Money/Desc").GetComponent<UILabel>();
                Ads = transform.Find("GameObject/Ads").GetComponent<ButtonState>();
                AdsLabel = transform.Find("GameObject/Ads/Label").GetComponent<UILabel>();
                Diamond = transform.Find("GameObject/Diamond").GetComponent<ButtonState>();
                DiamondLan = transform.Find("GameObject/Diamond/Label").GetComponent<LanguageComponent>();
                diamond = transform.Find("GameObject/Diamond/diamond").GetComponent<UILabel>();
                goPanel = transform.Find("GameObject").gameObject;
                victory = transform.Find("victory").GetComponent<UnityArmatureComponent>();
    }

    #endregion

}
