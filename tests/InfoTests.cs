// Progress and information screens: daily tasks, achievements, the unit book, the player card, tips,
// VIP, ranking and the tab menu; then the rules they rest on (daily reset by date, task progress and
// claim, VIP expiry).
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InfoTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/";

	/// <summary>Starts the game as a returning player who has passed the tutorials and reached the unit level.</summary>
	void LaunchReturning(int maxLvl, string extra = "") => base.LaunchReturning(maxLvl, "2|1", extra);

	/// <summary>Quits as the host does, changes the saved settings and starts again.</summary>
	void Relaunch(Action change)
	{
		Run("quit");
		change();
		PlayerPrefs.Save();
		Launch();
	}

	static string Diamonds => SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond);
	static TaskManager Tasks => SingerObject<TaskManager>.inst;
	const int LoginDay = (int)TaskManagerDriver.TaskType.LoginDay, PassLvl = (int)TaskManagerDriver.TaskType.PassLvl, GameTimes = (int)TaskManagerDriver.TaskType.GameTimes;

	[Fact]
	public void DailyTasksShowProgressAndPayTheirBonusOnce()
	{
		Launch();
		PassFirstGuide();
		Assert.True(Active(G + "right/rightGrid/btn_daily/redPointDaily"));
		Run("tap " + G + "right/rightGrid/btn_daily", "wait 1");
		const string D = W + "Page_Daily(Clone)/GameObject/";
		Assert.Equal("Merge units", Label(D + "daily1/desc"));
		Assert.Equal("1/30", Label(D + "daily1/total/Label"));
		Assert.Equal("0/3", Label(D + "daily2/total/Label"));
		Assert.Equal("1/1", Label(D + "daily3/total/Label"));
		Assert.False(Active(D + "daily1/claim"));
		Assert.True(Active(D + "daily3/claim"));

		string diamonds = Diamonds;
		Run("tap " + D + "daily3/claim", "wait 1");
		Assert.Equal(int.Parse(diamonds) + 5, int.Parse(Diamonds));
		Assert.Equal("5", Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
		Assert.False(Active(D + "daily3/claim"));
		Assert.True(Active(D + "daily3/get"));
		Run("tap " + W + "UI_GetMoney(Clone)/GameObject/Confirm", "wait 1", "tap " + D + "BG/Close", "wait 1");
		Assert.False(Showing("Panel_Daily"));
		Assert.False(Active(G + "right/rightGrid/btn_daily/redPointDaily"));
		Assert.True(Cache.instance.IsCompleted(Cache.DailyTask.Sign));
	}

	[Fact]
	public void AchievementsListTheLowestOpenTaskOfEachKindAndClaimingShowsTheNext()
	{
		LaunchReturning(4);
		Assert.True(Active(G + "btns/Container/btn_achievement/redPointTask"));
		Run("tap " + G + "btns/Container/btn_achievement", "wait 1");
		const string L = W + "Page_Task(Clone)/GameObject/listView/";
		Assert.Equal("Log in on 1 days", Label(L + "1/desc"));
		Assert.Equal("1/1", Label(L + "1/total/Label"));
		Assert.Equal("Start the game 1 times", Label(L + "45/desc"));
		Assert.Equal("Get 1 units of level 3", Label(L + "6/desc"));
		Assert.Equal("0/1", Label(L + "6/total/Label"));
		Assert.False(Active(L + "6/claim"));

		string diamonds = Diamonds;
		Run("tap " + L + "1/claim", "wait 1");
		Assert.Equal("5", Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
		Assert.Equal(int.Parse(diamonds) + 5, int.Parse(Diamonds));
		Assert.Equal("Log in on 3 days", Label(L + "2/desc"));
		Assert.Equal("1/3", Label(L + "2/total/Label"));
		Assert.False(Active(L + "2/claim"));
		Assert.DoesNotContain(GameHost.Find(L.TrimEnd('/')).GetComponentsInChildren<ListItem>(), it => it.name == "1");
	}

	[Fact]
	public void UnitBookShowsTheUnitsReachedAndLocksTheRest()
	{
		Launch();
		PassFirstGuide();
		Run("tap " + G + "topPanel/top/btn_handbook", "wait 1");
		const string V = W + "Page_Illustration(Clone)/GameObject/CharacterView/";
		Assert.Equal("LV2", Label(V + "2/unlock/level"));
		Assert.Equal("role_2", GameHost.Find(V + "2/unlock/role").GetComponent<UISprite>().spriteName);
		Assert.True(Active(V + "3/lock"));
		Assert.False(Active(V + "3/unlock"));
		Assert.Equal(SingerObject<CombineThingDataManager>.inst.thingData.Count, GameHost.Find(V.TrimEnd('/')).transform.childCount - 1);
	}

	[Fact]
	public void PlayerCardShowsNameAndIncomeAndKeepsTheSoundSwitches()
	{
		LaunchReturning(2);
		const string P = W + "Page_Information(Clone)/GameObject/";
		Run("tap " + G + "topPanel/top/btn_player", "wait 1");
		Assert.Equal("Player", Label(P + "Window/Name/Label"));
		Assert.Equal(Label(G + "moneyPerS/lab_moneyPerS") + "/", Label(P + "Money/Label1"));
		Run("tap " + P + "Window/Sound/Btn", "wait 0.5");
		Assert.False(SingerMonoObject<SoundMgr>.inst.IsOpenSe);
		Assert.True(SingerMonoObject<SoundMgr>.inst.IsOpenBGM);
		Assert.Equal("off", GameHost.Find(P + "Window/Sound/Btn").GetComponent<UISprite>().spriteName);

		Relaunch(() => { });
		Run("tap " + G + "topPanel/top/btn_player", "wait 1");
		Assert.False(SingerMonoObject<SoundMgr>.inst.IsOpenSe);
		Assert.Equal("off", GameHost.Find(P + "Window/Sound/Btn").GetComponent<UISprite>().spriteName);
		Assert.Equal("on", GameHost.Find(P + "Window/Music/Btn").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void TipsShowTheDescriptionsAndRunTheirCallbacks()
	{
		LaunchReturning(2);
		// The gift pack's timer offers the pack through a tip whose callback opens it.
		SingerMonoObject<TimeAwardNewManager>.inst.OnAwardPackageTimeEnd();
		Run("wait 0.5");
		Assert.Equal("A gift pack has arrived!", Label("UIEngine(Clone)/message/MessageTip(Clone)/tip"));
		Assert.False(Showing("Panel_Fixed"));
		Run("wait 3");
		Assert.True(Showing("Panel_Fixed"));
	}

	[Fact]
	public void VipOfferGrantsNothingWhenBillingAnswersUnpaid()
	{
		LaunchReturning(2);
		Panel_Vip.inst.Show();
		Run("wait 1");
		Assert.Equal("Subscribe", Label(W + "Page_Vip(Clone)/GameObject/Buy/Label (1)"));
		string diamonds = Diamonds;
		Run("tap " + W + "Page_Vip(Clone)/GameObject/Buy", "wait 1");
		Assert.False(Showing("UI_Purchase_Loading"));
		Assert.False(SingerObject<PlayerInfo>.inst.IsVip);
		Assert.Equal(diamonds, Diamonds);
		Run("tap " + W + "Page_Vip(Clone)/GameObject/BG/Close", "wait 1");
		Assert.False(Showing("Panel_Vip"));
	}

	[Fact]
	public void RankingAnswerShowsTheListAndThePlayersRank()
	{
		LaunchReturning(2);
		string file = Path.Combine(data, "rank.json");
		File.WriteAllText(file, "{\"list\": {\"rankingLists\": [{\"no\": \"1\", \"username\": \"Ann\", \"scorestr\": \"9.9M\"},"
			+ "{\"no\": \"2\", \"username\": \"Bo\", \"scorestr\": \"5M\"}, {\"no\": \"3\", \"username\": \"Cy\", \"scorestr\": \"4M\"},"
			+ "{\"no\": \"4\", \"username\": \"Di\", \"scorestr\": \"1M\"}]}, \"own\": {\"Status\": \"1\", \"Data\": {\"Rank\": \"1500\", \"ScoreStr\": \"12K\"}}}");
		GameHost.AnswerRanking(file);
		Run("wait 1");
		Assert.True(Showing("Panel_Rank"));
		const string R = W + "Page_Rank(Clone)/GameObject/";
		Assert.Equal("Ann", Label(R + "listView/0/name"));
		Assert.Equal("ui_rank_1", GameHost.Find(R + "listView/0/bg/Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("4", Label(R + "listView/3/bg/Label"));
		Assert.Equal("1M", Label(R + "listView/3/money/money"));
		Assert.Equal("1000+", Label(R + "Player/rank"));
		Assert.Equal("12K", Label(R + "Player/money/money"));
	}

	[Fact]
	public void RankingShowsThePlayersPlaceWithinTheFirstThousand()
	{
		LaunchReturning(2);
		string file = Path.Combine(data, "rank.json");
		File.WriteAllText(file, "{\"list\": {\"rankingLists\": [{\"no\": \"1\", \"username\": \"Ann\", \"scorestr\": \"9.9M\"}]}, \"own\": {\"Status\": \"1\", \"Data\": {\"Rank\": \"12\", \"ScoreStr\": \"12K\"}}}");
		GameHost.AnswerRanking(file);
		Run("wait 1");
		Assert.Equal("12", Label(W + "Page_Rank(Clone)/GameObject/Player/rank"));
		Assert.Equal("12", Label(W + "Page_Rank(Clone)/GameObject/BG/Sprite (2)/Sprite/Label"));
	}

	[Fact]
	public void TabMenuSwitchesBetweenShopAndBuffsAndShowsTheQuickBuyPrice()
	{
		LaunchReturning(2);
		Panel_Menu.inst.Show();
		Run("wait 0.5");
		const string M = W + "Page_Menu(Clone)/Container/";
		Assert.Equal(Label(G + "btns/Container/btn_qBuy/txt_qBuy"), Label(M + "Buy/Label"));
		Assert.Contains("not active", Run("tap " + M + "Task"));
		Run("tap " + M + "Shop", "wait 1");
		Assert.True(Showing("Panel_Shop"));
		Assert.Equal("ui_main_button_shop02", GameHost.Find(M + "Shop").GetComponent<UISprite>().spriteName);
		Assert.False(GameHost.Find(M + "Buy").GetComponent<UIButton>().isEnabled);
		Run("tap " + M + "Speed", "wait 1");
		Assert.True(Showing("Panel_Buff"));
		Assert.Equal("ui_main_button_shop01", GameHost.Find(M + "Shop").GetComponent<UISprite>().spriteName);
		Assert.Equal("ui_main_button_speed02", GameHost.Find(M + "Speed").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void NewDayResetsTheDailyTasksCountsTheDayAndRefillsTheWheel()
	{
		Launch();
		Assert.Equal(1, Cache.instance.Days);
		Cache.instance.UpdateDailyTask(Cache.DailyTask.Synthesis);
		Cache.instance.Completed(Cache.DailyTask.Sign);
		Cache.instance.RouletteTimes = 1;
		Relaunch(() => { });
		Assert.Equal(new[] { 1, 0, 1 }, Cache.instance.dailyList);
		Assert.Equal(1, Cache.instance.Days);
		Assert.Equal(1, Cache.instance.RouletteTimes);
		Assert.True(Cache.instance.IsCompleted(Cache.DailyTask.Sign));
		Assert.False(Cache.instance.HaveCompleted());

		Relaunch(() => PlayerPrefs.SetString("Date", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));
		Assert.Equal(new[] { 0, 0, 1 }, Cache.instance.dailyList);
		Assert.Equal(new[] { 0, 0, 0 }, Cache.instance.dailyFlagList);
		Assert.Equal(2, Cache.instance.Days);
		Assert.Equal(3, Cache.instance.RouletteTimes);
		Assert.True(Cache.instance.HaveCompleted());
	}

	[Fact]
	public void TaskProgressKeepsTheHighestValueAndATaskPaysOnce()
	{
		LaunchReturning(4);
		var boss = Tasks.GetTask(43);
		Tasks.NotifyCheckCanComplete(PassLvl, 3);
		Tasks.NotifyCheckCanComplete(PassLvl, 2);
		Assert.Equal(3, Tasks.GetTypeValue(PassLvl));
		Assert.True(Tasks.CanGetAward(Tasks.GetTask(42)));
		Assert.False(Tasks.IsCompleted(boss));
		Tasks.GetTaskAward(Tasks.GetTask(42));
		Assert.False(Tasks.CanGetAward(Tasks.GetTask(42)));
		Assert.True(Tasks.IsGetAward(Tasks.GetTask(42)));
		Tasks.NotifyCheckCanComplete(PassLvl, 3);
		Assert.False(Tasks.CanGetAward(Tasks.GetTask(42)));

		// Logins count once a day; games count at every start; progress is kept.
		int games = Tasks.GetTypeValue(GameTimes);
		Relaunch(() => { });
		Assert.Equal(1, Tasks.GetTypeValue(LoginDay));
		Assert.Equal(games + 1, Tasks.GetTypeValue(GameTimes));
		Assert.Equal(3, Tasks.GetTypeValue(PassLvl));
		Assert.True(Tasks.IsGetAward(Tasks.GetTask(42)));
	}

	[Fact]
	public void VipBoughtLastsItsDaysAndEndsWhenTheyArePast()
	{
		LaunchReturning(2);
		AndroidJavaObject.AnswerPaid = true;
		string diamonds = Diamonds;
		try
		{
			Panel_Vip.inst.Show();
			Run("tap " + W + "Page_Vip(Clone)/GameObject/Buy", "wait 0.5");
		}
		finally { AndroidJavaObject.AnswerPaid = false; }
		Assert.True(SingerObject<PlayerInfo>.inst.IsVip);
		Assert.Equal(int.Parse(diamonds) + 10, int.Parse(Diamonds));
		Assert.True(Showing("Panel_VipBack"));
		Assert.False(Showing("UI_Purchase_Loading"));
		Run("wait 1.5");
		Assert.False(Showing("Panel_VipBack"));
		long end = long.Parse(PlayerPrefs.GetString("disableTime"));
		Assert.InRange(end - UtilsTime.GetNowSecond(), 10 * 24 * 3600 - 60, 10 * 24 * 3600);

		Relaunch(() => { });
		Assert.True(SingerObject<PlayerInfo>.inst.IsVip);
		Relaunch(() => PlayerPrefs.SetString("disableTime", (UtilsTime.GetNowSecond() - 1).ToString()));
		Assert.False(SingerObject<PlayerInfo>.inst.IsVip);
	}
}
