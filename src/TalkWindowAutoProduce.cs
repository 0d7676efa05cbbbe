/*
 * Binds a talk window's background, icon, speech-bubble text and forward button to child objects
 * found by fixed transform paths.
 */
using UnityEngine;

public class TalkWindowAutoProduce : Window {
	public GameObject bg;
	public UISprite icon;
	public UIListComponent coms_icon, coms_talkBg;
	public UILabel content;
	public GameObject forward;

	/// <summary>
	/// Runs as the window's init hook; each path has to exist under this transform, because Find
	/// returns null for a missing child and the member access that follows then throws.
	/// </summary>
	protected override void DoInit ()
	{
		bg = transform.Find("bg").gameObject;
		icon = transform.Find("bottom_left/icon").GetComponent<UISprite>();
		coms_icon = transform.Find("bottom_left/icon").GetComponent<UIListComponent>();
		coms_talkBg = transform.Find("bottom_left/tw_talkBg").GetComponent<UIListComponent>();
		content = transform.Find("bottom_left/tw_talkBg/content").GetComponent<UILabel>();
		forward = transform.Find("forward").gameObject;
	}
}
