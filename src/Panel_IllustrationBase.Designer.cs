using UnityEngine;

public class Panel_IllustrationBase : Window
{

	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenScale Ts;
	public ButtonState Close;

	public ButtonState Characters;
	public LanguageComponent CharacterLan;

	public ButtonState Level;
	public LanguageComponent LevelLan;
	public ListView CharacterView;
	public ListView LevelView;

	public GameObject CharacterContainer;
	public GameObject LevelContainer;


	protected override void DoInit()
	{
		Shadow = base.transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = base.transform.Find("Shadow2").gameObject;
		Ts = base.transform.Find("GameObject").GetComponent<TweenScale>();
		Close = base.transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();

		Characters = base.transform.Find("GameObject/Character").GetComponent<ButtonState>();
		CharacterLan = base.transform.Find("GameObject/Character/Label").GetComponent<LanguageComponent>();
		Level = base.transform.Find("GameObject/Level").GetComponent<ButtonState>();
		LevelLan = base.transform.Find("GameObject/Level/Label").GetComponent<LanguageComponent>();
		CharacterView = base.transform.Find("GameObject/CharacterView").GetComponent<ListView>();
		LevelView = base.transform.Find("GameObject/LevelView").GetComponent<ListView>();
		CharacterContainer = base.transform.Find("GameObject/CharacterContainer").gameObject;
		LevelContainer = base.transform.Find("GameObject/LevelContainer").gameObject;


	}

}
