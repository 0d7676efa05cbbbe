/*
 * Shows a two-tab collection panel. One tab lists character entries, unlocked up to the current
 * big map's highest level. The other lists battle levels, each unlocked once it has been passed on
 * the current map. The first use of inst loads the page prefab and attaches this component. DoInit
 * wires the close controls, the tab switching and the item setup and display callbacks of both
 * list views. DoShow then sets maxLvl, builds the id lists and hands them to the views, so the
 * display callbacks depend on values DoShow writes first.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_Illustration : Panel_IllustrationBase
{
	static private Panel_Illustration _inst;
	static private string UIPath
	{
		get
		{
			return "Page_Illustration";
		}
	}

	static public Panel_Illustration inst
	{
		get
		{
			// Created lazily: the first access loads the prefab and adds the component, and later
			// accesses return the stored instance.
			if (_inst == null)
			{
				var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
				_inst = obj.AddComponent<Panel_Illustration>();
			}
			return _inst;
		}
	}

	/// <summary>
	/// Highest level reached on the current big map, refreshed in each DoShow. Character ids at or
	/// below it display as unlocked.
	/// </summary>
	private int maxLvl;
	private List<int> chValue;
	private List<int> levelValue;

	protected override void DoInit()
	{
		base.DoInit();
		// CanClose is read once at init, so the backdrop only closes the panel if it was true
		// then; the close button is wired either way.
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

		Characters.OnClick = (go) =>
		{
			// The selected tab gets the button02 sprite and the B87B23 outline colour, and the
			// other tab gets button01 and 3653B4; Level.OnClick mirrors this.
			SetSprite(Characters.gameObject.GetComponent<UISprite>(), "ui_Illustration_button02");
			SetSprite(Level.gameObject.GetComponent<UISprite>(), "ui_Illustration_button01");
			Characters.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("B87B23FF");
			Level.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("3653B4FF");
			CharacterView.gameObject.SetActive(true);
			LevelView.gameObject.SetActive(false);
			CharacterContainer.SetActive(true);
			LevelContainer.SetActive(false);
		};

		Level.OnClick = (go) =>
		{
			SetSprite(Characters.gameObject.GetComponent<UISprite>(), "ui_Illustration_button01");
			SetSprite(Level.gameObject.GetComponent<UISprite>(), "ui_Illustration_button02");
			Characters.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("3653B4FF");
			Level.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("B87B23FF");
			CharacterView.gameObject.SetActive(false);
			LevelView.gameObject.SetActive(true);
			CharacterContainer.SetActive(false);
			LevelContainer.SetActive(true);
		};

		// Caches each item's child widgets under string keys, so the display callback can fetch
		// them with GetCustomObj instead of searching the hierarchy on every redraw.
		CharacterView.OnInitItemEvent = (it) =>
		{
			it.AddCustomObj("role", it.transform.Find("unlock/role").GetComponent<UISprite>());
			it.AddCustomObj("level", it.transform.Find("unlock/level").GetComponent<UILabel>());
			it.AddCustomObj("unlock", it.transform.Find("unlock").GetComponent<Transform>());
			it.AddCustomObj("lock", it.transform.Find("lock").GetComponent<Transform>());
		};

		CharacterView.OnDisplayItemEvent = (it, obj) =>
		{
			// Item data is a character id. For example, with maxLvl 5, id 5 shows sprite role_5
			// and text LV5, while id 6 shows only the lock overlay.
			var id = obj.TransformObj<int>();
			it.name = id.ToString();
			if (id <= maxLvl)
			{
				it.GetCustomObj<Transform>("unlock").gameObject.SetActive(true);
				it.GetCustomObj<Transform>("lock").gameObject.SetActive(false);
				SetSprite(it.GetCustomObj<UISprite>("role"), "role_" + id);
				SetText(it.GetCustomObj<UILabel>("level"), "LV" + id);
			}
			else
			{
				it.GetCustomObj<Transform>("unlock").gameObject.SetActive(false);
				it.GetCustomObj<Transform>("lock").gameObject.SetActive(true);
			}
		};

		LevelView.OnInitItemEvent = (it) =>
		{
			it.AddCustomObj("monster", it.transform.Find("unlock/monster").GetComponent<UISprite>());
			it.AddCustomObj("level", it.transform.Find("unlock/level").GetComponent<UILabel>());
			it.AddCustomObj("unlock", it.transform.Find("unlock").GetComponent<Transform>());
			it.AddCustomObj("lock", it.transform.Find("lock").GetComponent<Transform>());
		};

		LevelView.OnDisplayItemEvent = (it, obj) =>
		{
			// Item data is an index into BattleLvMgr.lvls, so the item name is one-based: index 0
			// is named 1. Unlocking depends on whether that level is passed on the current map.
			var id = obj.TransformObj<int>();
			it.name = (id + 1).ToString();
			if (SingerObject<BattleLvMgr>.inst.IsPassLvl(SingerObject<BattleLvMgr>.inst.lvls[id], (int)SingerObject<GameSceneMgr>.inst.curMap))
			{
				it.GetCustomObj<Transform>("unlock").gameObject.SetActive(true);
				it.GetCustomObj<Transform>("lock").gameObject.SetActive(false);
				SetSprite(it.GetCustomObj<UISprite>("monster"), SingerObject<BattleLvMgr>.inst.lvls[id].icon);
				SetText(it.GetCustomObj<UILabel>("level"), "LV" + SingerObject<BattleLvMgr>.inst.lvls[id].lvl);
			}
			else
			{
				it.GetCustomObj<Transform>("unlock").gameObject.SetActive(false);
				it.GetCustomObj<Transform>("lock").gameObject.SetActive(true);
			}
		};
	}

	private bool isClose;

	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		SetText(CharacterLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(CharacterLan.key));
		SetText(LevelLan.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(LevelLan.key));

		// Must run before CharacterView.SetData below, because the character display callback
		// compares each id with maxLvl.
		maxLvl = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(SingerObject<GameSceneMgr>.inst.curMap);
		isClose = false;
		UIUtils.OpenWindows(Ts, this, Shadow2);
		SetSprite(Characters.gameObject.GetComponent<UISprite>(), "ui_Illustration_button02");
		SetSprite(Level.gameObject.GetComponent<UISprite>(), "ui_Illustration_button01");
		Characters.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("B87B23FF");
		Level.transform.Find("Label").gameObject.GetComponent<UILabel>().effectColor = UIUtils.HexToColor("3653B4FF");
		CharacterView.gameObject.SetActive(true);
		LevelView.gameObject.SetActive(true);
		CharacterContainer.SetActive(true);
		LevelContainer.SetActive(false);

		chValue = new List<int>();
		// thingData is read with keys 1 through Count inclusive, and each entry's table id becomes
		// one character item.
		for (int i = 1; i <= SingerObject<CombineThingDataManager>.inst.thingData.Count; i++)
			chValue.Add(SingerObject<CombineThingDataManager>.inst.thingData[i].tableData.id);
		CharacterView.SetData(chValue);

		levelValue = new List<int>();
		// Level items are plain indices 0 to Count-1 rather than level ids, so the display
		// callback can index lvls directly.
		for (int i = 0; i < SingerObject<BattleLvMgr>.inst.lvls.Count; i++)
			levelValue.Add(i);
		LevelView.SetData(levelValue);

		//重新刷新(否则在新大地图界面生成会出现刷新路径问题)
		CharacterView.gameObject.SetActive(false);
		CharacterView.gameObject.SetActive(true);
		// Leaves only the character tab visible, which matches the tab sprites and colours set
		// above.
		LevelView.gameObject.SetActive(false);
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
