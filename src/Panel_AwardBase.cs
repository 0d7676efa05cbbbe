/*
 * Holds the widget references for the award popup and fills them in DoInit by finding fixed child
 * paths under this transform, so the prefab hierarchy must keep these names. Award1 groups the
 * item layout and Award2 the role layout, and the subclass toggles between them. The "GameObject"
 * child carries the TweenScale used for the open and close animation.
 */
using UnityEngine;

public class Panel_AwardBase : Window {
    public ButtonState Shadow;
    public GameObject Shadow2;
    public TweenScale Ts;
    public UIeff EFF;
    public ButtonState Close;
    public LanguageComponent Title;
    public Transform Award1;
    public UILabel AwardLevel;
    public UILabel AwardLabel;
    public UISprite AwardIcon;
    public Transform Award2;
    public UISprite Role;
    public UILabel Level;
    public UISprite Atk;
    public LanguageComponent ATKLan;
    public UISprite Speed;
    public LanguageComponent SPEEDLan;
    public ButtonState Confirm;
    public LanguageComponent OK;
    public AudioSource Sound;
    /// <summary>
    /// Panel_Award.DoInit calls this first, so every reference is set before button handlers are
    /// attached; if a child is renamed, Find returns null and the GetComponent call throws.
    /// </summary>
    protected override void DoInit () {
        Shadow = transform.Find ("Shadow").GetComponent<ButtonState> ();
        Shadow2 = transform.Find ("Shadow2").gameObject;
        // Ts scales the whole content child, while Shadow2 sits outside it and is passed
        // separately to the open and close helpers.
        Ts = transform.Find ("GameObject").GetComponent<TweenScale> ();
        EFF = transform.Find ("GameObject/EFF").GetComponent<UIeff> ();
        Close = transform.Find ("GameObject/BG/Close").GetComponent<ButtonState> ();
        Title = transform.Find ("GameObject/BG/Title").GetComponent<LanguageComponent> ();
        Award1 = transform.Find ("GameObject/Award1").GetComponent<Transform> ();
        AwardLevel = transform.Find ("GameObject/Award1/Level").GetComponent<UILabel> ();
        AwardLabel = transform.Find ("GameObject/Award1/AwardLabel").GetComponent<UILabel> ();
        AwardIcon = transform.Find ("GameObject/Award1/AwardIcon").GetComponent<UISprite> ();
        Award2 = transform.Find ("GameObject/Award2").GetComponent<Transform> ();
        Role = transform.Find ("GameObject/Award2/Role").GetComponent<UISprite> ();
        // The role level label is under Data/Label, a sibling of the Atk and Speed groups, not
        // directly under Award2.
        Level = transform.Find ("GameObject/Award2/Data/Label").GetComponent<UILabel> ();
        Atk = transform.Find ("GameObject/Award2/Data/Atk/Sprite").GetComponent<UISprite> ();
        ATKLan = transform.Find ("GameObject/Award2/Data/Atk/Label").GetComponent<LanguageComponent> ();
        Speed = transform.Find ("GameObject/Award2/Data/Speed/Sprite").GetComponent<UISprite> ();
        SPEEDLan = transform.Find ("GameObject/Award2/Data/Speed/Label").GetComponent<LanguageComponent> ();
        Confirm = transform.Find ("GameObject/Confirm").GetComponent<ButtonState> ();
        OK = transform.Find ("GameObject/Confirm/Label").GetComponent<LanguageComponent> ();
        Sound = transform.Find("GameObject/Sound").GetComponent<AudioSource>();
    }
}
