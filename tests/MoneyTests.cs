// Money and rewards: the money bar, the reward pop-up, offline earnings, the money box, the gift
// pack, buffs, the wheel, the ad upgrade, the shops and the interstitial rule; then the rules they rest on.
using System.IO;
using System.Numerics;
using UnityEngine;
using Xunit;

public class MoneyTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/";

	/// <summary>Starts the game as a returning player whose board holds the given units.</summary>
	void LaunchReturning(int maxLvl, string board, string coins = "100000", string diamonds = "500") =>
		base.LaunchReturning(maxLvl, board, ",\"Game_Moneys\":\"0," + coins + "|1," + diamonds + "|\"");

	static SLongMoneyMgr Money => SingerObject<SLongMoneyMgr>.inst;
	static string Coins => Money.GetMoney(SLongMoneyMgr.MoneyType.Money1);
	static string Diamonds => Money.GetMoney(SLongMoneyMgr.MoneyType.Diamond);
	static string Short(string n) => SingerObject<SLongUnitTransform>.inst.Transform(n);
	static string Sum(string a, string b) => (BigInteger.Parse(a) + BigInteger.Parse(b)).ToString();
	static string Times(string a, long b) => (BigInteger.Parse(a) * b).ToString();
	static long Num(string n) => long.Parse(n);

	/// <summary>Runs the game for up to the given seconds until the condition holds.</summary>
	bool WaitFor(System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.5f) Run("wait 0.5");
		return condition();
	}

	[Fact]
	public void MoneyBarFollowsTheMoneyAndTheIncome()
	{
		Launch();
		PassFirstGuide();
		string before = Coins;
		Run("wait 10");
		Assert.True(BigInteger.Parse(Coins) > BigInteger.Parse(before));
		Assert.True(WaitFor(() => Label(G + "topPanel/top/money1/lab_money1") == Short(Coins), 2));
		Assert.Equal(Short(Diamonds), Label(G + "topPanel/top/money2/lab_money2"));
		Assert.Equal(Short(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond()), Label(G + "moneyPerS/lab_moneyPerS"));
		Assert.NotEqual("0", Label(G + "moneyPerS/lab_moneyPerS"));
	}

	[Fact]
	public void RewardPopUpShowsTheAmountAndCreditsItOnce()
	{
		Launch();
		PassFirstGuide();
		string coins = Coins, diamonds = Diamonds;
		// As the daily tasks pay their rewards.
		UI_GetMoney.inst.SetDataAndShow("2500000", SLongMoneyMgr.MoneyType.Money1);
		Assert.Equal(Sum(coins, "2500000"), Coins);
		Run("wait 1");
		Assert.True(Showing("UI_GetMoney"));
		Assert.Equal("2,500K", Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
		Assert.True(Active(W + "UI_GetMoney(Clone)/GameObject/Coin"));
		string shown = Coins;
		Run("tap " + W + "UI_GetMoney(Clone)/GameObject/Confirm", "wait 1");
		Assert.False(Showing("UI_GetMoney"));
		Assert.True(Num(Coins) - Num(shown) < 2500000);
		UI_GetMoney.inst.SetDataAndShow("7", SLongMoneyMgr.MoneyType.Diamond);
		Assert.Equal(Sum(diamonds, "7"), Diamonds);
		Run("wait 1");
		Assert.True(Active(W + "UI_GetMoney(Clone)/GameObject/Diamond"));
		Assert.False(Active(W + "UI_GetMoney(Clone)/GameObject/Coin"));
	}

	/// <summary>Plays the first minutes, quits, and moves the saved quit time back by the given seconds.</summary>
	string QuitFor(long seconds)
	{
		if (Directory.Exists(data)) Directory.Delete(data, true);
		Launch();
		PassFirstGuide();
		Run("quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		string quitAt = PlayerPrefs.GetString("_curOffLineTime");
		string away = (long.Parse(quitAt) - seconds).ToString();
		File.WriteAllText(file, File.ReadAllText(file).Replace(quitAt, away));
		Launch();
		return SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(false);
	}

	/// <summary>The pay for the seconds away, and for the wall-clock seconds that passed while starting, as the panel shows it.</summary>
	string Earned(string perSecond, long seconds)
	{
		for (long s = seconds; s < seconds + 3; s++)
			if (Short(Times(perSecond, s)) == Label(W + "Page_Offline(Clone)/GameObject/Money")) return Times(perSecond, s);
		return Times(perSecond, seconds);
	}

	[Fact]
	public void OfflineEarningsShowAfterALongAbsenceAndClosePaysThem()
	{
		string perSecond = QuitFor(1000);
		Assert.True(Showing("Panel_Offline"));
		string earned = Earned(perSecond, 1000);
		Assert.Equal(Short(earned), Label(W + "Page_Offline(Clone)/GameObject/Money"));
		Assert.False(Active(W + "Page_Offline(Clone)/GameObject/BG/Close"));
		Run("wait 2");
		string coins = Coins;
		Run("tap " + W + "Page_Offline(Clone)/GameObject/BG/Close", "tap " + W + "Page_Offline(Clone)/GameObject/BG/Close");
		Assert.Equal(Sum(coins, earned), Coins);
		Run("wait 1");
		Assert.False(Showing("Panel_Offline"));
	}

	[Fact]
	public void MoneyBoxDropsOpensPaysAndComesAgain()
	{
		LaunchReturning(5, "5|4");
		string box = G + "scene/platform/btn_moneyAward";
		Run("wait 85");
		Assert.False(Active(box));
		Run("wait 6");
		Assert.True(Active(box));
		string pay = Times(SingerObject<GetMoneyMgr>.inst.GetMaxThingMoneyPerSecond(SceneThingManager.BigMapType.Earth, false, true), 60);
		string coins = Coins;
		Run("tap " + box, "wait 1.5");
		Assert.True(Showing("UI_GetMoney"));
		Assert.Equal(Short(pay), Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
		Assert.Equal(Sum(coins, pay), Coins);
		Assert.False(Active(box));
		Run("tap " + W + "UI_GetMoney(Clone)/GameObject/Confirm", "wait 181");
		Assert.True(Active(box));
	}

	[Fact]
	public void GiftPackIsOfferedForDiamondsAndClosesItself()
	{
		LaunchReturning(6, "5|4");
		Run("wait 290");
		Assert.False(Showing("Panel_Fixed"));
		Assert.True(WaitFor(() => Showing("Panel_Fixed"), 15));
		string content = Label(W + "Page_Fixed(Clone)/GameObject/Content");
		Assert.Contains(TableSpreeList.inst.list, s => SingerObject<LanguageManager>.inst.GetTxt(s.desc2) == content);
		Assert.True(WaitFor(() => !Showing("Panel_Fixed"), 11));

		Run("wait 280");
		Assert.True(WaitFor(() => Showing("Panel_Fixed"), 20));
		string diamonds = Diamonds;
		Run("tap " + W + "Page_Fixed(Clone)/GameObject/Diamond", "wait 1");
		Assert.False(Showing("Panel_Fixed"));
		Assert.Equal(Num(diamonds) - 10 + (content == "20 diamonds" ? 20 : 0), Num(Diamonds));
	}

	[Fact]
	public void BuffsForVideoOrDiamondsRaiseTheRatesUntilTheirTimeIsUp()
	{
		LaunchReturning(2, "2|1", diamonds: "30");
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform", "wait 1");
		string B = W + "Page_Buff(Clone)/GameObject/IncomeWindow/";
		string perSecond = SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond();
		Run("tap " + G + "btns/Container/btn_buff", "wait 1", "tap " + B + "Buff1/Ads", "wait 1");
		Assert.Equal("Speed x2.00", Label(G + "left/buffGrid/atkBuff (1)/lab_buffTime"));
		Assert.Equal("04:59", Label(B + "Buff1/Label"));
		Run("tap " + B + "Buff2/Diamond", "wait 1");
		Assert.Equal("Coins x3.00", Label(G + "left/buffGrid/atkBuff/lab_buffTime"));
		Assert.Equal("15", Diamonds);
		Assert.Equal(Short(Times(Times(perSecond, 3), 2)), Label(G + "moneyPerS/lab_moneyPerS"));
		Run("tap " + B + "Buff1/Diamond", "tap " + B + "Buff1/Diamond", "wait 1");
		Assert.Equal("0", Diamonds);
		Assert.True(Showing("Panel_Diamonds"));
		Run("tap " + W + "Page_Diamonds(Clone)/GameObject/BG/Close", "wait 1", "tap " + W + "Page_Buff(Clone)/GameObject/BG/Close", "wait 1");
		Assert.True(Active("UIEngine(Clone)/message/BuffEffectWindow(Clone)/eff_buff_jinbi_1"));
		Run("wait 600");
		Assert.Equal("Coins x1.00", Label(G + "left/buffGrid/atkBuff/lab_buffTime"));
		Assert.Equal("Speed x1.00", Label(G + "left/buffGrid/atkBuff (1)/lab_buffTime"));
	}

	[Fact]
	public void TimeBoostsPayHoursOfIncomeForDiamonds()
	{
		LaunchReturning(7, "5|4");
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform", "wait 1", "tap " + G + "topPanel/top/money1", "wait 1");
		string hour = Times(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(false), 3600);
		Assert.Equal(Short(hour), Label(W + "Page_Buff(Clone)/GameObject/TimeWindow/shop1/money"));
		string coins = Coins;
		Run("tap " + W + "Page_Buff(Clone)/GameObject/TimeWindow/shop1/diamond");
		Assert.Equal(Sum(coins, hour), Coins);
		Assert.Equal("480", Diamonds);
	}

	[Fact]
	public void WheelSpinsForTheVideoAndPaysWhereItStops()
	{
		LaunchReturning(5, "5|4");
		Run("drag " + G + "scene/actor/0 " + G + "scene/platform", "wait 1", "tap " + G + "right/rightGrid/btn_spin", "wait 1");
		Assert.Equal("3/3", Label(W + "Page_Roulette(Clone)/GameObject/Ads/Times"));
		Run("tap " + W + "Page_Roulette(Clone)/GameObject/Ads", "wait 1");
		Assert.Equal("2/3", Label(W + "Page_Roulette(Clone)/GameObject/Ads/Times"));
		Assert.False(Showing("Panel_Award"));
		Run("wait 6");
		Assert.True(Showing("Panel_Award"));
		TableLuckSpin prize = TableLuckSpinList.inst.list[Roulette.instance.id - 1];
		Assert.Equal(SingerObject<LanguageManager>.inst.GetTxt(prize.desc), Label(W + "Page_Award(Clone)/GameObject/Award1/AwardLabel"));
		string coins = Coins, diamonds = Diamonds, perSecond = SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(SceneThingManager.BigMapType.Earth);
		Run("tap " + W + "Page_Award(Clone)/GameObject/Confirm", "wait 1");
		switch ((AwardMgr.AwardType)prize.award_id)
		{
			case AwardMgr.AwardType.OneHourCoin:
			case AwardMgr.AwardType.OneMinueCoin:
				string pay = Times(perSecond, prize.award_value * (prize.award_id == (int)AwardMgr.AwardType.OneHourCoin ? 3600 : 60));
				Assert.Equal(Short(pay), Label(W + "UI_GetMoney(Clone)/GameObject/Money"));
				Assert.True(Num(Coins) >= Num(coins) + Num(pay));
				break;
			case AwardMgr.AwardType.Diamond:
				Assert.Equal(Num(diamonds) + prize.award_value, Num(Diamonds));
				break;
			case AwardMgr.AwardType.GetPlane:
				Assert.False(Showing("UI_GetMoney"));
				break;
			default:
				Assert.True(SingerObject<BuffMgr>.inst.GetBuffTime(prize.award_id == (int)AwardMgr.AwardType.FiveRateCoin ? BuffMgr.BuffType.Five : BuffMgr.BuffType.AtkSpeed) > 290);
				break;
		}
	}

	[Fact]
	public void AdUpgradeRaisesAnOpenedEggForTheVideo()
	{
		LaunchReturning(5, "5|4");
		Random.InitState(2);
		string S = W + "Page_Shop(Clone)/GameObject/";
		Run("tap " + G + "btns/Container/btn_shop", "wait 1");
		for (int i = 0; i < 10; i++) Run("tap " + S + "ShopView/3");
		Run("tap " + S + "BG/Close", "wait 1");
		int cell = 2;
		for (; cell < 12 && !Showing("Panel_LevelUp"); cell++) Run("tap " + G + "scene/actor/" + cell, "wait 0.5");
		Assert.True(Showing("Panel_LevelUp"));
		Assert.Equal("3", Label(W + "Page_LevelUp(Clone)/GameObject/role/Sprite/roleLevel"));
		Assert.Equal("4", Label(W + "Page_LevelUp(Clone)/GameObject/roleUp/Sprite/roleUpLevel"));
		Run("tap " + W + "Page_LevelUp(Clone)/GameObject/Ads", "wait 2");
		Assert.False(Showing("Panel_LevelUp"));
		Assert.Equal(4, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(cell - 1));
	}

	[Fact]
	public void UnitShopSellsEachLevelAndPlacesItOnTheBoard()
	{
		Launch();
		PassFirstGuide();
		string S = W + "Page_Shop(Clone)/GameObject/ShopView/";
		Run("tap " + G + "btns/Container/btn_shop", "wait 1");
		Assert.Equal("LV1", Label(S + "1/level"));
		Assert.True(Active(S + "1/buy/coin"));
		string price = SingerObject<SceneBuyManager>.inst.GetBuyMoney(SceneThingManager.BigMapType.Earth, 1).moneyValue;
		Assert.Equal(Short(price), Label(S + "1/buy/price"));
		Assert.True(Active(S + "2/buy") || Active(S + "2/lock"));
		string coins = Coins;
		Run("tap " + S + "1");
		Assert.Equal((BigInteger.Parse(coins) - BigInteger.Parse(price)).ToString(), Coins);
		Run("wait 1");
		Assert.Equal("1", Label(S + "1/times"));
		Assert.NotEqual(Short(price), Label(S + "1/buy/price"));
		Assert.True(SingerObject<GameSceneMgr>.inst.GetThingId(0) < 0);
	}

	[Fact]
	public void UnitShopGivesTheVideoRowsUnitForTheVideo()
	{
		LaunchReturning(9, "9|8");
		string S = W + "Page_Shop(Clone)/GameObject/ShopView/";
		Run("tap " + G + "btns/Container/btn_shop", "wait 1");
		Assert.True(Active(S + "4/buy/ads"));
		Assert.False(Active(S + "4/buy/coin"));
		Assert.Equal("3,125", Label(S + "4/buy/price"));
		string coins = Coins;
		Run("tap " + S + "4", "wait 2");
		Assert.True(Showing("Panel_Award"));
		Assert.Equal(coins, Coins);
		Assert.Equal(-1004, SingerObject<GameSceneMgr>.inst.GetThingId(2));
		Assert.True(Active(S + "4/buy/coin"));
	}

	[Fact]
	public void DiamondShopGivesFreeDiamondsEverySixHoursAndPacksBuyNothingUnpaid()
	{
		Launch();
		PassFirstGuide();
		string D = W + "Page_Diamonds(Clone)/GameObject/";
		Run("tap " + G + "topPanel/top/money2", "wait 1", "tap " + D + "Shop0/btn", "wait 1");
		Assert.True(Showing("UI_GetMoney"));
		Assert.Equal(Num(Label(W + "UI_GetMoney(Clone)/GameObject/Money")) + 30, Num(Diamonds));
		Run("tap " + W + "UI_GetMoney(Clone)/GameObject/Confirm", "tap " + G + "topPanel/top/money2", "wait 1");
		Assert.StartsWith("05:59:", Label(D + "Shop0/btn/label"));
		string diamonds = Diamonds;
		Run("tap " + D + "Shop0/btn", "wait 1");
		Assert.Equal(diamonds, Diamonds);

		Run("tap " + D + "Shop3/btn");
		Assert.True(Showing("UI_Purchase_Loading"));
		Run("wait 0.5");
		Assert.False(Showing("UI_Purchase_Loading"));
		Assert.Equal(diamonds, Diamonds);

		// A cooldown that ran out while the game was closed shows the free video again.
		Run("quit");
		Launch();
		PlayerPrefs.SetString("_videoAds2DiamondTimes", System.DateTime.Now.AddHours(-7).Ticks.ToString());
		Run("tap " + G + "topPanel/top/money2", "wait 1");
		Assert.True(Active(D + "Shop0/btn/free"));
		Assert.False(Active(D + "Shop0/btn/free_in"));
	}

	[Fact]
	public void InterstitialShowsOnlyOnceUnlockedAndThenRestsTwoMinutes()
	{
		Launch();
		PassFirstGuide();
		for (int i = 0; i < 100; i++) Run("tap " + G + "btns/Container/btn_shop", "tap " + W + "Page_Shop(Clone)/GameObject/BG/Close");
		Assert.True(AdsManager.Instance.isTrueAds);

		LaunchReturning(6, "5|4");
		int presses = 0;
		for (; presses < 300 && AdsManager.Instance.isTrueAds; presses++) Run("tap " + G + "btns/Container/btn_shop", "tap " + W + "Page_Shop(Clone)/GameObject/BG/Close");
		Assert.False(AdsManager.Instance.isTrueAds, "no interstitial in 300 presses (6 in 100 show one)");
		Run("wait 119");
		Assert.False(AdsManager.Instance.isTrueAds);
		Run("wait 2");
		Assert.True(AdsManager.Instance.isTrueAds);
	}

	// The rules.

	[Fact]
	public void BigNumbersAddSubtractMultiplyAndCompare()
	{
		Assert.Equal("1000000000000000000000", SLongNumberCalculator.add("999999999999999999999", "1"));
		Assert.Equal("999999999999999999999", SLongNumberCalculator.sub("1000000000000000000000", "1"));
		Assert.Equal("0", SLongNumberCalculator.sub("123", "123"));
		Assert.Equal("121932631137021795226185032733622923332237463801111263526900", SLongNumberCalculator.multiply("123456789012345678901234567890", "987654321098765432109876543210"));
		Assert.Equal("0", SLongNumberCalculator.multiply("0", 5));
		Assert.Equal("15000000000000000000", SLongNumberCalculator.multiply("10000000000000000000", 1.5f));
		Assert.Equal("0", SLongNumberCalculator.multiply("1", 0.5f));
		Assert.Equal(1, SLongNumberCalculator.num1BiggerThanNum2("100000000000000000000", "99999999999999999999"));
		Assert.Equal(-1, SLongNumberCalculator.num1BiggerThanNum2("123456789012345678900", "123456789012345678901"));
		Assert.Equal(0, SLongNumberCalculator.num1BiggerThanNum2("42", "42"));
	}

	[Fact]
	public void SpendingNeedsEnoughMoney()
	{
		Launch();
		Assert.True(Money.IsEnoughMoney("1000", SLongMoneyMgr.MoneyType.Money1));
		Assert.False(Money.IsEnoughMoney("1001", SLongMoneyMgr.MoneyType.Money1));
		Money.AddMoney("99999999999999999999", SLongMoneyMgr.MoneyType.Money1);
		Money.UseMoney("1", SLongMoneyMgr.MoneyType.Money1);
		Assert.Equal("100000000000000000998", Coins);
	}

	[Fact]
	public void OfflineEarningsAreCappedAndPaidTwiceForTheVideo()
	{
		// The cap: offline_time (two hours) while the offline skill is at level 0.
		string perSecond = QuitFor(100000);
		string capped = Times(perSecond, 7200);
		Assert.Equal(Short(capped), Label(W + "Page_Offline(Clone)/GameObject/Money"));
		string coins = Coins;
		Run("tap " + W + "Page_Offline(Clone)/GameObject/Ads", "wait 1");
		Assert.InRange(BigInteger.Parse(Coins) - BigInteger.Parse(coins) - BigInteger.Parse(capped) * 2, 0, 2 * Num(perSecond));
		Assert.False(Showing("Panel_Offline"));
	}

	[Fact]
	public void AShortAbsenceIsPaidWithoutThePanelAndOnlyOnce()
	{
		Launch();
		PassFirstGuide();
		Run("pause");
		SingerObject<OffLineMoneyMgr>.inst.offLineTimeUnit[0].startCalTime -= 100;
		string perSecond = SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(false), coins = Coins;
		Run("resume");
		long paid = Num(Coins) - Num(coins);
		Assert.InRange(paid, 100 * Num(perSecond), 102 * Num(perSecond));
		Run("wait 0.1");
		Assert.False(Showing("Panel_Offline"));

		coins = Coins;
		Run("pause", "resume");
		Assert.InRange(Num(Coins) - Num(coins), 0, 2 * Num(perSecond));

		Run("pause");
		SingerObject<OffLineMoneyMgr>.inst.offLineTimeUnit[0].startCalTime -= 100;
		Run("quit");
		coins = Coins;
		Launch();
		Assert.InRange(Num(Coins) - Num(coins), 100 * Num(perSecond), 110 * Num(perSecond));
	}

	[Fact]
	public void ItemGainsAreAnnouncedAndItemsAreListedByKind()
	{
		Launch();
		ItemMgr items = SingerObject<ItemMgr>.inst;
		var gains = new System.Collections.Generic.List<int>();
		items.OnItemCountChange = (id, count) => gains.Add(count);
		items.AddItem(10001, 2);
		items.AddItem(10001, 3);
		Assert.Equal(5, items.GetItemCount(10001));
		Assert.Equal(new[] { 2, 3 }, gains);
		Assert.Equal(new[] { 20001 }, items.GetItemIdsByType(ItemMgr.ItemType.Money));
	}

	[Fact]
	public void BuffTimesAddUpToTheirLimitAndAreKeptOverARestart()
	{
		Launch();
		PassFirstGuide();
		BuffMgr buffs = SingerObject<BuffMgr>.inst;
		buffs.AddBuff(BuffMgr.BuffType.Three, 300);
		buffs.AddBuff(BuffMgr.BuffType.Three, 300);
		Assert.Equal(600, buffs.GetBuffTime(BuffMgr.BuffType.Three));
		buffs.AddBuff(BuffMgr.BuffType.Three, 5000);
		Assert.Equal(3600, buffs.GetBuffTime(BuffMgr.BuffType.Three));
		Run("wait 10");
		Assert.InRange(buffs.GetBuffTime(BuffMgr.BuffType.Three), 3589, 3590);
		Run("quit");
		Launch();
		Assert.InRange(SingerObject<BuffMgr>.inst.GetBuffTime(BuffMgr.BuffType.Three), 3580, 3590);
		Assert.Equal("Coins x3.00", Label(G + "left/buffGrid/atkBuff/lab_buffTime"));
	}
}
