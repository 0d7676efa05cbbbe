/*
 * Shows the player's name and income per second, with toggles for background music and sound
 * effects. The first use of inst loads the page prefab and attaches this component. DoInit wires
 * the close controls and the two toggles, each of which flips a SoundMgr flag and swaps the button
 * sprite. DoShow refreshes the texts and the toggle sprites from the current flags, and isClose
 * keeps the pause key from closing the panel twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_Information : Panel_InformationBase
{
	static private Panel_Information _inst;
	static private string UIPath
	{
		get
		{
			return "Page_Information";
		}
	}

	static public Panel_Information inst
	{
		get
		{
			if (_inst == null)
			{
				var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
				_inst = obj.AddComponent<Panel_Information>();
			}
			return _inst;
		}
	}

	private bool isClose;
	private float _award;
	private float _awardNo;
	/// <summary>
	/// Converts a flag to a sprite name through Convert.ToInt32: false gives index 0, off, and true
	/// gives index 1, on.
	/// </summary>
	private List<string> _onoff;

	public Panel_Information()
	{
		_award = 19f;
		_awardNo = 3f;
		_onoff = new List<string> { "off", "on" };
	}

	protected override void DoInit()
	{
		base.DoInit();
		if (UIUtils.CanClose)
		{
			Shadow.OnClick = (go) =>
			{
				isClose = true;
				UIUtils.CloseWindows(Ts, this, Shadow2);
			};
		}
		Close.OnClick = (go) =>
		{
			isClose = true;
			UIUtils.CloseWindows(Ts, this, Shadow2);
		};

		Music.OnClick = (go) =>
		{
			// The flag is flipped first, so the sprite lookup reads the new value and the icon
			// shows the new state.
			SingerMonoObject<SoundMgr>.inst.IsOpenBGM = !SingerMonoObject<SoundMgr>.inst.IsOpenBGM;
			SetSprite(Music.gameObject.GetComponent<UISprite>(), _onoff[Convert.ToInt32(SingerMonoObject<SoundMgr>.inst.IsOpenBGM)]);
		};

		Sound.OnClick = (go) =>
		{
			SingerMonoObject<SoundMgr>.inst.IsOpenSe = !SingerMonoObject<SoundMgr>.inst.IsOpenSe;
			SetSprite(Sound.gameObject.GetComponent<UISprite>(), _onoff[Convert.ToInt32(SingerMonoObject<SoundMgr>.inst.IsOpenSe)]);
		};
	}

	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		isClose = false;
		UIUtils.OpenWindows(Ts, this, Shadow2);
		SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
		SetText(LabelLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(LabelLan.key));
		SetText(SECLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(SECLan.key));

		// Set on every show from SoundMgr, since the flags live there and not in this panel.
		SetSprite(Sound.gameObject.GetComponent<UISprite>(), _onoff[Convert.ToInt32(SingerMonoObject<SoundMgr>.inst.IsOpenSe)]);
		SetSprite(Music.gameObject.GetComponent<UISprite>(), _onoff[Convert.ToInt32(SingerMonoObject<SoundMgr>.inst.IsOpenBGM)]);
		SetText(Name, SingerObject<PlayerInfo>.inst.GetName());
		// Income per second, formatted by SLongUnitTransform, with a trailing slash appended; the
		// per-second unit comes from the SECLan label.
		SetText(Money, SingerObject<SLongUnitTransform>.inst.Transform(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(false)) + "/");
	}

	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
	}

	public override void DoPauseKey()
	{
		// Skips the close if a button or an earlier key press has already started it.
		if (isClose == false)
		{
			isClose = true;
			UIUtils.CloseWindows(Ts, this, Shadow2);
		}
	}

	protected override void DoHide()
	{
		base.DoHide();
		// Hides the banner that DoShow requested through AdsManager.
		SDKManager.Instance.Banner(false);
	}
}
