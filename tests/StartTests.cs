using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	const string Windows = "UIEngine(Clone)/windows/";
	const string Main = Windows + "GameWindow(Clone)/";

	[Fact]
	public void FirstLaunchLoadsToTheMainScreen()
	{
		GameHost.Start(data);
		var progress = new List<string>();
		while (!SingerObject<WindowManager>.inst.IsWindowShowing<GameWindow>() && Time.time < 10)
		{
			Player.Frame();
			var lab = GameHost.Find(Windows + "UI_LoadingWindow(Clone)/progress/lab_progress");
			if (lab != null && lab.activeInHierarchy && (progress.Count == 0 || progress[progress.Count - 1] != lab.GetComponent<UILabel>().text))
				progress.Add(lab.GetComponent<UILabel>().text);
		}
		Player.Run(1);
		Assert.Equal(new[] { "10%", "35%", "55%", "80%", "90%", "100%" }, progress);
		Assert.False(SingerObject<WindowManager>.inst.IsWindowShowing<UI_LoadingWindow>());

		var setting = SceneProjectEntry.gameSetting;
		Assert.Equal(setting.startCoins, SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Money1));
		Assert.Equal(setting.startDiamonds, SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond));
		Assert.Equal(SingerObject<SLongUnitTransform>.inst.Transform(setting.startCoins), Label(Main + "topPanel/top/money1/lab_money1"));
		Assert.Equal(setting.startDiamonds, Label(Main + "topPanel/top/money2/lab_money2"));
		Assert.Contains(Main + "scene/platform/enemyZone/enemy/sp [monster_1]", GameHost.Show());
		Assert.True(SingerMonoObject<SoundMgr>.inst.bgm.isPlaying);
		Assert.False(string.IsNullOrEmpty(SingerObject<PlayerInfo>.inst.GetName()));
		Assert.True(SingerObject<GuideMgr>.inst.IsGuiding);
		Assert.True(SingerObject<WindowManager>.inst.IsWindowTop<TalkWindow>());
	}

	[Fact]
	public void ALaterLaunchFindsTheSavedGame()
	{
		Launch();
		Run("tap " + Windows + "TalkWindow(Clone)/bg", "wait 1", "tap " + Windows + "TalkWindow(Clone)/bg", "wait 1",
			"tap " + Main + "scene/actor/0", "wait 1");
		SingerObject<SLongMoneyMgr>.inst.UseMoney("100");
		Run("quit");

		Launch();
		Assert.Equal("900", SingerObject<SLongMoneyMgr>.inst.GetMoney());
		Assert.Equal(SceneProjectEntry.gameSetting.startDiamonds, SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond));
		Assert.Equal(1, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(0));
		Assert.Equal(1, SingerMonoObject<BattleMgr>.inst.GetCurLvl(0));
		Assert.True(SingerObject<GuideMgr>.inst.IsGuiding);
	}

	[Fact]
	public void TheHostFindsOnlyObjectsThatExist()
	{
		Launch();
		Assert.Equal("no object " + Windows + "UI_GetMoney(Clone)", Run("show " + Windows + "UI_GetMoney(Clone)").Trim());
		UI_GetMoney.inst.SetDataAndShow("5", SLongMoneyMgr.MoneyType.Money1);
		Assert.Contains(Windows + "UI_GetMoney(Clone)/GameObject/Money \"5\"", Run("show " + Windows + "UI_GetMoney(Clone)"));
	}

	[Fact]
	public void EscapeClosesTheTopWindowAndTheAndroidSideQuits()
	{
		Launch();
		UI_GetMoney.inst.SetDataAndShow("0", SLongMoneyMgr.MoneyType.Money1);
		Assert.True(SingerObject<WindowManager>.inst.IsWindowTop<UI_GetMoney>());
		Run("key Escape");
		Assert.False(SingerObject<WindowManager>.inst.IsWindowShowing<UI_GetMoney>());
		Run("wait 1");
		Assert.True(Player.quitRequested);
	}

	[Fact]
	public void AWindowReopenedWithItsActionAtOnceStaysOpen()
	{
		Launch();
		int closed = 0, opened = 0;
		var money = UI_GetMoney.inst;
		var buff = Panel_Buff.inst;
		money.SetDataAndShow("0", SLongMoneyMgr.MoneyType.Money1);
		buff.Show();
		Run("wait 1");
		UIUtils.CloseWindows(money.Ts, money, money.Shadow2, () => closed++);
		UIUtils.OpenWindows(money.Ts, money, money.Shadow2, () => opened++, false);
		UIUtils.CloseWindows(buff.Tp, buff, buff.Shadow2, () => closed++);
		UIUtils.OpenWindows(buff.Tp, buff, buff.Shadow2, () => opened++, false);
		Run("wait 1");
		Assert.True(money.isShowing);
		Assert.True(buff.isShowing);
		Assert.Equal(0, closed);
		Assert.Equal(2, opened);
	}
}
