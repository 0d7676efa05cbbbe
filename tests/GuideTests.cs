using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/", Talk = "tap " + W + "TalkWindow(Clone)/bg";

	static GuideMgr Guide => SingerObject<GuideMgr>.inst;

	[Fact]
	public void FirstGuideRunsToItsEnd()
	{
		Launch();
		Assert.Contains(W + "TalkWindow(Clone)/bottom_left/tw_talkBg/content \"Welcome, commander! Monsters are coming. Let's build an army!\"", Run("show " + W + "TalkWindow(Clone)"));
		PassFirstGuide();
		Assert.False(Guide.IsGuiding);
		Assert.True(Guide.IsTrigged(1));
		Assert.True(SingerMonoObject<BattleMgr>.inst.IsInBattle(0, 1));
		Assert.Equal(2, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(1));
		Assert.Equal("GameWindow " + W + "GameWindow(Clone)", Run("windows").Trim());
	}

	[Fact]
	public void AClickStepLetsOnlyTheGuidedObjectThrough()
	{
		Launch();
		Run(Talk, "wait 1", Talk, "wait 1");
		Assert.Equal(G + "scene/actor/0", GameHost.PathOf(Guide.guildingGo.transform));
		Assert.Contains(W + "UI_Guide(Clone)/click [guide_finger]", Run("show " + W + "UI_Guide(Clone)"));
		Run("tap " + G + "scene/actor/1", "wait 1");
		Assert.Equal(4, Guide.curStep);
		Assert.True(SingerObject<GameSceneMgr>.inst.GetLvlByIndex(1) < 0);
		Run("tap " + G + "scene/actor/0", "wait 1");
		Assert.Equal(5, Guide.curStep);
		Assert.Equal(1, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(0));
	}

	[Fact]
	public void QuittingMidGuideResumesAtTheStepsBreakBack()
	{
		Launch();
		Run(Talk, "wait 1", "quit");
		Launch();
		Assert.Equal(1, Guide.curGuideId);
		Assert.Equal(7, Guide.curStep);
		Assert.Contains("\"Drag a unit onto another of the same level to merge them into a stronger one!\"", Run("show " + W + "TalkWindow(Clone)"));
	}

	[Fact]
	public void ANewLevelThreeStartsTheBuyGuideOnceWithItsTextStep()
	{
		Launch();
		PassFirstGuide();
		MergeNew(2);
		Assert.Equal(4, Guide.curGuideId);
		Assert.Contains(W + "UI_Guide(Clone)/guideTxt/txt \"Tap here to buy a new unit with coins.\"", Run("show " + W + "UI_Guide(Clone)"));
		Run("tap " + W + "UI_Guide(Clone)/guideTxt/token", "wait 1");
		Assert.Equal(G + "btns/Container/btn_qBuy/btn_qBuy", GameHost.PathOf(Guide.guildingGo.transform));
		Run("tap " + G + "btns/Container/btn_qBuy/btn_qBuy", "wait 1");
		Assert.False(Guide.IsGuiding);

		// A guide is triggered once.
		Guide.CheckTriggerGuide(GuideType.TriggerType.UpgradeLvl, "3");
		Assert.False(Guide.IsGuiding);

		// A text step naming a window that the guide does not know shows nothing.
		GuideExtendsWrap.Handle(GuideType.HandleType.GuideTxt, Guide, new TableGuide { handle_value1 = "Page_Rank|bg", handle_value2 = "0|0|x" });
		Assert.False(Active(W + "UI_Guide(Clone)/guideTxt"));
	}

	[Fact]
	public void TheBossGuidePausesTheBattleUntilTheEnemyIsTapped()
	{
		Launch();
		PassFirstGuide();
		for (int i = 0; i < 40 && !Guide.IsGuiding; i++) Run("wait 5");
		Assert.Equal(2, Guide.curGuideId);
		Assert.Equal(GameState.GameStatus.Stop, SceneProjectEntry.inst.game.status);
		Assert.Contains("\"A boss is here! Beat it before the timer runs out.\"", Run("show " + W + "TalkWindow(Clone)"));
		Run(Talk, "wait 1");
		Assert.Contains(W + "UI_Guide(Clone)/slide [guide_finger]", Run("show " + W + "UI_Guide(Clone)"));
		Run("tap " + G + "scene/platform/enemyZone/enemy", "wait 1");
		Assert.Equal(GameState.GameStatus.Gaming, SceneProjectEntry.inst.game.status);
		Assert.Contains("\"Great! Tap the enemy to deal extra damage and earn coins.\"", Run("show " + W + "TalkWindow(Clone)"));
		Run(Talk, "wait 1");
		Assert.False(Guide.IsGuiding);
	}

	/// <summary>Puts two units of a level on the board and merges them as a player drags; closes the new unit's page.</summary>
	void MergeNew(int lvl)
	{
		var a = SingerObject<GameSceneMgr>.inst.ProduceNewThing(lvl, false);
		var b = SingerObject<GameSceneMgr>.inst.ProduceNewThing(lvl, false);
		Run("wait 1", "drag " + G + "scene/actor/" + a.index + " " + G + "scene/actor/" + b.index, "wait 3",
			"tap " + W + "Page_NewRole(Clone)/GameObject/Close", "wait 1");
	}
}
