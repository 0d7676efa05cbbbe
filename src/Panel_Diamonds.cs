/*
 * Shows the diamond shop window. Six purchase buttons pass product indices 0–5 to the payment and
 * purchase managers, and a free button plays a rewarded video that pays a random diamond count.
 * After a video reward, the current time is saved in PlayerPrefs, and CDTimer works out the
 * remaining six-hour cooldown from it. A separate Panel_Diamonds_timer component counts that
 * cooldown down while FixedUpdate copies it to the label, and TimerEndEvent puts the button back
 * in its free state.
 */
using UnityEngine;
using AnyPortrait;

public class Panel_Diamonds : Panel_DiamondsBase
{
	/// <summary>
	/// Single shared instance, created on first use by the inst getter.
	/// </summary>
	static Panel_Diamonds _inst = null;
	
	/// <summary>
	/// Set when a close starts, so DoPauseKey does not close the window a second time; DoShow
	/// clears it.
	/// </summary>
	bool isClose = false;
	
	public Panel_Diamonds_timer videoAdsTimer = null;
	public GameObject videoAdsTimerGO = null;

	/// <summary>
	/// Diamond amount per product index, read by BuyCallBack; indices 0 to 5 match btn1 to btn6.
	/// </summary>
	private int[] _diamonds = new int[]{ 30, 180, 420, 960, 2550, 5700 };
	private float[] _money  =new float[] {0.99f, 4.99f ,9.99f, 19.99f, 49.99f, 99.99f};

	/// <summary>
	/// PlayerPrefs key holding DateTime.Now.Ticks of the last rewarded video, stored as a string.
	/// </summary>
	private string SAVE_KEY = "_videoAds2DiamondTimes";
	/// <summary>
	/// Cooldown length in seconds: 6*60*60 = 21600.
	/// </summary>
	public float MaxCD = (float)(6*60*60);//6h
	
	/// <summary>
	/// True only while CDTimer has found an unexpired cooldown; ChangeTimeLabel updates the label
	/// only then.
	/// </summary>
	bool isTimer = false;

	static string UIPath{ get { return "Page_Diamonds";}}
	
	public static Panel_Diamonds inst
	{
		get
		{
			// The first access loads the page prefab through ResourcesMgr and adds this component
			// to it; later accesses reuse that instance.
			if(_inst == null)
			{
				GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath,true);
				_inst = go.AddComponent<Panel_Diamonds>();
			}
			return _inst;
		}
	}



	protected override void DoInit()
	{
		base.DoInit();

		// Clicking the backdrop closes the window only when UIUtils.CanClose was true at init
		// time.
		if(UIUtils.CanClose)
			Shadow.OnClick=go=>{
				isClose = true;
				UIUtils.CloseWindows(Ts,this,Shadow2, null);
			};
		
		Close.OnClick=go=>{
			isClose = true;
			UIUtils.CloseWindows(Ts,this,Shadow2, null);
		};	

		// Each shop button shows the loading overlay, then gives Pay a callback that processes the
		// purchase at its index (btn1 → 0 … btn6 → 5) and an empty second callback.
		btn1.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(0);
			}, ()=>{
			});
		};
		
		btn2.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(1);
			}, ()=>{
			});	
		};
		btn3.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(2);
			}, ()=>{
			});	
		};	
		
		btn4.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(3);
			}, ()=>{
			});		
		};
		
		btn5.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(4);
			}, ()=>{
			});	
		};
		
		btn6.OnClick=go=>{
			UI_Purchase_Loading.inst.Show();
			SDKManager.Instance.Pay(()=>{
				IAPManager.inst.ProcessPurchase(5);
			}, ()=>{
			});		
		};

		// The free video is offered only outside the cooldown; Diamonds is recorded as the pending
		// ad type before the video starts.
		btn0.OnClick=go=>{
			if(!IsTimimg())
			{
				Cache.instance.adsType=Cache.AdsType.Diamonds;
				Admobs_Manager.instance.ShowRewardBasedVideo();
				AdsManager.Instance.onShowRewardAdtoId("free_video_diamonds");
			}
		};
		// If a cooldown is still running from an earlier session, the countdown restarts with the
		// remaining seconds.
		if(IsTimimg())
		{
			ResetVideoAdsTimer(CDTimer());
		}

		eff.Init();
	}

	
	/// <summary>
	/// Runs each physics step to copy the timer's remaining seconds into the label.
	/// </summary>
	void FixedUpdate()
	{
		ChangeTimeLabel();
	}
	
	protected override void DoShow()
	{
		AdsManager.Instance.onShowBanner();

		isClose = false;
		
		UIUtils.OpenWindows(Ts,this,Shadow2,null);

		SetText(Title.gameObject.GetComponent<UILabel>(),SingerObject<LanguageManager>.inst.GetTxt(Title.key));
	}

	protected override void ReLoad()
	{
		SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath,false);
	}
	
	public override void DoPauseKey()
	{
		if(!isClose)
		{
			isClose = true;
			UIUtils.CloseWindows(Ts,this,Shadow2, null);
		}
	}

	/// <summary>
	/// Saving the current ticks starts a new cooldown, so CDTimer then returns nearly the full
	/// 21600 seconds; the reward is a rand() diamond count, and the pending ad type is cleared.
	/// </summary>
	public void AdsCallBack()
	{

		string nowTimer = System.DateTime.Now.Ticks + "";
		PlayerPrefs.SetString(SAVE_KEY, nowTimer);		
		
		float cd =CDTimer();
		ResetVideoAdsTimer(cd);
		UI_GetMoney.inst.SetDataAndShow(rand().ToString(), SLongMoneyMgr.MoneyType.Diamond);

		Cache.instance.adsType=Cache.AdsType.Null;

		Hide();
	}

	/// <summary>
	/// Creates the timer GameObject and component only when they are missing, so repeated calls
	/// restart one countdown; OnTimeEnd is reassigned on each call, replacing any earlier handler.
	/// </summary>
	public void ResetVideoAdsTimer(float time)
	{
		if(videoAdsTimerGO==null)
		{
			videoAdsTimerGO = new GameObject("videoAdsTimer");
		}
		
		if(videoAdsTimer==null)
		{
			videoAdsTimer = videoAdsTimerGO.AddComponent<Panel_Diamonds_timer>();
		}
		videoAdsTimer.ResetCD(time);
			
		videoAdsTimer.OnTimeEnd=cd =>{
				TimerEndEvent();
		};
			
	}

	/// <summary>
	/// Returns the seconds left in the cooldown and, as a side effect, switches the free button
	/// between its countdown and free looks. Ticks are 100 ns units, so dividing by 10,000,000
	/// gives seconds: a video watched 2 h ago gives 7200 s and cd = 21600 − 7200 = 14400. A missing
	/// or unparsable key leaves 0 and returns MaxCD.
	/// </summary>
	public float CDTimer()
	{
		float cd = MaxCD;

		
		string savedTicks= PlayerPrefs.GetString(SAVE_KEY,"0");
		long save_long = 0;
		
		long.TryParse(savedTicks, out save_long);	
		
		if(save_long>0 && (System.DateTime.Now.Ticks - save_long) / 10000000f < MaxCD)
		{			
			var diftick = System.DateTime.Now.Ticks - save_long;
			
			//difTick 是一个long类型
			float addSeco = diftick / 10000000f;
			if(addSeco<MaxCD)
			{
				cd = MaxCD-addSeco;
				isTimer=true;
			}
			free_in.SetActive(true);
			cutDownLabel.gameObject.SetActive(true);
			free.SetActive(false);
		}
		else
		{
			isTimer =false;
			SetText(cutDownLabel,"06:00:00");
			free_in.SetActive(false);
			cutDownLabel.gameObject.SetActive(false);
			free.SetActive(true);
		}
		
		return cd;

	}

	/// <summary>
	/// Timing means CDTimer returned less than MaxCD; because it calls CDTimer, it also refreshes
	/// the button state.
	/// </summary>
	public bool IsTimimg()
	{
		bool isTiming=false;
			
		float cd =CDTimer();
		if(cd<MaxCD)
		{
			isTiming=true;
		}
		
		return isTiming;
	}

	/// <summary>
	/// Casting to int drops the fraction, so 14399.7 s is formatted as 14399 s.
	/// </summary>
	public void ChangeTimeLabel()
	{
		if(isTimer && videoAdsTimer!=null && videoAdsTimer.downCd>0 )
		{
			 SetText(cutDownLabel, UtilsTime.GetHHMMSSString((int)videoAdsTimer.downCd));
		}
	}
	
	/// <summary>
	/// Destroy removes only the timer component; once Unity has destroyed it, the field compares
	/// equal to null, so the next ResetVideoAdsTimer adds a new one.
	/// </summary>
	public void TimerEndEvent()
	{
		if(videoAdsTimer!=null)
		{
		
			Destroy(videoAdsTimer);

			isTimer = false;

			SetText(cutDownLabel, "06:00:00");
			free_in.SetActive(false);
			cutDownLabel.gameObject.SetActive(false);
			free.SetActive(true);

		}
	}
	
	
	/// <summary>
	/// id indexes _diamonds, so 2 gives 420; an id outside 0–5 throws IndexOutOfRangeException.
	/// </summary>
	public void BuyCallBack(int id)
	{
		UI_GetMoney.inst.SetDataAndShow(_diamonds[id].ToString(), SLongMoneyMgr.MoneyType.Diamond);
	}
	
	protected override void DoHide()
	{
		base.DoHide();
		SDKManager.Instance.Banner(false);
	}

	/// <summary>
	/// Range(1, 101) on ints yields 1–100, so the buckets give 3 with 45%, 5 with 40%, 7 with 6%,
	/// 10 with 5%, 12 with 2%, and 15 and 20 with 1% each.
	/// </summary>
	public static int rand()
	{
	 int i = UnityEngine.Random.Range(1, 101);
	int Num=0;
			 if (i >0 && i <=45)
			 {
			 	Num= 3;
			 }
			 else if (i > 45 && i <= 85)
			 {
			 	Num= 5;
			 }
			 else if (i > 85 && i <= 91)
			 {
			 	Num= 7;
			 }
			 else if (i > 91 && i <= 96)
			 {
			 	Num= 10;
			 }
			 else if (i > 96 && i <= 98)
			 {
			 	Num= 12;
			 }
			 else if (i > 98 && i <= 99)
			 {
			 	Num= 15;
			 }
			 else if (i > 99 && i <= 100)
			 {
			 	Num= 20;
			 }
			 return Num;
	}	
}

/// <summary>
/// 倒计时脚本
/// </summary>
public class Panel_Diamonds_timer : CutDown
{
	/// <summary>
	/// 加时间
	/// </summary>
	public void AddCD(float _times)
	{
		// A negative remainder is treated as zero before adding, and the sum is capped at 21600
		// seconds; the countdown restarts only if it had stopped.
		if(curSecond < 0) curSecond = 0;
		curSecond += _times;

		curSecond = Mathf.Min(6 * 60 * 60, curSecond);

		if(isStop)
		{
			StartCutDown(curSecond, false);
		}
	}
	/// <summary>
	/// 重置计时
	/// </summary>
	public void ResetCD(float _times)
	{
		// Replaces the remaining time, capped at 21600 seconds, and always restarts the countdown.
		curSecond = Mathf.Min(6 * 60 * 60, _times);

		StartCutDown(curSecond, false);
	}

	/// <summary>
	/// Exposes the remaining seconds kept by CutDown.
	/// </summary>
	public float downCd
	{
		get{
			return curSecond;
		}
	}
}
