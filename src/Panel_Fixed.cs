/*
 * Shows a timed gift window offering one randomly chosen award from TableSpreeList, which can be
 * claimed either by watching a rewarded video or by paying a diamond cost from
 * TableDiamondsExpendList. DoShow picks the award and fills in the icon, text and level badge.
 * Update closes the window after spree_DisplayTime seconds. The diamond button and AdsCallBack
 * both grant the prize through GetAward, using the index chosen in DoShow.
 */
using UnityEngine;
using AnyPortrait;


public class Panel_Fixed : Panel_FixedBase
{
	static Panel_Fixed _inst = null;

	/// <summary>
	/// Award row picked in DoShow; GetAward uses it after payment or after the video.
	/// </summary>
	int awardIndex = 0;

	int fixedAds = 0;
	
	/// <summary>
	/// Seconds since DoShow; it is reset there so each showing gets the full display time.
	/// </summary>
	float cd=0;
	
	bool isClose = false;
	
	static string UIPath{ get { return "Page_Fixed";}}
	
	public static Panel_Fixed inst
	{
		get
		{
			if(_inst == null)
			{
				GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath,true);
				_inst = go.AddComponent<Panel_Fixed>();
			}
			return _inst;
		}
	}
	
	protected override void DoInit()
	{
		base.DoInit();
		
		if(UIUtils.CanClose)
			Shadow.OnClick=go=>{
				isClose = true;
				UIUtils.CloseWindows(Ts,this,Shadow2, null);
			};
		
		Close.OnClick=go=>{
			isClose = true;
			UIUtils.CloseWindows(Ts,this,Shadow2, null);
		};

		// Before showing the video, the persisted fixedAds counter is incremented and the new
		// total is sent as a statistics event.
		Ads.OnClick=go=>{
			Cache.instance.adsType=Cache.AdsType.Fixed;
			Admobs_Manager.instance.ShowRewardBasedVideo();
			AdsManager.Instance.onShowRewardAdtoId("free_warrior");
			fixedAds = PlayerPrefs.GetInt("fixedAds");
			++fixedAds;
			PlayerPrefs.SetInt("fixedAds",fixedAds);
			Sender_Statistics.instance.RecordCustomEvent("fixedAds", PlayerPrefs.GetInt("fixedAds"));
		
		};
		
		Diamond.OnClick = go=>{
			// Ignores clicks once closing has begun, so the cost is not paid twice.
			if(isClose) return;
			// If the balance covers the cost from the first expense row, the cost is spent and the
			// award granted; otherwise the diamond shop opens.
			if(SingerObject<SLongMoneyMgr>.inst.IsEnoughMoney(TableDiamondsExpendList.inst.list[0].diamonds_Spree.ToString(), SLongMoneyMgr.MoneyType.Diamond))
			{
				SingerObject<SLongMoneyMgr>.inst.UseMoney(TableDiamondsExpendList.inst.list[0].diamonds_Spree.ToString(), SLongMoneyMgr.MoneyType.Diamond);
				GetAward(awardIndex);

				isClose = true;	
				UIUtils.CloseWindows(Ts,this,Shadow2);
			}
			else
			{
				Panel_Diamonds.inst.Show();
				Debug.LogError("钻石不足");
			}
		};

		SetText(diamond, TableDiamondsExpendList.inst.list[0].diamonds_Spree);
	}

	/// <summary>
	/// award_id is cast to AwardType. Coin awards pay the current map's money per second times
	/// award_value hours or minutes, so award_value 2 of OneHourCoin pays 7200 seconds of income.
	/// Diamond pays award_value, and any other type goes to TimeAwardManager with the same index.
	/// </summary>
	public void GetAward(int index)
	{
		TableSpree p = UtilsCollections.GetByIndex(TableSpreeList.inst.list, index);
		
		AwardMgr.AwardType awardType = (AwardMgr.AwardType)p.award_id;
		switch (awardType)
		{
			case AwardMgr.AwardType.OneHourCoin:
{
				 string OneHourCoin = SLongNumberCalculator.multiply( SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(SingerObject<GameSceneMgr>.inst.curMap), p.award_value * 60 * 60 );
				 UI_GetMoney.inst.SetDataAndShow(OneHourCoin, SLongMoneyMgr.MoneyType.Money1);
			}
				
				break;
			case AwardMgr.AwardType.Diamond:
				UI_GetMoney.inst.SetDataAndShow(p.award_value.ToString(), SLongMoneyMgr.MoneyType.Diamond);
				break;
			case AwardMgr.AwardType.OneMinueCoin:
{
				string OneMinuteCoin = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(SingerObject<GameSceneMgr>.inst.curMap), p.award_value * 60);
				UI_GetMoney.inst.SetDataAndShow(OneMinuteCoin, SLongMoneyMgr.MoneyType.Money1);
}
				break;
			default:
				SingerObject<TimeAwardManager>.inst.GetAward(index);
				break;
		}
	}
	
	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		isClose = false;
		
		// EFF2.Init runs as the callback of the opening animation.
		UIUtils.OpenWindows(Ts,this,Shadow2,()=>{

			EFF2.Init();
		});
		
		SetText(Title.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(Title.key));
		SetText(AdsLan.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(AdsLan.key));

		
		awardIndex = RandomAward();
		SetSprite(Award, TableSpreeList.inst.list[awardIndex].icon.ToString());
		
		SetText(Content,SingerObject<LanguageManager>.inst.GetTxt(TableSpreeList.inst.list[awardIndex].desc2));
		
		// The level badge appears only for the box award and shows the current produce level plus
		// box_IncLv.
		if(TableSpreeList.inst.list[awardIndex].award_id==GameSettingInfoList.inst.list[0].box_award_id)
		{
			Level.SetActive(true);
			SetText(LevelLab,SingerObject<SceneThingManager>.inst.GetProduceLvl( SingerObject<GameSceneMgr>.inst.curMap)+GameSettingInfoList.inst.list[0].box_IncLv);
		}
		else
		{
			Level.SetActive(false);
		}
		
		cd = 0;
	}

	/// <summary>
	/// Closes the window automatically once cd reaches spree_DisplayTime, setting the same isClose
	/// flag as a manual close.
	/// </summary>
	void Update()
	{
		cd+=Time.deltaTime;
		if(cd >= GameSettingInfoList.inst.list[0].spree_DisplayTime)
		{
			isClose = true;	
			cd = 0;
			UIUtils.CloseWindows(Ts,this,Shadow2);
		}
	}
	
	protected override void DoHide()
	{
		base.DoHide();
		SingerObject<AwardMgr>.inst.ShowEffect(AwardMgr.AwardType.None, 0);

		SDKManager.Instance.Banner(false);
	}
	
	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath,false);
	}
	
	/// <summary>
	/// Range with int arguments gives 0–100. The first row whose rate is at least the roll wins, so
	/// rates act as cumulative thresholds: with rates 50, 80 and 100, a roll of 65 returns 1. If no
	/// rate reaches the roll, row 0 is returned.
	/// </summary>
	public int RandomAward()
	{
		 float roll = UnityEngine.Random.Range(0, 101);


		 
		for(int j=0;j<TableSpreeList.inst.list.Count;j++)
		{
			if(roll<=TableSpreeList.inst.list[j].rate)
			{
				return j;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Called after the rewarded video; it clears the pending ad type and grants the award chosen
	/// when the window was shown.
	/// </summary>
	public void AdsCallBack()
	{
		Cache.instance.adsType=Cache.AdsType.Null;

		GetAward(awardIndex);
		Hide();
	}
	
	public override void DoPauseKey()
	{
		if(!isClose)
		{
			isClose = true;
			UIUtils.CloseWindows(Ts,this,Shadow2, null);
		}
	}
}
