/*
 * Keeps the state of the tutorial guide: which guide and step are running, which guides have
 * already fired, and which objects accept input. Init groups the guide table rows by id into
 * ordered step lists, restores the saved position, and installs input hooks and event listeners.
 * Game events become trigger checks passed to GuideTrigger, and each step is run by GuideHandler.
 * ToNext advances the step index and stops the guide once no step exists there. Init must run
 * before any other call, since it creates the dictionaries, the handler and the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr : SingerObject<GuideMgr>
{
    /// <summary>
    /// A guide is active only while curGuideId is positive; StopGuide sets it to 0.
    /// </summary>
    public bool IsGuiding { get { return curGuideId > 0; } }

    public const string OnCombineThing = "OnCombineThing";

    public const string OnUpgradeAndClose = "OnClosePage_NewRole";

    /// <summary>
    /// 在角色进入战斗前会做的操作，目前包含：将新生成的角色数据加入最后队列，以及缩放
    /// </summary>
    public const string OnActorEnterBattle = "OnActorEnterBattle";
    public const string OnEnterBossBattle = "OnEnterBossBattle";
    public const string OnEndBossBattle = "OnEndBossBattle";
    public const string OnEndBossBattleUnOpenWin = "OnEndBossBattleUnOpenWin";
    public const string OnSliderEnd = "OnSliderEnd";

    /// <summary>
    /// When true, each guide starts at most once and the set of started guides is persisted under
    /// guideStatusKey.
    /// </summary>
    private bool isTriggerOnce = true;

    /// <summary>
    /// Objects the player may interact with during the current step; the input filter set up in
    /// Init rejects all others while guiding.
    /// </summary>
    public GameObject guildingGo;
    public GameObject guildingGo2;

    /// <summary>
    /// 正在进行的步骤id
    /// </summary>
    public int curGuideId;

    /// <summary>
    /// Zero-based index into the running guide's step list.
    /// </summary>
    public int curStep;

    /// <summary>
    /// 引导步骤情况
    /// </summary>
    public Dictionary<int, Guide> guides;


    /// <summary>
    /// 引导使用的窗口合集
    /// </summary>
    public Dictionary<string, Window> guideWindows;

    /// <summary>
    /// Maps guide id to 1 once that guide has started and 0 otherwise; it stays null when
    /// isTriggerOnce is false.
    /// </summary>
    private Dictionary<int, int>guideStatus;

    string guideStatusKey = "guideStatus";

    GuideHandler handler;

   

    GuideTrigger trigger;

    bool isInit = false;
    
	public void Init(bool _isTriggerOnce = true)
	 {   if(isInit)return;

         isTriggerOnce = _isTriggerOnce;

		 isInit = true;
        guides = new Dictionary<int, Guide>();

        initGuideWindow();

        // Rows sharing an id form one guide, and their table order is the step order, so the third
        // row with id 3 is step 2.
        TableGuideList.inst.list.ListDoSomething((tg, ind) =>
        {
            if (!guides.ContainsKey(tg.id))
            {
                guides[tg.id] = new Guide();
                guides[tg.id].steps = new List<TableGuide>();
            }

            guides[tg.id].steps.Add(tg);
        });

        if (isTriggerOnce)
        {
            guideStatus = UtilsTableData.GetIntIntDatasFromCache(guideStatusKey);

            // Guides without a saved entry default to 0, meaning not yet started.
            guides.DicDoSomething((k, v) => {

                if (!guideStatus.ContainsKey(k))
                {
                    guideStatus[k] = 0;
                }

            });
        }


        handler = new GuideHandler(this);

        trigger = new GuideTrigger(this);

        // PlayerPrefs.GetInt gives 0 for a missing key, so a first run starts with no active
        // guide.
        curGuideId = PlayerPrefs.GetInt(SAVE_KEY_ID);
        curStep = PlayerPrefs.GetInt(SAVE_KEY_STEP);

   UtilsNGUI.CanControl =  (_go) =>
         {
             // While guiding, only the current target objects accept input; otherwise everything
             // does.
             return !IsGuiding || _go == guildingGo || _go == guildingGo2;
         };

        UtilsNGUI.OnClickGo = (_go) =>
        {
            if (IsGuiding)
            {
                // A click on the primary target advances according to the current step's handle
                // type; clicks on guildingGo2 pass the filter but are not dispatched here.
                if (guildingGo == _go)
                {
                    TableGuide tg = GetGuideStep(curGuideId, curStep);

                    if (tg != null)
                    {
                        GuideType.HandleType handleType = (GuideType.HandleType)tg.handle_type;

                        trigger.HandleTrigger(handleType);
                    }
                }
            }
        };

        // Closing the talk window and clicking the guide text both advance one step.
        SingerObject<EventDispatcher>.inst.AddEvent(TalkWindow.TalkWindowHideEvent, (param) =>
                {
                        ToNext();
                });

        SingerObject<EventDispatcher>.inst.AddEvent(UI_Guide.GuideTxtClickEvent, (param) =>
           {
               ToNext();
           });

        SingerObject<EventDispatcher>.inst.AddEvent(OnActorEnterBattle, (param) =>
        {
            // Event parameters are turned into text so they can be compared with the table's
            // trigger values.
            CheckTriggerGuide(GuideType.TriggerType.EnterBattle, string.Empty + param, string.Empty);
        });

        SingerObject<EventDispatcher>.inst.AddEvent(OnEnterBossBattle, (param) =>
        {
            CheckTriggerGuide(GuideType.TriggerType.EnterBossBattle, string.Empty + param, string.Empty);
        });

        SingerObject<EventDispatcher>.inst.AddEvent(OnEndBossBattle, (param) =>
        {
            CheckTriggerGuide(GuideType.TriggerType.CrossBossBattle, string.Empty + param, string.Empty);
        });

        SingerObject<EventDispatcher>.inst.AddEvent(OnCombineThing, (param) =>
        {
            CheckTriggerGuide(GuideType.TriggerType.CombineSuccess, string.Empty + param, string.Empty);
        });

        SingerObject<EventDispatcher>.inst.AddEvent(OnSliderEnd, (param) =>
        {
            CheckTriggerGuide(GuideType.TriggerType.SliderEnd, string.Empty + param, string.Empty);
        });

        SingerObject<EventDispatcher>.inst.AddEvent(OnUpgradeAndClose, (param) =>
        {
            // The parameter must be an object array whose first element is the level as an int; it
            // is turned into a scene level before being compared.
            object[] paramArray = (object[])param;

            //等级
            int lvl = (int)paramArray[0];

            lvl = SceneThingManager.inst.LvlToSceneLvl(lvl);

            GuideMgr.inst.CheckTriggerGuide(GuideType.TriggerType.UpgradeLvl, string.Empty + lvl, string.Empty);
        });
    }

    /// <summary>
    /// 停止引导
    /// </summary>
    public void StopGuide()
    {
        curGuideId = 0;

        if (SingerObject<WindowManager>.inst.IsWindowShowing<UI_Guide>())
        {
            UI_Guide.inst.Hide();
        }
    }


    /// <summary>
    /// 隐藏引导的窗口自身（非精灵）
    /// </summary>
    public void HideGuideWindow()
    {
        if (SingerObject<WindowManager>.inst.IsWindowShowing<UI_Guide>())
        {
            UI_Guide.inst.HideElement();
            UI_Guide.inst.Hide();
        }   
    }

    /// <summary>
    /// 检查是否继续引导
    /// 发生在游戏开始时使用
    /// </summary>
    public void CheckContinueGuide()
    {
        if (IsGuiding)
        {
            TableGuide tg = GetCurGuide();

            if (tg==null)
            {
                StopGuide();
                return;
            }

            // Resuming does not restart at the saved step; it jumps to that step's breakBack
            // index.
            curStep = tg.breakBack;

            StartGuide();
        }
    }

    /// <summary>
    /// 获得正在进行的步骤
    /// </summary>
    /// <returns></returns>
    public TableGuide GetCurGuide()
    {
        if (IsGuiding)
        {
            return GetGuideStep(curGuideId, curStep);
        }

        return null;
    }

    public GuideType.HandleType GetCurGuideType()
    {
        TableGuide tg = GetCurGuide();

        if (tg == null)
        {
            return GuideType.HandleType.None;
        }
        else {
            return (GuideType.HandleType)tg.handle_type;
        }
    }

    public bool IsTrigged(int guideId)
    {
        // The && stops the check when isTriggerOnce is false, so the null guideStatus is never
        // read and every guide counts as not yet started.
        return isTriggerOnce && guideStatus.GetByKey(guideId) == 1;
    }

    public void TokenTrigged(int guideId)
    {
        if (isTriggerOnce && guideStatus != null)
        {
            guideStatus[guideId] = 1;
            // The whole status map is saved again each time a guide is marked as started.
            UtilsTableData.SaveDatas<int, int>(guideStatusKey, guideStatus);
        }
    }


    public void CheckTriggerGuide(GuideType.TriggerType tt, string t1 = "", string t2 = "")
    {
        if(trigger!=null) trigger.CheckTriggerGuide(tt, t1, t2);
    }


    public void CheckToNext()
    {
        if (IsGuiding) ToNext();
    }

    public void StartGuide(int gId,int step)
    {
        curGuideId = gId;
        curStep = step;
        StartGuide();   
    }

    /// <summary>
    /// Without an argument it runs the step at the current position.
    /// </summary>
    void StartGuide( TableGuide gstep=null)
    {
        if (gstep == null)
        {
            gstep = GetGuideStep(curGuideId, curStep);
        }

        // A missing step ends the guide, and so does the guide with id 2 when the player is VIP.
        if (gstep == null || (gstep.id == 2 &&  SingerObject<PlayerInfo>.inst.IsVip)) StopGuide();
        else
            handler.HandleGuide(gstep);
        
    }

    public TableGuide GetNext()
    {
        return GetGuideStep(curGuideId, curStep + 1);
    }

    public Guide GetGuide(int id)
    {
        return guides.GetByKey(id);
    }

    public TableGuide GetGuideStep(int id,int step)
    {
        Guide g = GetGuide(id);

        if (g == null) return null;

        // Looking up step 2 of guide 3 turns the guide background on, and step 3 turns it off,
        // whatever the reason for the lookup.
        if(id == 3 && step == 2)
        {
            Debug.Log("=====");
            UI_Guide.inst.onShowBg(true);
        }
        if (id == 3 && step == 3)
        {
            UI_Guide.inst.onShowBg(false);
        }
        return g.steps.GetByIndex(step);
    }

    public Window GetGuideWindow(string winName)
    {
        // GuideExtendsWrap.AddGuideWindow runs first, so guideWindows can hold the window by the
        // time it is read below.
        AddGuideWindow(winName);

        if (guideWindows.ContainsKey(winName))
        {
            return guideWindows[winName];
        }

        return null;

    }

    private void AddGuideWindow(string winName)
    {
        GuideExtendsWrap.AddGuideWindow(winName);

        if (guideWindows.ContainsKey(winName))
        {
            ReWindow(guideWindows[winName]);
        }
    }

    void ToNext()
    {
        // The index moves before the lookup, so a null result means the guide's last step has
        // passed and the guide stops.
        curStep++;

        TableGuide tg = GetGuideStep(curGuideId, curStep);

        if (tg == null)
        {
            StopGuide();
        }
        else {
            StartGuide(tg);
        }

    }

    void ReWindow(Window win)
    {
        // A registered window that is not showing gets Hide called on it again.
        if (!win.isShowing)
        {
            win.Hide();
        }
    }

    #region 存储与读取
    /// <summary>
    /// Keys are prefixed with the application's product name.
    /// </summary>
    private string SAVE_KEY_ID { get { return Application.productName + "_GUIDE_ID"; } }
    private string SAVE_KEY_STEP { get { return Application.productName + "_GUIDE_SETP"; } }

    /// <summary>
    /// Only writes the values to PlayerPrefs; callers decide when to save.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt(SAVE_KEY_ID, curGuideId);
        PlayerPrefs.SetInt(SAVE_KEY_STEP, curStep);
    }
    #endregion

    void initGuideWindow()
    {
        guideWindows = new Dictionary<string, Window>();
    }
}
