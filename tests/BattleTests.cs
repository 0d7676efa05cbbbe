// The battle on the main screen: sending units to fight, waves, taps, the boss, victory and defeat,
// the prince, skills, battle slots and what is saved of them.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/", Enemy = G + "scene/platform/enemyZone/enemy";
	static BattleMgr Battle => SingerMonoObject<BattleMgr>.inst;
	static BattleCtrl Fight => Battle.curBattle;
	static SLongMoneyMgr Money => SingerObject<SLongMoneyMgr>.inst;
	static decimal Num(string s) => decimal.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	static decimal Coins => Num(Money.GetMoney(SLongMoneyMgr.MoneyType.Money1));
	static new bool Active(string path) => GameHost.Find(path) != null && GameHost.Find(path).activeInHierarchy;
	static bool Showing<T>() where T : Window => SingerObject<WindowManager>.inst.IsWindowShowing<T>();
	static bool Shows(string text) => GameHost.Show().Any(l => l.Contains(text));

	/// <summary>Runs frames until the condition holds, at most the given seconds; tells whether it held.</summary>
	static bool RunUntil(System.Func<bool> done, float seconds)
	{
		for (float end = Time.time + seconds; !done() && Time.time < end;) Player.Frame();
		return done();
	}

	/// <summary>A new player after the first tutorial: one level-2 unit (board cell 1) fights the first enemy.</summary>
	void NewPlayer()
	{
		Launch();
		PassFirstGuide();
	}

	/// <summary>Buys two units with the quick-buy button and opens their boxes on cells 0 and 2.</summary>
	void BuyTwoUnits()
	{
		Run("tap " + G + "btns/Container/btn_qBuy/btn_qBuy", "tap " + G + "btns/Container/btn_qBuy/btn_qBuy", "wait 1",
			"tap " + G + "scene/actor/0", "tap " + G + "scene/actor/2", "wait 3");
	}

	/// <summary>Takes the battle to the boss of a level, as the level's last enemy gives way to it.</summary>
	static void StartBoss(int lvl)
	{
		Battle.EnterBattle(0, lvl);
		Battle.curTimes[0] = SingerObject<BattleWrap>.inst.GetEnemyCount(lvl) - 1;
		Fight.ClickAttack(Fight.enemy.Hp);
		Assert.True(Fight.isBossBattle);
	}

	/// <summary>Leaves the boss one hit from death and lets the fighters finish it.</summary>
	static void BeatBoss()
	{
		Fight.enemy.Hp = "1";
		Assert.True(RunUntil(() => Fight.IsEnd, 3));
	}

	[Fact]
	public void AUnitDraggedOntoThePlatformTakesTheFirstFreeSlotAndATapBringsItHome()
	{
		NewPlayer();
		BuyTwoUnits();
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform");
		Assert.Equal(1, Battle.GetBattleIndex(0, 0));
		Assert.Contains(G + "scene/actor/0/inBattle [role_1]", GameHost.Show());

		var home = GameHost.Find(G + "scene/actor/2").transform.position;
		Run("drag " + G + "scene/actor/2 " + G + "scene/platform");
		Assert.NotEqual(home, GameHost.Find(G + "scene/actor/2").transform.position);
		Assert.False(Battle.IsInBattle(0, 2));
		Assert.True(Shows("All battle slots are full!"));
		Player.Run(1);
		Assert.Equal(home, GameHost.Find(G + "scene/actor/2").transform.position);

		Run("tap " + G + "scene/actor/1", "wait 1");
		Assert.False(Battle.IsInBattle(0, 1));
		Assert.Null(Battle.curFigther[0]);
		Run("drag " + G + "scene/actor/2 " + G + "scene/platform");
		Assert.Equal(0, Battle.GetBattleIndex(0, 2));
	}

	/// <summary>Waits for the next hit of a fighter; gives the seconds it took.</summary>
	static float NextHit()
	{
		var (hp, enemies, t) = (Fight.enemy.Hp, Battle.curTimes[0], Time.time);
		Assert.True(RunUntil(() => Fight.enemy.Hp != hp || Battle.curTimes[0] != enemies, 3));
		return Time.time - t;
	}

	[Fact]
	public void FightersHitWhenTheirCooldownEndsAndEachHitPaysCoins()
	{
		NewPlayer();
		var fighter = Battle.curFigther[0];
		var hit = Num(fighter.Attack);
		NextHit();
		var (hp, coins, enemies) = (Num(Fight.enemy.Hp), Coins, Battle.curTimes[0]);
		// Cooldowns count down in batches of 0.1 s or more of fixed steps.
		Assert.InRange(NextHit(), fighter.AtkCd - 0.04f, fighter.AtkCd + 0.14f);
		Assert.Equal(coins + hit * (decimal)SingerObject<GameSceneMgr>.inst.GetMoneyRate(), Coins);
		if (Battle.curTimes[0] == enemies) Assert.Equal(hp - hit, Num(Fight.enemy.Hp));

		SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.AtkSpeed, 15);
		Assert.Equal(2f, SingerObject<AttackSpeedManager>.inst.curSpeed);
		NextHit();
		Assert.InRange(NextHit(), fighter.AtkCd / 2 - 0.04f, fighter.AtkCd / 2 + 0.14f);
		// A speed at which one fixed step counts more than the 0.1 s batch still hits.
		SingerObject<AttackSpeedManager>.inst.OnAtkSpeedChange(6);
		NextHit();
		NextHit();

		enemies = Battle.curTimes[0];
		Assert.True(RunUntil(() => Battle.curTimes[0] == enemies + 1, 30));
		Assert.Equal(Fight.enemy.MaxHp, Fight.enemy.Hp);
		Assert.Contains(Enemy + "/sp [monster_" + Fight.enemy.id + "]", GameHost.Show());
	}

	[Fact]
	public void TappingTheEnemyHitsItForTheIncomeTimesClickRatePaysCoinsAndSpeedsUpAttacks()
	{
		NewPlayer();
		var hp = Num(Fight.enemy.Hp);
		var coins = Coins;
		var hit = Num(SingerObject<BattleWrap>.inst.GetMoneyPerSecond(0, false)) * SceneProjectEntry.gameSetting.clickRate / 100;
		Run("tap " + Enemy);
		Assert.Equal(hp - hit, Num(Fight.enemy.Hp));
		Assert.Equal(coins + hit, Coins);
		Assert.Equal(1f, SingerObject<AttackSpeedManager>.inst.curSpeed);
		Run("wait 0.2", "tap " + Enemy);
		Assert.Equal(1.5f, SingerObject<AttackSpeedManager>.inst.curSpeed);
		Player.Run(1);
		Assert.Equal(1f, SingerObject<AttackSpeedManager>.inst.curSpeed);
	}

	[Fact]
	public void SwipingAcrossTheEnemyHitsItAsATapDoes()
	{
		NewPlayer();
		var hp = Num(Fight.enemy.Hp);
		var hit = Num(SingerObject<BattleWrap>.inst.GetMoneyPerSecond(0, false)) * SceneProjectEntry.gameSetting.clickRate / 100;
		Run("drag " + G + "scene/platform/enemyZone " + G + "scene/platform/battleGrid/pos1");
		Assert.Equal(hp - hit, Num(Fight.enemy.Hp));
	}

	[Fact]
	public void TheBossComesAfterTheLevelsEnemiesAndBeatingItInTimePaysAndShowsVictory()
	{
		NewPlayer();
		var enemies = SingerObject<BattleWrap>.inst.GetEnemyCount(1);
		Assert.True(RunUntil(() => Battle.curTimes[0] == enemies - 1, 60));
		Assert.False(Fight.isBossBattle);
		Assert.True(RunUntil(() => Fight.isBossBattle, 10));
		Assert.True(Showing<BossWarningDialog>());
		Assert.Contains(G + "scene/platform/enemyZone/enemy/sp [monster_101]", GameHost.Show());
		Assert.True(Active(G + "scene/platform/enemyZone/bossCd"));
		Assert.Equal("30", Label(G + "scene/platform/enemyZone/bossCd/txt"));

		// the boss tutorial: a talk, a tap on the boss, a talk
		Run("tap " + W + "TalkWindow(Clone)/bg", "wait 1", "tap " + Enemy, "wait 2", "tap " + W + "TalkWindow(Clone)/bg", "wait 1");
		Assert.False(SingerObject<GuideMgr>.inst.IsGuiding);
		Assert.True(RunUntil(() => Fight.IsEnd, 25));
		var (coins, sp) = (Coins, Num(Money.GetMoney(SLongMoneyMgr.MoneyType.Sp)));
		Player.Run(1.9f);
		Assert.False(Showing<Panel_Victory>());
		Player.Run(0.2f);
		Assert.True(Showing<Panel_Victory>());
		var won = Num(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond()) * SceneProjectEntry.gameSetting.victory_coins;
		Assert.Equal(sp + 1, Num(Money.GetMoney(SLongMoneyMgr.MoneyType.Sp)));
		Assert.InRange(Coins - coins - won, 0, 100);
		Assert.Equal(SingerObject<SLongUnitTransform>.inst.Transform(won.ToString()), Label(W + "Page_Victory(Clone)/GameObject/Money/Label"));
		Assert.Equal("Coins x3", Label(W + "Page_Victory(Clone)/GameObject/Ads/Label"));

		coins = Coins;
		Run("tap " + W + "Page_Victory(Clone)/GameObject/Ads", "wait 1");
		Assert.True(Showing<UI_GetMoney>());
		Assert.Equal(SingerObject<SLongUnitTransform>.inst.Transform((won * 3).ToString()), Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
		Assert.InRange(Coins - coins - won * 3, 0, 100);
		Assert.False(Showing<Panel_Victory>());
		Assert.Equal(2, Battle.GetCurLvl(0));
		Assert.False(Fight.isBossBattle);
		Assert.Equal("2", Label(G + "scene/platform/lvlCom/start/lab"));
	}

	[Fact]
	public void RunningOutOfTimeShowsDefeatWhoseVideoRetriesTheBossAndWhoseOtherButtonsGoBackToTheFirstEnemy()
	{
		NewPlayer();
		StartBoss(2);
		Assert.False(RunUntil(() => Showing<Panel_Defeat>(), 29.9f));
		Assert.True(RunUntil(() => Showing<Panel_Defeat>(), 0.2f));
		Assert.True(Fight.IsEnd);
		Run("wait 2");
		Assert.Equal("Defeated", Label(W + "Page_Defeat(Clone)/GameObject/BG/Title"));
		Assert.Equal("Sorry! The boss got away.", Label(W + "Page_Defeat(Clone)/GameObject/BG/Content/Content4"));

		Run("tap " + W + "Page_Defeat(Clone)/GameObject/Ads", "wait 1");
		Assert.False(Showing<Panel_Defeat>());
		Assert.True(Fight.isBossBattle && !Fight.IsEnd);
		Assert.Equal(2f, SingerObject<AttackSpeedManager>.inst.curSpeed);
		Assert.True(Shows("Attack speed up! Fight the boss again!"));

		Assert.True(RunUntil(() => Showing<Panel_Defeat>(), 30.1f));
		Run("wait 2");
		Assert.True(Active(W + "Page_Defeat(Clone)/GameObject/Back"));
		Assert.False(Active(W + "Page_Defeat(Clone)/GameObject/Ads"));
		Run("tap " + W + "Page_Defeat(Clone)/GameObject/Back", "wait 1.5");
		Assert.False(Showing<Panel_Defeat>());
		Assert.False(Fight.isBossBattle);
		Assert.Equal(0, Battle.curTimes[0]);
		Assert.Equal(2, Battle.GetCurLvl(0));
	}

	[Fact]
	public void BeatingTheLevel3BossUnlocksThePrinceThenShowsVictoryOnce()
	{
		NewPlayer();
		var log = new System.IO.StringWriter();
		StartBoss(3);
		Debug.output = log; // each showing of Victory asks for a native ad
		BeatBoss();
		Player.Run(2.1f);
		Assert.True(Showing<Panel_PrinceUnLockPanel>());
		Assert.False(Showing<Panel_Victory>());
		const string P = W + "Page_PrinceUnLockPanel(Clone)/BG/";
		Assert.False(Active(P + "skill1") || Active(P + "Close"));
		Assert.True(RunUntil(() => Active(P + "Close"), 5));
		Assert.True(Active(P + "skill1") && Active(P + "skill2") && Active(P + "skill3") && Active(P + "skill4"));

		Run("tap " + P + "Close", "wait 1");
		Assert.False(Showing<Panel_PrinceUnLockPanel>());
		Assert.True(Showing<Panel_Victory>());
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("showNativeAd(1)"));
		Assert.True(GameWindow.inst.btn_skill.isEnabled);
	}

	[Fact]
	public void BuyingASkillPaysItsCostOnceAndRaisesItsLevel()
	{
		NewPlayer();
		PlayerPrefs.SetString(Prince.IsUnLockPrince, "true");
		Money.AddMoney("10000", SLongMoneyMgr.MoneyType.Money1);
		Run("quit");
		Launch();
		Run("tap " + G + "btns/Container/btn_skill", "wait 1");
		Assert.True(Showing<Panel_Skill>());
		const string S = W + "Page_Skill(Clone)/GameObject/";
		Assert.Equal("Skills", Label(S + "BG/Sprite/Title"));
		Assert.Equal("Income Boost", Label(S + "SkillWindow/Skill1/name"));
		Assert.Equal("LV 1", Label(S + "SkillWindow/Skill1/Lv/label"));
		Assert.Equal("+0%", Label(S + "SkillWindow/Skill1/level/level"));
		Assert.Equal("10%", Label(S + "SkillWindow/Skill1/level/levelUp"));
		Assert.Equal("1,000", Label(S + "SkillWindow/Skill1/buy/money"));

		var coins = Coins;
		Run("tap " + S + "SkillWindow/Skill1/buy", "wait 1");
		Assert.Equal(coins - 1000, Coins);
		var skill = Prince.Instance._skillManager.GetSkill(SkillMgr.SkillType.EarningRate);
		Assert.Equal(1, skill.curLvl);
		Assert.Equal("LV 2", Label(S + "SkillWindow/Skill1/Lv/label"));
		Assert.Equal("+10%", Label(S + "SkillWindow/Skill1/level/level"));
		Assert.Equal("5,000", Label(S + "SkillWindow/Skill1/buy/money"));

		Run("tap " + S + "BG/Close", "wait 1");
		Assert.False(Active(G + "btns/Container/btn_skill/redPointPrince"));
		Run("wait 11");
		Assert.True(Active(G + "btns/Container/btn_skill/redPointPrince"));
	}

	[Fact]
	public void TappingTheLockedSlotOffersItAndPayingUnlocksIt()
	{
		NewPlayer();
		Run("tap " + G + "scene/platform/battleGrid/eff_jiesuo/eff_xz_1/Texture_1", "wait 1");
		Assert.True(Showing<Panel_BattleGridUnlockPanel>());
		Assert.Equal("2K", Label(W + "Page_BattleGridUnlockPanel(Clone)/GameObject/unlock/label"));
		Assert.Contains("not active", Run("tap " + W + "Page_BattleGridUnlockPanel(Clone)/GameObject/unlock"));
		Run("tap " + W + "Page_BattleGridUnlockPanel(Clone)/GameObject/close", "wait 1");

		Money.AddMoney("2000", SLongMoneyMgr.MoneyType.Money1);
		Run("tap " + G + "scene/platform/battleGrid/eff_jiesuo/eff_xz_1/Texture_1", "wait 1");
		var coins = Coins;
		Run("tap " + W + "Page_BattleGridUnlockPanel(Clone)/GameObject/unlock");
		Assert.Equal(coins - 2000, Coins);
		Run("wait 1");
		Assert.False(Showing<Panel_BattleGridUnlockPanel>());
		Assert.Equal(3, Battle.unlockBattleCtrl.GetLockCount());
		Assert.Equal(3, Battle.curFigther.Count);
		BuyTwoUnits();
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform", "drag " + G + "scene/actor/2 " + G + "scene/platform");
		Assert.Equal(2, Battle.GetBattleIndex(0, 2));
	}

	[Fact]
	public void TheBattleLevelFightersAndSlotsComeBackOnTheNextLaunch()
	{
		NewPlayer();
		StartBoss(2);
		BeatBoss();
		Money.AddMoney("2000", SLongMoneyMgr.MoneyType.Money1);
		Battle.unlockBattleCtrl.IsCanLock();
		Run("quit");

		Launch();
		Assert.Equal(3, Battle.GetCurLvl(0));
		Assert.Equal(0, Battle.GetBattleIndex(0, 1));
		Assert.Equal(3, Battle.unlockBattleCtrl.GetLockCount());
		Assert.True(SingerObject<BattleLvMgr>.inst.IsPassLvl(SingerObject<BattleLvMgr>.inst.lvls.First(l => l.lvl == 2), 0));
		Assert.Contains(G + "scene/platform/battle/slot(Clone)/sp [role_2]", GameHost.Show());
		Assert.Contains(G + "scene/actor/1/inBattle [role_2]", GameHost.Show());
	}

	[Fact]
	public void ClosingVictoryStartsTheNextLevelAndPastLevel3TheNewSceneBanner()
	{
		NewPlayer();
		StartBoss(2);
		BeatBoss();
		Run("wait 4.1", "tap " + W + "Page_Victory(Clone)/GameObject/Close", "wait 1");
		Assert.False(Showing<Panel_Victory>());
		Assert.False(Showing<BossWarningDialog>());
		Assert.Equal(3, Battle.GetCurLvl(0));
		Assert.False(Fight.isBossBattle);

		StartBoss(4);
		BeatBoss();
		Run("wait 2.1");
		var (coins, diamonds) = (Coins, Num(Money.GetMoney(SLongMoneyMgr.MoneyType.Diamond)));
		var won = Num(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond()) * SceneProjectEntry.gameSetting.victory_coins;
		Assert.Equal("Coins x5!", Label(W + "Page_Victory(Clone)/GameObject/Diamond/Label"));
		Run("tap " + W + "Page_Victory(Clone)/GameObject/Diamond", "wait 0.5");
		Assert.Equal(diamonds - 10, Num(Money.GetMoney(SLongMoneyMgr.MoneyType.Diamond)));
		Assert.True(Showing<UI_GetMoney>());
		Assert.InRange(Coins - coins - won * 5, 0, 100);
		Assert.True(Showing<BossWarningDialog>());
		Assert.True(Active(W + "BossWarningWindow(Clone)/new_scene"));
		Assert.True(Fight.IsEnd);
		Run("wait 2.5");
		Assert.False(Showing<BossWarningDialog>());
		Assert.Equal(5, Battle.GetCurLvl(0));
		Assert.False(Fight.IsEnd || Fight.isBossBattle);
	}

	[Fact]
	public void TwoFightersEndingTheirCooldownInOneTickKillTheBossOnce()
	{
		NewPlayer();
		BuyTwoUnits();
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform");
		StartBoss(2);
		Battle.curFigther[1].curAtkCd = Battle.curFigther[0].curAtkCd = 0.5f;
		Fight.enemy.Hp = "1";
		Player.Run(0.6f);
		Assert.True(Fight.IsEnd);
		Assert.Equal(3, Battle.GetCurLvl(0));
	}
}
