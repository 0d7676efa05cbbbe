/*
 * Declares a serializable record of a previous index and a level, and the main game window's base
 * class. The base class holds references to every scene, buff, button, currency and effect object
 * on the screen. DoInit fills them all at once by looking each one up by its path under the
 * window's transform. The fields are public, so other code can use them without searching the
 * hierarchy again, but every path here must match the window's child names exactly.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Serializable so Unity can show and save it inside inspected objects. The constructor sets only
/// prevIndex and lv, so nextIndex starts at 0.
/// </summary>
[System.Serializable]
public class posItem
{
	public int prevIndex;
	public int nextIndex;
	public int lv;

	public posItem(int prevIndex, int lv){
		this.prevIndex = prevIndex;
		this.lv = lv;
	}
}

public class GameWindowBase : Window {

	/// <summary>
	/// Bound last in DoInit, from the right-hand group rather than from rightGrid like the other
	/// right-side buttons.
	/// </summary>
	public UISprite OneClickCombine;
	public SceneTypeComponent sceneType;
	public GameObject bg;
	public TriggerZone platformZone;
	public PosMgr platformPosManager;
	public ListView battleView;
	public MouseDragMgr enemyZone;
	public ThingAnimationComponent enemyAni;
	public CutDownBar bossCd;
	public UISlider bossHp;
	public UISlider bossHp2;
	public UISprite eff_xthy;
	public LvlComponent lvlCom;
	public GameObject eff_hechengtexiao_2;
	public ThingAnimationComponent btn_moneyAward;
	public PosMgr posManager;
	public ListView actorView;
	public UISprite btn_addGrid;
	public TweenInOutComponent sceneChangeEff;
	public GameObject maskGo;
	public Transform backHomePanel;
	public GameObject backHomeEff;
	public DragZone dragZone;
	public CombineComponent combineAni;
	public Transform moneyEffs;
	public GameObject moneyEff;
	public GameObject atkBuff;
	public UILabel lab_buffTime;
	public GameObject speedBuff;
	public UILabel lab_speedBuffTime;
	public GameObject defenseBuff;
	public UILabel lab_defenseBuffTime;
	public UIGrid rightGrid;
	public UISprite btn_rank;
	public UISprite btn_spin;
	public UISprite btn_vip;
	public UISprite btn_daily;
	public GameObject redPointDaily;
	public UIPanel btnsPanel;
	public UIButton btn_achievement;
	public GameObject redPointTask;
	public GameObject redPointPrince;
	public GameObject redPointSpin;
	public UISprite btn_buff;
	public UILabel txt_qBuy;
	public UISprite btn_qBuy;
	public UISprite btn_shop;
	public GameObject redPointShop;
	public UIButton btn_skill;
	public UIPanel topPanel;
	public UISprite btn_player;
	public UITexture btn_player2;
	public UISprite btn_handbook;
	public UISprite btn_time;
	public UILabel lab_money1;
	public TweenScale ts_money1;
	public TweenSLongNumber tsn_money1;
	public UISprite btn_money2;
	public UILabel lab_money2;
	public TweenScale ts_money2;
	public TweenSLongNumber tsn_money2;
	public TriggerZone trashCanZone;
	public TweenScale trashCanTw;
	public GameObject trashCanEff;
	public UILabel lab_moneyPerS;
	public GameObject idlePanel;
	public Transform sp_move;
	public TweenPosition tw_move;
	public IdelExcuteComponent idleCom;
	public GameObject unlockPanel;
	public TweenPosition temp_spin;
	public TweenPosition temp_rank;
	public Transform monsterMoneyEff;
	public TweenAlpha tw_bossEff;
	public EffectLife el_bossEff;
	public SkeletonAnimation princeSkeletonAnimation;
	public GameObject helps;
	public Transform battleGrid;

	/// <summary>
	/// Window init hook that binds every field. Each lookup calls Transform.Find with a
	/// slash-separated path relative to this window. If a child is missing, Find returns null and
	/// the GetComponent or gameObject access after it throws. Renaming or moving an object in the
	/// hierarchy therefore stops initialization at that line and leaves all later fields unset.
	/// </summary>
	protected override void DoInit()
	{
		sceneType = transform.Find ("scene").GetComponent<SceneTypeComponent>();
		bg = transform.Find("scene/bg").gameObject;
		// The scene/platform object supplies two fields: the trigger zone here and the position
		// manager on the next line.
		platformZone = transform.Find("scene/platform").GetComponent<TriggerZone>();
		platformPosManager = transform.Find ("scene/platform").GetComponent<PosMgr>();
		battleView = transform.Find ("scene/platform/battle").GetComponent<ListView>();
		enemyZone = transform.Find("scene/platform/enemyZone").GetComponent<MouseDragMgr>();
		enemyAni = transform.Find("scene/platform/enemyZone/enemy").GetComponent<ThingAnimationComponent>();
		bossCd = transform.Find("scene/platform/enemyZone/bossCd").GetComponent<CutDownBar>();
		bossHp = transform.Find ("scene/platform/enemyZone/bossHp").GetComponent<UISlider>();
		bossHp2 = transform.Find ("scene/platform/enemyZone/bossHp2").GetComponent<UISlider>();
		// This deep path runs through the boss health bar's effect child, so restructuring bossHp2
		// also breaks this binding.
		eff_xthy = transform.Find ("scene/platform/enemyZone/bossHp2/eff_xuetiao_1/eff_xthy").GetComponent<UISprite>();
		lvlCom = transform.Find("scene/platform/lvlCom").GetComponent<LvlComponent>();
		eff_hechengtexiao_2 = transform.Find("scene/platform/lvlCom/start/eff_hechengtexiao_2").gameObject;
		btn_moneyAward = transform.Find("scene/platform/btn_moneyAward").GetComponent<ThingAnimationComponent>();
		posManager = transform.Find ("scene/pos").GetComponent<PosMgr>();
		actorView = transform.Find ("scene/actor").GetComponent<ListView>();
		btn_addGrid = transform.Find ("scene/btn_addGrid").GetComponent<UISprite>();
		sceneChangeEff = transform.Find("sceneChangeEffPanel/sceneChangeEff").GetComponent<TweenInOutComponent>();
		maskGo = transform.Find("sceneChangeEffPanel/maskGo").gameObject;
		backHomePanel = transform.Find("backHomePanel").GetComponent<Transform>();
		backHomeEff = transform.Find("backHomePanel/backHomeEff").gameObject;
		dragZone = transform.Find("dragZone").GetComponent<DragZone>();
		combineAni = transform.Find("combineAni").GetComponent<CombineComponent>();
		moneyEffs = transform.Find("moneyEffs").GetComponent<Transform>();
		moneyEff = transform.Find("moneyEffs/moneyEff").gameObject;
		// The three buff slots are named atkBuff, atkBuff (1) and atkBuff (2) in the hierarchy.
		// The second slot is bound as the speed buff and the third as the defense buff.
		atkBuff = transform.Find("left/buffGrid/atkBuff").gameObject;
		lab_buffTime = transform.Find("left/buffGrid/atkBuff/lab_buffTime").GetComponent<UILabel>();
		speedBuff = transform.Find("left/buffGrid/atkBuff (1)").gameObject;
		lab_speedBuffTime = transform.Find("left/buffGrid/atkBuff (1)/lab_buffTime").GetComponent<UILabel>();
		defenseBuff = transform.Find("left/buffGrid/atkBuff (2)").gameObject;
		// The defense buff's timer label is the child named time, not lab_buffTime like the other
		// two slots.
		lab_defenseBuffTime = transform.Find("left/buffGrid/atkBuff (2)/time").GetComponent<UILabel>();
		rightGrid = transform.Find ("right/rightGrid").GetComponent<UIGrid>();
		btn_rank = transform.Find ("right/rightGrid/btn_rank").GetComponent<UISprite>();
		btn_spin = transform.Find ("right/rightGrid/btn_spin").GetComponent<UISprite>();
		btn_vip = transform.Find ("right/rightGrid/btn_vip").GetComponent<UISprite>();
		btn_daily = transform.Find ("right/rightGrid/btn_daily").GetComponent<UISprite>();
		redPointDaily = transform.Find("right/rightGrid/btn_daily/redPointDaily").gameObject;
		btnsPanel = transform.Find ("btns").GetComponent<UIPanel>();
		btn_achievement = transform.Find ("btns/Container/btn_achievement").GetComponent<UIButton>();
		redPointTask = transform.Find ("btns/Container/btn_achievement/redPointTask").gameObject;
		redPointPrince = transform.Find ("btns/Container/btn_skill/redPointPrince").gameObject;
		redPointSpin = transform.Find ("right/rightGrid/btn_spin/redPointSpin").gameObject;
		btn_buff = transform.Find ("btns/Container/btn_buff").GetComponent<UISprite>();
		txt_qBuy = transform.Find ("btns/Container/btn_qBuy/txt_qBuy").GetComponent<UILabel>();
		btn_qBuy = transform.Find ("btns/Container/btn_qBuy/btn_qBuy").GetComponent<UISprite>();
		btn_shop = transform.Find ("btns/Container/btn_shop").GetComponent<UISprite>();
		redPointShop = transform.Find ("btns/Container/btn_shop/redPointShop").gameObject;
		btn_skill = transform.Find ("btns/Container/btn_skill").GetComponent<UIButton>();
		topPanel = transform.Find("topPanel").GetComponent<UIPanel>();
		// From here the top-bar lookups start at topPanel's transform, so these paths are relative
		// to topPanel and not to the window root.
		btn_player = topPanel.transform.Find("top/btn_player").GetComponent<UISprite>();
		btn_player2 = topPanel.transform.Find("top/btn_player2").GetComponent<UITexture>();
		btn_handbook = topPanel.transform.Find("top/btn_handbook").GetComponent<UISprite>();
		// btn_time is bound to the money1 sprite; it does not have an object of its own.
		btn_time = topPanel.transform.Find("top/money1").GetComponent<UISprite>();
		
		// One object, lab_money1, carries three components: the label text, a scale tween and a
		// long-number tween. The money2 bindings below repeat the same layout.
		lab_money1 = topPanel.transform.Find("top/money1/lab_money1").GetComponent<UILabel>();
		ts_money1 = topPanel.transform.Find("top/money1/lab_money1").GetComponent<TweenScale>();
		tsn_money1 = topPanel.transform.Find("top/money1/lab_money1").GetComponent<TweenSLongNumber>();
		btn_money2 = topPanel.transform.Find("top/money2").GetComponent<UISprite>();
		lab_money2 = topPanel.transform.Find("top/money2/lab_money2").GetComponent<UILabel>();
		ts_money2 = topPanel.transform.Find("top/money2/lab_money2").GetComponent<TweenScale>();
		tsn_money2 = topPanel.transform.Find("top/money2/lab_money2").GetComponent<TweenSLongNumber>();
		// The trashCan object supplies both the drop trigger zone and the scale tween bound on the
		// next line.
		trashCanZone = transform.Find("trashCan").GetComponent<TriggerZone>();
		trashCanTw = transform.Find("trashCan").GetComponent<TweenScale>();
		trashCanEff = transform.Find("trashCan/trashCanEff").gameObject;
		lab_moneyPerS = transform.Find("moneyPerS/lab_moneyPerS").GetComponent<UILabel>();
		idlePanel = transform.Find("idlePanel").gameObject;
		// sp_move and tw_move refer to the same object, one as its Transform and one as its
		// position tween.
		sp_move = transform.Find("idlePanel/sp_move").GetComponent<Transform>();
		tw_move = transform.Find("idlePanel/sp_move").GetComponent<TweenPosition>();
		idleCom = transform.Find("idlePanel/idleCom").GetComponent<IdelExcuteComponent>();
		unlockPanel = transform.Find("unlockPanel").gameObject;
		temp_spin = transform.Find("unlockPanel/temp_spin").GetComponent<TweenPosition>();
		temp_rank = transform.Find("unlockPanel/temp_rank").GetComponent<TweenPosition>();
		monsterMoneyEff = transform.Find("monsterMoneyPanel/monsterMoneyEff").GetComponent<Transform>();
		tw_bossEff = transform.Find("bossEffPanel/bossEff").GetComponent<TweenAlpha>();
		// Taken from the same object as tw_bossEff, so it reuses that lookup instead of another
		// path and depends on the line above succeeding.
		el_bossEff = tw_bossEff.GetComponent<EffectLife>();
		princeSkeletonAnimation = transform.Find("scene/platform/prince_Pos/prince").GetComponent<SkeletonAnimation>();
		helps = transform.Find("scene/platform/prince_Pos/helps").gameObject;
		// Kept as a bare Transform with no GetComponent, so a missing child leaves this field null
		// instead of throwing.
		battleGrid = transform.Find ("scene/platform/battleGrid");

		OneClickCombine = transform.Find ("right/OneClickCombine").GetComponent<UISprite> ();
	}
}
