/*
 * Shows a skill upgrade window with four skill slots for the current map and lets the player buy
 * level-ups. Panel_SkillBase finds every child widget by its hierarchy path. Panel_Skill's DoInit
 * then wires the buttons and fills skillValue with the skill types that the current map's skill
 * manager holds. Init and InitSkill redraw each slot from that list, and every successful purchase
 * redraws all four so the button states follow the remaining money. An idle hook on GameWindow
 * reuses LevelUpPrinceEvent to signal when any shown skill can be upgraded, and the isClose flag
 * stops the back key from closing the window twice.
 */
using System.Collections.Generic;
using UnityEngine;
public class Panel_Skill : Panel_SkillBase
{
	/// <summary>
	/// Created lazily by inst and reused afterwards; a destroyed Unity component compares equal to
	/// null, so a destroyed panel is recreated on the next read.
	/// </summary>
	static Panel_Skill _inst;

	/// <summary>
	/// Skill type values, stored as ints, for the four slots; slot N reads index N-1, so the list
	/// needs at least four entries for Init and the buy handlers.
	/// </summary>
	List<int> skillValue;
	/// <summary>
	/// Set by every close path and cleared in DoShow; DoPauseKey checks it so a back press during
	/// or after closing does nothing.
	/// </summary>
	bool isClose = false;

	static string UIPath { get { return "Page_Skill"; } }
	public static Panel_Skill inst
	{
		get
		{
			if (_inst == null)
			{
				// Loads the page prefab by its resource path, then attaches the panel component to
				// the returned object.
				var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);

				_inst = obj.AddComponent<Panel_Skill>();
			}

			return _inst;
		}
	}

	protected override void DoInit()
	{
		base.DoInit();

		// The backdrop closes the window only when UIUtils.CanClose held when DoInit ran; the
		// Close button below is wired either way.
		if (UIUtils.CanClose)
		{
			Shadow.OnClick = (GameObject go) =>
			{
				isClose = true;
				UIUtils.CloseWindows(Tp, this, Shadow2, null);
			};
		}

		Close.OnClick = (GameObject go) =>
		{
			isClose = true;
			UIUtils.CloseWindows(Tp, this, Shadow2, null);
		};
		buy1.OnClick = (GameObject go) =>
		{
			// UpgradeLvl decides whether the purchase succeeds, and the animation, redraw, effect
			// and sound run only when it returns true. The skill manager is chosen by the current
			// map at click time.
			if (SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].UpgradeLvl((SkillMgr.SkillType)skillValue[0]))
			{

				UtilsNGUI.PlayTween(lv1.GetComponent<TweenScale>());
				// Redraws all four slots, since the money just spent can gray out the other buy
				// buttons.
				Init();
				// Restarts this slot's juqi effect; its OnEnd handler below chains into the shenji
				// effect.
				SetActive(juqi1.gameObject, true);
				juqi1.Reset();

				SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.SkillLevelUp);
			}
		};
		buy2.OnClick = (GameObject go) =>
		{
			if (SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].UpgradeLvl((SkillMgr.SkillType)skillValue[1]))
			{

				UtilsNGUI.PlayTween(lv2.GetComponent<TweenScale>());
				Init();
				SetActive(juqi2.gameObject, true);
				juqi2.Reset();

				SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.SkillLevelUp);
			}
		};
		buy3.OnClick = (GameObject go) =>
		{
			if (SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].UpgradeLvl((SkillMgr.SkillType)skillValue[2]))
			{

				UtilsNGUI.PlayTween(lv3.GetComponent<TweenScale>());
				Init();
				SetActive(juqi3.gameObject, true);
				juqi3.Reset();

				SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.SkillLevelUp);
			}
		};
		buy4.OnClick = (GameObject go) =>
		{
			if (SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].UpgradeLvl((SkillMgr.SkillType)skillValue[3]))
			{

				UtilsNGUI.PlayTween(lv4.GetComponent<TweenScale>());
				Init();
				SetActive(juqi4.gameObject, true);
				juqi4.Reset();

				SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.SkillLevelUp);
			}
		};

		// Filled after the handlers are set, before any click can run them. Enum.GetValues returns
		// values in ascending order. For example, if the enum has None plus five types and the map
		// lacks one of them, the other four fill slots 1 to 4 in value order.
		skillValue = new List<int>();

		foreach (var type in System.Enum.GetValues(typeof(SkillMgr.SkillType)))
		{
			var st = (SkillMgr.SkillType)type;
			if (st == SkillMgr.SkillType.None || SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].GetSkill(st) == null)
				continue;

			skillValue.Add((int)st);
		}

		// On each idle tick, checks slots 1 to 4 and dispatches LevelUpPrince at most once, for
		// the first upgradable skill found.
		GameWindow.inst.idleCom.ExcuteEvent += () =>
		{
			for (int i = 0; i < 4; i++)
			{
				if (LevelUpPrinceEvent(skillValue[i]))
				{
					SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.LevelUpPrince);
					break;
				}
			}
		};

		// When a slot's juqi effect ends, that slot's shenji effect is shown and restarted.
		juqi1.OnEnd = () =>
		{
			SetActive(shenji1.gameObject, true);
			shenji1.Reset();
		};
		juqi2.OnEnd = () =>
		{
			SetActive(shenji2.gameObject, true);
			shenji2.Reset();
		};
		juqi3.OnEnd = () =>
		{
			SetActive(shenji3.gameObject, true);
			shenji3.Reset();
		};
		juqi4.OnEnd = () =>
		{
			SetActive(shenji4.gameObject, true);
			shenji4.Reset();
		};
	}

	protected override void DoShow()
	{
		// Shows the banner when the window opens; DoHide hides it again.
		AdsManager.Instance.onShowBanner();

		// Redraws the slots before the open animation, so levels and prices are current when the
		// window appears.
		Init();
		isClose = false;
		UIUtils.OpenWindows(Tp, this, Shadow2, null, true);

		SetText(Title.gameObject.GetComponent<UILabel>(), (SingerObject<LanguageManager>.inst.GetTxt(Title.key)));

		// Hides all eight effects so they appear only after an upgrade made while the window is
		// open.
		SetActive(juqi1.gameObject, false);
		SetActive(juqi2.gameObject, false);
		SetActive(juqi3.gameObject, false);
		SetActive(juqi4.gameObject, false);

		SetActive(shenji1.gameObject, false);
		SetActive(shenji2.gameObject, false);
		SetActive(shenji3.gameObject, false);
		SetActive(shenji4.gameObject, false);
	}

	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
	}

	void Init()
	{
		InitSkill(Skill1, skillValue[0]);
		InitSkill(Skill2, skillValue[1]);
		InitSkill(Skill3, skillValue[2]);
		InitSkill(Skill4, skillValue[3]);
	}

	void InitSkill(Transform it, int id)
	{
		// Looks the skill up in the current map's manager; the type must exist there, which DoInit
		// checked when it built skillValue.
		var skill = SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].GetSkill((SkillMgr.SkillType)id);

		// curLvl starts at zero: a skill at curLvl 0 shows "LV 1".
		SetText(it.Find("Lv/label").GetComponent<UILabel>(), "LV " + (skill.curLvl + 1));

		SetText(it.Find("name").GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(skill.name));

		SetText(it.Find("desc").GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(skill.desc));

		string str = string.Empty;
		// Discount values read as reductions: a current value of 10 shows "-10%", while any other
		// type shows "+10%".
		if (id == (int)SkillMgr.SkillType.Discount)
			str = "-";
		else
			str = "+";

		SetText(it.Find("level/level").GetComponent<UILabel>(), str + skill.GetCurAddValue() + "%");

		SetText(it.Find("buy/money").GetComponent<UILabel>(), SingerObject<SLongUnitTransform>.inst.Transform(skill.GetUpLvlMoneyValue()));

		// At max level the next-level value and the buy button are hidden; the cost label set
		// above stays invisible inside the hidden button.
		if (skill.IsMax())
		{
			it.Find("level/levelUp").gameObject.SetActive(false);
			it.Find("buy").gameObject.SetActive(false);
		}
		else
		{
			it.Find("buy").gameObject.SetActive(true);
			it.Find("level/levelUp").gameObject.SetActive(true);
			// The next-level value has no sign: a next value of 12 shows "12%".
			SetText(it.Find("level/levelUp").GetComponent<UILabel>(), skill.GetNextAddValue() + "%");
		}

		// Test builds treat every upgrade as affordable. The sprite, the label outline color and
		// the collider change together, so a gray button also stops taking clicks.
		if (SceneProjectEntry.inst.IsTest || SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(skill.GetUpLvlMoneyValue(), SLongMoneyMgr.MoneyType.Money1))
		{
			SetSprite(it.Find("buy").GetComponent<UISprite>(), "ui_common_button_green");

			it.Find("buy/money").GetComponent<UILabel>().effectColor = UIUtils.HexToColor("237A5EFF");

			it.Find("buy").GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			SetSprite(it.Find("buy").GetComponent<UISprite>(), "ui_common_button_gray");

			it.Find("buy/money").GetComponent<UILabel>().effectColor = UIUtils.HexToColor("42404EFF");

			it.Find("buy").GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// True only when the skill is affordable in Money1 and below max level; unlike InitSkill, it
	/// does not consider test mode.
	/// </summary>
	public bool LevelUpPrinceEvent(int index)
	{
		var skill = SingerObject<SceneThingManager>.inst.skillManagers[(int)SingerObject<GameSceneMgr>.inst.curMap].GetSkill((SkillMgr.SkillType)index);
		return SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(skill.GetUpLvlMoneyValue(), SLongMoneyMgr.MoneyType.Money1) && !skill.IsMax();
	}

	/// <summary>
	/// 后退键关闭
	/// </summary>
	public override void DoPauseKey()
	{
		// While guiding is active, the back key does nothing.
		if (SceneProjectEntry.inst.IsGuiding)
			return;

		if(!isClose)
		{
			isClose = true;
			UIUtils.CloseWindows(Tp, this, Shadow2, null);
		}
	}

	protected override void DoHide()
	{
		base.DoHide();

		// Hides the banner that DoShow requested, after the base hide has run.
		SDKManager.Instance.Banner(false);
	}
}

/// <summary>
/// Caches widget references found by fixed hierarchy paths. If a child is renamed or moved in the
/// page prefab, its Find returns null and the GetComponent call on it throws.
/// </summary>
public class Panel_SkillBase : Window
{
	public ButtonState Shadow;
	public GameObject Shadow2;
	public TweenPosition Tp;
	public LanguageComponent Title;
	public ButtonState Close;
	public Transform Skill1;
	public UILabel name1;
	public UILabel desc1;
	public UILabel level1;
	public UILabel levelUp1;
	public ButtonState buy1;
	public UILabel money1;
	public Transform Skill2;
	public UILabel name2;
	public UILabel desc2;
	public UILabel level2;
	public UILabel levelUp2;
	public ButtonState buy2;
	public UILabel money2;
	public Transform Skill3;
	public UILabel name3;
	public UILabel desc3;
	public UILabel level3;
	public UILabel levelUp3;
	public ButtonState buy3;
	public UILabel money3;
	public Transform Skill4;
	public UILabel name4;
	public UILabel desc4;
	public UILabel level4;
	public UILabel levelUp4;
	public ButtonState buy4;
	public UILabel money4;
	public UILabel lv1;
	public UILabel lv2;
	public UILabel lv3;
	public UILabel lv4;
	public TweenScale t1;
	public TweenScale t2;
	public TweenScale t3;
	public TweenScale t4;
	public EffectLife juqi1;
	public EffectLife juqi2;
	public EffectLife juqi3;
	public EffectLife juqi4;
	public EffectLife shenji1;
	public EffectLife shenji2;
	public EffectLife shenji3;
	public EffectLife shenji4;

	protected override void DoInit()
	{
		Shadow = transform.Find("Shadow").GetComponent<ButtonState>();
		Shadow2 = transform.Find("Shadow2").gameObject;
		Tp = transform.Find("GameObject").GetComponent<TweenPosition>();
		Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
		Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
		Skill1 = transform.Find("GameObject/SkillWindow/Skill1").GetComponent<Transform>();
		name1 = transform.Find("GameObject/SkillWindow/Skill1/name").GetComponent<UILabel>();
		desc1 = transform.Find("GameObject/SkillWindow/Skill1/desc").GetComponent<UILabel>();
		level1 = transform.Find("GameObject/SkillWindow/Skill1/level/level").GetComponent<UILabel>();
		levelUp1 = transform.Find("GameObject/SkillWindow/Skill1/level/levelUp").GetComponent<UILabel>();
		buy1 = transform.Find("GameObject/SkillWindow/Skill1/buy").GetComponent<ButtonState>();
		money1 = transform.Find("GameObject/SkillWindow/Skill1/buy/money").GetComponent<UILabel>();
		Skill2 = transform.Find("GameObject/SkillWindow/Skill2").GetComponent<Transform>();
		name2 = transform.Find("GameObject/SkillWindow/Skill2/name").GetComponent<UILabel>();
		desc2 = transform.Find("GameObject/SkillWindow/Skill2/desc").GetComponent<UILabel>();
		level2 = transform.Find("GameObject/SkillWindow/Skill2/level/level").GetComponent<UILabel>();
		levelUp2 = transform.Find("GameObject/SkillWindow/Skill2/level/levelUp").GetComponent<UILabel>();
		buy2 = transform.Find("GameObject/SkillWindow/Skill2/buy").GetComponent<ButtonState>();
		money2 = transform.Find("GameObject/SkillWindow/Skill2/buy/money").GetComponent<UILabel>();
		Skill3 = transform.Find("GameObject/SkillWindow/Skill3").GetComponent<Transform>();
		name3 = transform.Find("GameObject/SkillWindow/Skill3/name").GetComponent<UILabel>();
		desc3 = transform.Find("GameObject/SkillWindow/Skill3/desc").GetComponent<UILabel>();
		level3 = transform.Find("GameObject/SkillWindow/Skill3/level/level").GetComponent<UILabel>();
		levelUp3 = transform.Find("GameObject/SkillWindow/Skill3/level/levelUp").GetComponent<UILabel>();
		buy3 = transform.Find("GameObject/SkillWindow/Skill3/buy").GetComponent<ButtonState>();
		money3 = transform.Find("GameObject/SkillWindow/Skill3/buy/money").GetComponent<UILabel>();
		Skill4 = transform.Find("GameObject/SkillWindow/Skill4").GetComponent<Transform>();
		name4 = transform.Find("GameObject/SkillWindow/Skill4/name").GetComponent<UILabel>();
		desc4 = transform.Find("GameObject/SkillWindow/Skill4/desc").GetComponent<UILabel>();
		level4 = transform.Find("GameObject/SkillWindow/Skill4/level/level").GetComponent<UILabel>();
		levelUp4 = transform.Find("GameObject/SkillWindow/Skill4/level/levelUp").GetComponent<UILabel>();
		buy4 = transform.Find("GameObject/SkillWindow/Skill4/buy").GetComponent<ButtonState>();
		money4 = transform.Find("GameObject/SkillWindow/Skill4/buy/money").GetComponent<UILabel>();
		lv1 = transform.Find("GameObject/SkillWindow/Skill1/Lv/label").GetComponent<UILabel>();
		lv2 = transform.Find("GameObject/SkillWindow/Skill2/Lv/label").GetComponent<UILabel>();
		lv3 = transform.Find("GameObject/SkillWindow/Skill3/Lv/label").GetComponent<UILabel>();
		lv4 = transform.Find("GameObject/SkillWindow/Skill4/Lv/label").GetComponent<UILabel>();
		// Each slot has two effects under its skill node: Panel_Skill plays juqi on a successful
		// upgrade and shenji after juqi ends.
		juqi1 = transform.Find("GameObject/SkillWindow/Skill1/skill/eff_wangzishengji_juqi").GetComponent<EffectLife>();
		juqi2 = transform.Find("GameObject/SkillWindow/Skill2/skill/eff_wangzishengji_juqi").GetComponent<EffectLife>();
		juqi3 = transform.Find("GameObject/SkillWindow/Skill3/skill/eff_wangzishengji_juqi").GetComponent<EffectLife>();
		juqi4 = transform.Find("GameObject/SkillWindow/Skill4/skill/eff_wangzishengji_juqi").GetComponent<EffectLife>();

		shenji1 = transform.Find("GameObject/SkillWindow/Skill1/skill/eff_wangzishengji_shenji").GetComponent<EffectLife>();
		shenji2 = transform.Find("GameObject/SkillWindow/Skill2/skill/eff_wangzishengji_shenji").GetComponent<EffectLife>();
		shenji3 = transform.Find("GameObject/SkillWindow/Skill3/skill/eff_wangzishengji_shenji").GetComponent<EffectLife>();
		shenji4 = transform.Find("GameObject/SkillWindow/Skill4/skill/eff_wangzishengji_shenji").GetComponent<EffectLife>();
	}

}
