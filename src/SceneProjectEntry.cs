/*
 * Sets up and tears down the game scene's state: DoInit tunes screen and touch input, publishes
 * this object as the static instance, initializes the game's managers and wires their callbacks,
 * then asks LoadingMgr to start the EnterGame load. LoadEvent is the coroutine handed to
 * LoadingMgr; it initializes further managers in stages, reports progress and finally calls
 * DoComplected. The EnterGame completion callback starts the game, shows the main window, runs
 * first-launch or continue-guide logic and only then enables saving. FirstInit seeds starting
 * currency and the setup time, and DoSave persists each manager in turn.
 */
using System;
using UnityEngine;
using System.Collections;

public class SceneProjectEntry : ProjectEntry
{
	static private SceneProjectEntry _inst;
	static public SceneProjectEntry inst
	{
		get { return _inst; }
	}

	static public GameSettingInfo gameSetting;

	bool canSave=false;

	public GameState game;

	[Header("禁用教程(unity编辑器才有效)")]
	public bool UnUseGuide_Editor;

	public long setupTime;
	
	public override bool IsGuiding
	{
		get 
		{
			return SingerObject<GuideMgr>.inst.IsGuiding;
		}
	}

    protected override void DoInit()
	{
        // A value of -1 is Unity's never-sleep setting, so the screen does not dim during play.
        Screen.sleepTimeout = -1;

		game = UtilsGameObject.MayComponent<GameState>(gameObject);
		
		// The delegate reports the private flag, which stays false until the EnterGame load
		// completes.
		CanSave = () => 
		{
			return canSave;
		};

		//同一时间只能点击一个点
		Camera cmaUi = SingerObject<UIManager>.inst.GetUICamera();
        if(cmaUi != null)
        {
            UICamera nUic = cmaUi.gameObject.GetComponent<UICamera>();
            if (nUic != null)
            {
				nUic.allowMultiTouch = false;
            }
        }
		
		// The instance is assigned before base.DoInit, so code reached from it can already read
		// inst.
		_inst = this;
		base.DoInit();
		
		// Only the first settings entry is used; LoadEvent and FirstInit read offline time and
		// starting amounts from it.
		gameSetting = GameSettingInfoList.inst.list[0];
		//关卡解锁模式
		SingerObject<LevelUnlockMgr>.inst.Init();
		//任务自动领取
		SingerObject<TaskManager>.inst.AutoGetAward = false;
		SingerObject<GetMoneyMgr>.inst.Init();
		SingerObject<SLongMoneyMgr>.inst.Init();

		//大地图解锁模式
		SingerObject<AwardPlaneMgr>.inst.Init();
		
		SingerObject<GuideMgr>.inst.Init(true);
		
		SingerObject<PlayerInfo>.inst.Init();
		SingerObject<Admob_BtnShowRule>.inst.Init();

		//游戏定时提示
		SingerObject<GameNotifyMgr>.inst.Init();

		//游戏第一次运行时间
		setupTime = long.Parse(PlayerPrefs.GetString("SetupTime","0"));

		//转钱业务解锁
		SingerObject<EarningsKindMgr>.inst.IsUnlockFunction = (EarningsKindMgr.EarningsKindType ty) =>
			SingerObject<SceneThingManager>.inst.IsUnlockBigMap((SceneThingManager.BigMapType)ty);

		//商店
		SingerObject<SceneBuyManager>.inst.Init();

		// Changes are routed by sign: val = -50 becomes UseMoney("50"), while val = 0 also goes to
		// UseMoney as "0".
		SingerObject<MoneyMgr>.inst.OnMoneyChange = (MoneyMgr.MoneyType type, int val)=>
		{
			if(val>0)
				SingerObject<SLongMoneyMgr>.inst.AddMoney(""+val, (SLongMoneyMgr.MoneyType)type);
			else
				SingerObject<SLongMoneyMgr>.inst.UseMoney("" + (-val), (SLongMoneyMgr.MoneyType)type);
		};
		
		// Calling LoadEvent() only builds the enumerator; nothing in it runs until LoadingMgr
		// drives it.
		SingerObject<LoadingMgr>.inst.LoadEvent = LoadEvent();
		SingerObject<LoadingMgr>.inst.OnComplected = 
			(LoadingMgr.LoadType _type) =>
		{
			if (_type == LoadingMgr.LoadType.EnterGame)
			{
				//游戏开始初始化
				game.StartGame();
				
				//显示主窗口
				GameWindow.inst.Show();
				
				//游戏中弹框
				SingerObject<SceneMessageManager>.inst.Init();

				// The key is prefixed with the product name, and a missing key reads as 0, meaning
				// first launch.
				bool isFirstOpen = PlayerPrefs.GetInt(Application.productName + "_firstOpenGame", 0) == 0;
				if (isFirstOpen) 
				{
					//app第一次运行时，触发第一次进入游戏的引导
					SingerObject<GuideMgr>.inst.CheckTriggerGuide(GuideType.TriggerType.FirstEnterGame, "", "");
					PlayerPrefs.SetInt(Application.productName + "_firstOpenGame", 1);
				}
				else
				{
					// Later launches defer the continue-guide check by one frame.
					StartCoroutine(WaitCheckGuide());
				}

				// Saving opens only once entering the game has fully finished.
				canSave = true;
			}
		};

		SingerObject<LoadingMgr>.inst.StartLoading(LoadingMgr.LoadType.EnterGame);
	}

	IEnumerator WaitCheckGuide()
	{
		yield return null;
		//根据数据检查是否触发继续引导
		SingerObject<GuideMgr>.inst.CheckContinueGuide();
	}

	IEnumerator LoadEvent()
	{
		yield return null;
		//----------------------------------------------
		
		SingerObject<SLongUnitTransform>.inst.init(SLongUnitTransform.TransformType.Six);
		
		//预加载技能表
		var sks = TableSkillList.inst.list;
		// Progress steps through 10, 35, 55, 80, 90 and 100, with six 0.3 s waits, so loading
		// takes at least 1.8 s.
		SingerObject<LoadingMgr>.inst.SetLoadingProgress(10);
		
		yield return new WaitForSeconds(0.3f);
		
		//预加载物件表
		var ts = TableThingList.inst.list;
		SingerObject<LoadingMgr>.inst.SetLoadingProgress(35);
		
		yield return new WaitForSeconds(0.3f);
		
		//场景物体管理器初始化
		SingerObject<SceneThingManager>.inst.Init();
		
		//物件组合数据
		SingerObject<CombineThingDataManager>.inst.Init();
		
		SingerObject<LoadingMgr>.inst.SetLoadingProgress(55);
		
		//离线收益
		SingerObject<OffLineMoneyMgr>.inst.Init(gameSetting.offline_time);
		
		yield return new WaitForSeconds(0.3f);
		
		//战斗系统
		SingerObject<BattleWrap>.inst.Init(game);
		
		GameWindow gw = GameWindow.inst;
		
		BossWarningDialog bw = BossWarningDialog.inst;
		// The boss warning dialog starts hidden.
		UtilsGameObject.SetActive(bw, false);
		
		SingerObject<LoadingMgr>.inst.SetLoadingProgress(80);
		
		yield return new WaitForSeconds(0.3f);
		
		//语言管理器初始化
		SingerObject<LanguageManager>.inst.Init();
		
		LoadEff();

        SingerObject<LoadingMgr>.inst.SetLoadingProgress(90);
		
		yield return new WaitForSeconds(0.3f);
		
		//播放背景音乐
		SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM1);
		
		//image cache
		SingerObject<PictureCache>.inst.Init();
		
		SingerObject<LoadingMgr>.inst.SetLoadingProgress(100);
		
		yield return new WaitForSeconds(0.3f);
		
		//载入完毕
		SingerObject<LoadingMgr>.inst.DoComplected();
	}

	void LoadEff()
	{
		SingerObject<EffectMgr>.inst.Init();
	}

	protected override void FirstInit()
	{
		base.FirstInit();
		
		//生成默认资源
		SingerObject<SLongMoneyMgr>.inst.AddMoney("" + gameSetting.startCoins, SLongMoneyMgr.MoneyType.Money1);
		SingerObject<SLongMoneyMgr>.inst.AddMoney("" + gameSetting.startDiamonds, SLongMoneyMgr.MoneyType.Diamond);
		
		SingerObject<PlayerInfo>.inst.SetRandomName();
		
		//设置第一次开始游戏时间
		setupTime = UtilsTime.GetNowSecond();
		// PlayerPrefs has no long type, so the seconds value is stored as a string and parsed back
		// in DoInit.
		PlayerPrefs.SetString("SetupTime", setupTime.ToString());
	}

	protected override void DoSave()
	{
		// An exception from any save is logged, and the saves after it in this list are skipped.
		try
		{
			base.DoSave();
			
			SingerObject<SLongMoneyMgr>.inst.Save();
			SingerObject<SceneThingManager>.inst.Save();
			SingerObject<BuffMgr>.inst.Save();
			SingerObject<SceneBuyManager>.inst.Save();
			SingerObject<AwardPlaneMgr>.inst.Save();
			SingerObject<OffLineMoneyMgr>.inst.Save();
			SingerObject<Admob_BtnShowRule>.inst.Save();
			SingerObject<GuideMgr>.inst.Save();
			SingerObject<PlayerInfo>.inst.Save();
			SingerObject<BattleWrap>.inst.Save();
			
			SingerObject<PictureCache>.inst.Save();
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
	}

	/// <summary>
	/// Public entry point to the protected DoSave.
	/// </summary>
	public void SaveGame()
	{
		DoSave();
	}
}
