/*
 * Base for the new-role popup that finds every control by child path when initialised. Shadow and
 * Shadow2 sit at the root and everything else sits under GameObject, whose TweenScale opens and
 * closes the window. Role1, Role2 and the three effects are under GameObject/EFF, and the new
 * role, its stats and the unlock icons are under GameObject/Role.
 */
using UnityEngine;

public class Panel_NewRoleBase : Window
{
	/// <summary>
	/// Shadow is the clickable backdrop; Shadow2 is the object handed to the UIUtils open and close
	/// calls together with Ts.
	/// </summary>
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public UISprite Role1;
	public UISprite Role2;
    public UIeff EFF1;
    public UIeff EFF2;
    public UIeff EFF3;
	public LanguageComponent Title;
    public ButtonState Close;
    public GameObject RoleGO;
    public UISprite Role;
    public UILabel Level;
    public UISprite Atk;
    public LanguageComponent ATKLan;
    public UISprite Speed;
    public LanguageComponent SPEEDLan;
    public GameObject Unlock;
    /// <summary>
    /// Icon1 and Icon2 each need Type, Desc/Label, Level/Label and NoLevel/Label children, which
    /// ShowData finds by path.
    /// </summary>
    public GameObject Icon1;
    public GameObject Icon2;
    public GameObject Nolock;
    public LanguageComponent NolockLan;
    public AudioSource Sound;

    protected override void DoInit ()
	{
		Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = transform.Find("Shadow2").gameObject;
		Ts = transform.Find ("GameObject").GetComponent<TweenScale> ();
		Role1 = transform.Find ("GameObject/EFF/Sprite1").GetComponent<UISprite>();
        Role2 = transform.Find("GameObject/EFF/Sprite2").GetComponent<UISprite>();
        EFF1 = transform.Find ("GameObject/EFF/EFF1").GetComponent<UIeff>();
        EFF2 = transform.Find("GameObject/EFF/EFF2").GetComponent<UIeff>();
        EFF3 = transform.Find("GameObject/EFF/EFF3").GetComponent<UIeff>();
        Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
        Close = transform.Find("GameObject/Close").GetComponent<ButtonState>();
        RoleGO = transform.Find("GameObject/Role").gameObject;
        Role = transform.Find("GameObject/Role/Role/Sprite").GetComponent<UISprite>();
        Level = transform.Find("GameObject/Role/Role/Data/Label").GetComponent<UILabel>();
        Atk = transform.Find("GameObject/Role/Role/Data/Atk/Sprite").GetComponent<UISprite>();
        ATKLan = transform.Find("GameObject/Role/Role/Data/Atk/Label").GetComponent<LanguageComponent>();
        Speed = transform.Find("GameObject/Role/Role/Data/Speed/Sprite").GetComponent<UISprite>();
        SPEEDLan = transform.Find("GameObject/Role/Role/Data/Speed/Label").GetComponent<LanguageComponent>();
        Unlock = transform.Find("GameObject/Role/Unlock").gameObject;
        Icon1 = transform.Find("GameObject/Role/Unlock/Icon1").gameObject;
        Icon2 = transform.Find("GameObject/Role/Unlock/Icon2").gameObject;
        // Nolock and NolockLan come from the same node.
        Nolock = transform.Find("GameObject/Role/Nolock").gameObject;
        NolockLan = transform.Find("GameObject/Role/Nolock").GetComponent<LanguageComponent>();
        Sound = transform.Find("GameObject/Sound").GetComponent<AudioSource>();
    }
}
