using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The unit board of the main screen: free units, eggs, merging, selling, buying, rare eggs, the idle hint.</summary>
public class BoardTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/", Cell = G + "scene/actor/";
	const string QuickBuy = G + "btns/Container/btn_qBuy/btn_qBuy";
	const SceneThingManager.BigMapType Earth = SceneThingManager.BigMapType.Earth;
	const SceneThingManager.SmallSceneType One = SceneThingManager.SmallSceneType.One;

	static SceneThingManager Things => SingerObject<SceneThingManager>.inst;
	static List<int> Cells => SingerObject<GameSceneMgr>.inst.GetThingsByType();
	static string Coins => SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Money1);
	static string Diamonds => SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond);
	string Windows => Run("windows");

	// Free units drop at random times: a fixed seed makes them drop at the same times each run.
	public BoardTests() { Random.InitState(1); }

	/// <summary>Past the tutorial, with the level-2 unit called home from the platform (cell 1), so no coins come in.</summary>
	void StartOnBoard()
	{
		Launch();
		PassFirstGuide();
		Run("tap " + Cell + "1", "wait 2");
	}

	/// <summary>Two quick-bought eggs opened: level-1 units in cells 0 and 2.</summary>
	void TwoLevelOneUnits()
	{
		Run("tap " + QuickBuy, "tap " + QuickBuy, "tap " + Cell + "0", "tap " + Cell + "2", "wait 1");
		Assert.Equal(new[] { 1, 2, 1 }, Cells.GetRange(0, 3));
	}

	[Fact]
	public void FreeUnitDropsAnEggOfTheProduceLevel()
	{
		Launch();
		PassFirstGuide();
		Assert.Equal(0, Cells[0]);
		Run("wait " + SceneProjectEntry.gameSetting.FreeRoleTime2);
		// the produce level, sometimes one above
		Assert.InRange(-Cells[0], Things.GetProduceLvl(Earth), Things.GetProduceLvl(Earth) + 1);
		Assert.Contains(Cell + "0/sp [role_-1]", Run("show " + Cell + "0"));
	}

	[Fact]
	public void TapOpensAnEggIntoItsUnit()
	{
		StartOnBoard();
		Run("tap " + QuickBuy, "wait 0.5");
		Assert.Equal(-1001, Cells[0]);
		Assert.False(Active(Cell + "0/unDrag/lvl"));
		Run("tap " + Cell + "0", "wait 2");
		Assert.Equal(1, Cells[0]);
		Assert.Equal("1", Label(Cell + "0/unDrag/lvl/labLvl"));
		Assert.Contains(Cell + "0/sp [role_1]", Run("show " + Cell + "0"));
	}

	[Fact]
	public void TapOnAnEggMayOfferTheAdUpgrade()
	{
		StartOnBoard();
		// from the highest level 5 on, a tap offers it with the chance P_adsUpgrade
		Things.maxThingLvls[0] = 5;
		for (int k = 0; k < 30 && !Windows.Contains("Panel_LevelUp"); k++)
		{
			Cells[0] = -1;
			Run("tap " + Cell + "0", "wait 0.5");
		}
		Assert.Contains("Panel_LevelUp", Windows);
		Assert.Equal("2", Label(W + "Page_LevelUp(Clone)/GameObject/roleUp/Sprite/roleUpLevel"));
		// From the shop the offer's close gives the bought unit, once however often it is tapped.
		const string Close = W + "Page_LevelUp(Clone)/GameObject/BG/Close";
		Run("tap " + Close, "wait 1");
		SceneProjectEntry.gameSetting.P_adsUpgrade = 1;
		Run("tap " + QuickBuy, "wait 0.5");
		Assert.Contains("Panel_LevelUp", Windows);
		int bought = Cells.FindAll(c => c < -1000).Count;
		Run("tap " + Close, "tap " + Close, "wait 0.5");
		Assert.Equal(bought + 1, Cells.FindAll(c => c < -1000).Count);
	}

	[Fact]
	public void EggLeftAloneOpensByItself()
	{
		StartOnBoard();
		Run("wait " + SceneProjectEntry.gameSetting.FreeRoleTime2);
		Assert.Equal(-1, Cells[0]);
		Run("wait " + (SceneProjectEntry.gameSetting.autoOpenCD + 2));
		Assert.Equal(1, Cells[0]);
		Assert.Contains(Cell + "0/sp [role_1]", Run("show " + Cell + "0"));
	}

	[Fact]
	public void DragMergesEqualUnitsAndANewHighestLevelOpensNewRole()
	{
		StartOnBoard();
		TwoLevelOneUnits();
		Run("drag " + Cell + "0 " + Cell + "2");
		Assert.Equal(new[] { 0, 2, 2 }, Cells.GetRange(0, 3));
		Assert.Contains(G + "combineAni(Clone)/left/sp [role_1]", Run("show " + G + "combineAni(Clone)"));
		Assert.DoesNotContain("Panel_NewRole", Windows);
		Run("wait 2", "drag " + Cell + "1 " + Cell + "2", "wait 2");
		Assert.Equal(new[] { 0, 3 }, Cells.GetRange(1, 2));
		Assert.Equal("3", Label(Cell + "2/unDrag/lvl/labLvl"));
		Assert.Equal(3, Things.GetBigMapMaxLvl(Earth));
		Assert.Contains("Panel_NewRole", Windows);
	}

	[Fact]
	public void DragOntoAnotherLevelSwapsAndOntoALockedCellSlidesBack()
	{
		StartOnBoard();
		TwoLevelOneUnits();
		Run("drag " + Cell + "0 " + Cell + "1", "wait 1");
		Assert.Equal(new[] { 2, 1, 1 }, Cells.GetRange(0, 3));
		Assert.Equal("2", Label(Cell + "0/unDrag/lvl/labLvl"));
		var home = GameHost.Find(Cell + "0").transform.position;
		Assert.False(SingerObject<GameSceneMgr>.inst.IsUnlockGrid(7));
		Run("drag " + Cell + "0 " + G + "scene/pos/7", "wait 1");
		Assert.Equal(2, Cells[0]);
		Assert.Equal(0, Cells[7]);
		Assert.Equal(home, GameHost.Find(Cell + "0").transform.position);
		// Past the highest threshold its count still bounds the open cells.
		Things.maxThingLvls[0] = 20;
		Assert.True(SingerObject<GameSceneMgr>.inst.IsUnlockGrid(11));
		Assert.False(SingerObject<GameSceneMgr>.inst.IsUnlockGrid(12));
	}

	[Fact]
	public void SellOnTheTrashCanPaysPartOfTheBuyPrice()
	{
		StartOnBoard();
		var before = Coins;
		Run("drag " + Cell + "1 " + G + "trashCan", "wait 1");
		Assert.Equal(0, Cells[1]);
		// pro_salePrice 50% of the level-2 buy price 500
		Assert.Equal(long.Parse(before) + 250, long.Parse(Coins));
	}

	[Fact]
	public void QuickBuyPlacesTheAffordableUnitAsAnEggOrShowsTheTip()
	{
		StartOnBoard();
		Assert.Contains(QuickBuy + " [role_1]", Run("show " + QuickBuy));
		Assert.Equal("100", Label(G + "btns/Container/btn_qBuy/txt_qBuy"));
		var before = Coins;
		Run("tap " + QuickBuy, "wait 0.5");
		Assert.Equal(-1001, Cells[0]);
		Assert.Equal(long.Parse(before) - 100, long.Parse(Coins));
		Assert.Equal("107", Label(G + "btns/Container/btn_qBuy/txt_qBuy"));
		for (int i = 2; i < 6; i++) Cells[i] = 1;
		Run("tap " + QuickBuy, "wait 0.2");
		Assert.Equal(0, Cells[6]);
		Assert.Contains("\"No free cell on the board!\"", Run("show"));
		Cells[5] = 0;
		SingerObject<SLongMoneyMgr>.inst.UseMoney(Coins, SLongMoneyMgr.MoneyType.Money1);
		Run("tap " + QuickBuy, "wait 0.2");
		Assert.Equal(0, Cells[5]);
		Assert.Contains("\"Not enough coins!\"", Run("show"));
	}

	[Fact]
	public void QuickBuyPastLevelFourChargesTheCoinsItShows()
	{
		LaunchReturning(7, "7|6", ",\"Game_Moneys\":\"0,100000|1,30|\"");
		Assert.Contains(QuickBuy + " [role_3]", Run("show " + QuickBuy));
		Assert.Equal("1,250", Label(G + "btns/Container/btn_qBuy/txt_qBuy"));
		Run("tap " + QuickBuy, "wait 0.5");
		Assert.Equal("98750", Coins);
		Assert.Equal("30", Diamonds);
	}

	[Fact]
	public void OneTapMergeMergesEveryPairAfterTheVideo()
	{
		StartOnBoard();
		TwoLevelOneUnits();
		Run("tap " + QuickBuy, "tap " + QuickBuy, "tap " + Cell + "3", "tap " + Cell + "4", "wait 2");
		Assert.Equal(new[] { 1, 2, 1, 1, 1 }, Cells.GetRange(0, 5));
		Run("tap " + G + "right/OneClickCombine", "wait 1");
		Assert.Equal(new[] { 0, 0, 3, 0, 2 }, Cells.GetRange(0, 5));
	}

	[Fact]
	public void RareEggOpensTheRareBoxWhereDiamondsBuyTheUnitAndClosingDeletesIt()
	{
		StartOnBoard();
		// the free units' drop of a rare egg (from level 9 on, by chance)
		Things.ProduceNewThing(Earth, SceneThingManager.rareIdOffset, false, false, false);
		Things.ProduceNewThing(Earth, SceneThingManager.rareIdOffset, false, false, false);
		Assert.Contains(Cell + "0/sp [role_-3]", Run("show " + Cell + "0"));
		Run("tap " + Cell + "0", "wait 1");
		Assert.Contains("Panel_RareBox", Windows);
		const string Box = W + "Page_RareBox(Clone)/GameObject/";
		Assert.Equal("3", Label(Box + "Award/Data/Level/Label"));
		Assert.Equal("10", Label(Box + "Diamond/diamond"));
		Assert.Equal(0.075f, GameHost.Find(Box + "Award/Data/Atk/Sprite").GetComponent<UISprite>().fillAmount, 3);
		Assert.Equal(0.43f, GameHost.Find(Box + "Award/Data/Speed/Sprite").GetComponent<UISprite>().fillAmount, 3);
		Run("tap " + Box + "Diamond", "wait 1");
		Assert.Equal(3, Cells[0]);
		Assert.Equal("20", Diamonds);
		Assert.DoesNotContain("Panel_RareBox", Windows);
		Run("tap " + Cell + "2", "wait 1", "tap " + Box + "BG/Close", "wait 1");
		Assert.Equal(0, Cells[2]);
		Assert.DoesNotContain("Panel_RareBox", Windows);
		Things.ProduceNewThing(Earth, SceneThingManager.rareIdOffset, false, false, false);
		Run("tap " + Cell + "2", "wait 1", "tap " + Box + "Ads", "wait 1");
		Assert.Equal(3, Cells[2]);
		Assert.DoesNotContain("Panel_RareBox", Windows);
	}

	[Fact]
	public void IdleHintMovesTheHandBetweenTwoEqualUnits()
	{
		StartOnBoard();
		TwoLevelOneUnits();
		const string Hand = G + "idlePanel/sp_move";
		Assert.False(Active(Hand));
		Run("wait 11");
		Assert.True(Active(Hand));
		var tw = GameHost.Find(Hand).GetComponent<TweenPosition>();
		var cell0 = GameHost.Find(G + "scene/pos/0").transform.position;
		var cell2 = GameHost.Find(G + "scene/pos/2").transform.position;
		Assert.Equal(cell2.x - cell0.x, tw.to.x - tw.from.x, 2);
		Assert.True(tw.enabled);
		Run("tap " + QuickBuy);
		Assert.False(Active(Hand));
	}

	[Fact]
	public void CombineThingRefusesKeepsTheTopLevelOrFindsTheNextSceneFull()
	{
		Launch();
		var c = Cells;
		c[1] = 5; c[2] = 4; c[3] = -1;
		Assert.Equal(SceneThingManager.CombineType.None, Things.CombineThing(Earth, One, 1, 2, false));
		Assert.Equal(SceneThingManager.CombineType.None, Things.CombineThing(Earth, One, 1, 3));
		Assert.Equal(SceneThingManager.CombineType.None, Things.CombineThing(Earth, One, 3, 1));
		Assert.Equal(SceneThingManager.CombineType.None, Things.CombineThing(Earth, One, 1, 1));
		c[4] = c[5] = Things.MaxLvl;
		Assert.Equal(SceneThingManager.CombineType.Swap, Things.CombineThing(Earth, One, 4, 5));
		Assert.Equal(Things.MaxLvl, c[5]);
		// A level past the scene's last goes to the next scene, which has no free cell.
		Things.SmallSceneLvlCount = 5;
		c[6] = c[7] = 5;
		var next = new List<int> { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		Things.things[Earth][(SceneThingManager.SmallSceneType)1] = next;
		Assert.Equal(SceneThingManager.CombineType.Full, Things.CombineThing(Earth, One, 6, 7));
		Assert.Equal(new[] { 5, 5 }, c.GetRange(6, 2));
		next[0] = 0;
		Assert.Equal(SceneThingManager.CombineType.CombineToNextScene, Things.CombineThing(Earth, One, 6, 7));
		Assert.Equal(new[] { 0, 0 }, c.GetRange(6, 2));
		Assert.Equal(6, next[0]);
	}

	[Fact]
	public void BuyPriceDependsOnTheHighestLevelAndTheBuysSoFar()
	{
		Launch();
		var buy = SingerObject<SceneBuyManager>.inst;
		Money Price(int lvl) => buy.GetBuyMoney(Earth, lvl);
		Things.maxThingLvls[0] = 8;
		Assert.Equal((int)SLongMoneyMgr.MoneyType.Money1, Price(1).moneyType);
		Assert.Equal("100", Price(1).moneyValue);
		Assert.Equal("500", Price(2).moneyValue);
		Assert.Equal("1250", Price(3).moneyValue);
		Assert.Equal((int)SLongMoneyMgr.MoneyType.Money1, Price(4).moneyType);
		// within four levels of the highest: diamonds; within two: not yet; above it: none
		Assert.Equal((int)SLongMoneyMgr.MoneyType.Diamond, Price(5).moneyType);
		Assert.Equal("30", Price(5).moneyValue);
		Assert.Equal((int)Money.SpMoneyType.Null, Price(7).moneyType);
		Assert.Equal((int)Money.SpMoneyType.Max, Price(9).moneyType);
		Things.maxThingLvls[0] = 6;
		Assert.Equal((int)SLongMoneyMgr.MoneyType.Diamond, Price(3).moneyType);
		// each coin buy raises the next price of that level
		buy.Buy(1, Price(1));
		Assert.Equal("107", Price(1).moneyValue);
	}

	[Fact]
	public void ProduceLevelFollowsTheHighestLevelAndVip()
	{
		Launch();
		Assert.Equal(1, Things.GetProduceLvl(Earth));
		Things.maxThingLvls[0] = 9;
		Assert.Equal(4, Things.GetProduceLvl(Earth));
		Things.maxThingLvls[0] = 0;
		Assert.Equal(1, Things.GetProduceLvl(Earth));
		Things.maxThingLvls[0] = 9;
		SingerObject<PlayerInfo>.inst.OnBeComeVip(true);
		Assert.Equal(4 + Things.vipAddPLvl, Things.GetProduceLvl(Earth));
	}

	[Fact]
	public void OneTapMergeLeavesTwoUnitsOfTheHighestLevel()
	{
		StartOnBoard();
		var c = Cells;
		c[0] = c[2] = Things.MaxLvl;
		c[3] = c[4] = 1;
		Run("tap " + G + "right/OneClickCombine", "wait 1");
		Assert.Equal(new[] { Things.MaxLvl, 0, Things.MaxLvl, 0, 3 }, c.GetRange(0, 5));
	}
}
