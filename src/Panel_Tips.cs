/*
 * Shows a message dialog whose content comes from a language key passed to SetDataAndShow. The
 * backdrop, Close and OK all close it the same way, and isClose stops the back key from closing it
 * a second time.
 */
using UnityEngine;

public class Panel_Tips : Panel_TipsBase
{
	static Panel_Tips _inst;
	bool isClose = false;
	static string UIPath { get { return "Page_Tips"; } }
	public static Panel_Tips inst
	{
		get
		{
			if (_inst == null)
			{
				var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);

				_inst = obj.AddComponent<Panel_Tips>();
			}

			return _inst;
		}
	}

	protected override void DoInit()
	{
		base.DoInit();

		if (UIUtils.CanClose)
		{
			Shadow.OnClick = (GameObject go) =>
			{
				isClose = true;
				UIUtils.CloseWindows(Ts, this, Shadow2, null);
			};
		}

		Close.OnClick = (GameObject go) =>
		{
			isClose = true;
			UIUtils.CloseWindows(Ts, this, Shadow2, null);
		};

		OK.OnClick = (GameObject go) =>
		{
			isClose = true;
			UIUtils.CloseWindows(Ts, this, Shadow2, null);
		};
	}

	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		isClose = false;
		UIUtils.OpenWindows(Ts, this, Shadow2, null, true);

		SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));

		SetText(OKLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(OKLan.key));
	}

	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
	}

	public void SetDataAndShow(string _content)
	{
		Show();
		// The content key is translated after Show; DoShow itself sets only the title and OK label
		// text.
		SetText(Content, SingerObject<LanguageManager>.inst.GetTxt(_content));
	}

	/// <summary>
	/// 后退键关闭
	/// </summary>
	public override void DoPauseKey()
	{
		if (!isClose)
		{
			isClose = true;
			UIUtils.CloseWindows(Ts, this, Shadow2, null);
		}
	}

	protected override void DoHide()
	{
		base.DoHide();

		// Hides the banner that DoShow requested, after the base hide has run.
		SDKManager.Instance.Banner(false);
	}
}
