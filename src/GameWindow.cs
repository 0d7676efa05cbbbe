/*
 * Runs the main game screen: a lazily created singleton window whose DoInit registers handlers
 * with the shared battle, drag, scene-thing, money, window, buff and award managers, and whose
 * DoShow enters the current map's battle and refreshes every UI block. actorView items are scene
 * slots and battleView items are battle platform slots, both addressed by position index. Most
 * manager events become FreshActor, ResetPos and ResetUnDragDisplay calls on those indices. The
 * openings and backings lists mark slots that are still animating, and the drag predicate refuses
 * them until the egg timer or the return-home effect removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class is not partial, so buttons, labels, views, position managers, isTop, SetText and
/// SetOnClick, which are used here but not declared here, come from GameWindowBase.
/// </summary>
public class GameWindow : GameWindowBase
{
   
    
    
    
    #region 初始化
    /// <summary>
    /// Backing field for inst; it stays null until the first read of inst creates the component.
    /// </summary>
    private static GameWindow _inst;

    private Dictionary<int, GameObject> sceneList;
    /// <summary>
    /// Running counter for actorView item creation: the k-th item initialised gets drag.intData and
    /// ani.intData equal to k. initView resets it to 0.
    /// </summary>
    private int curActorInd;
    /// <summary>
    /// Seconds a dropped item takes to tween back to a slot position.
    /// </summary>
    private const float tweenTransformDuration = 0.3f;
    /// <summary>
    /// Interstitial-ad gate consulted by btnBehaviour on most button clicks. initManager configures
    /// it.
    /// </summary>
    private InsertAdsShowRule insertRule;
    /// <summary>
    /// Sorting order given to topPanel while a listed full-screen window is on top. This class only
    /// reads it, so it holds its default of 0.
    /// </summary>
    private int topDefaultSort;
    private AutoOpenCtrl autoOpenCtrl;
    /// <summary>
    /// True while the timed money-award chest plays its open animation. It blocks a second click
    /// until the delayed reward runs.
    /// </summary>
    private bool isOpening;
    private List<BattleInfo> battleActors = new List<BattleInfo>();
    /// <summary>
    /// Sorting order for topPanel while this window or a non-full-screen window is on top.
    /// </summary>
    private int topTopSort = 20;
    /// <summary>
    /// String compared with the click-attack reward, so a reward of "0" produces no effect or
    /// money.
    /// </summary>
    private string zero = "0";
    /// <summary>
    /// Added to the platform depth of battle-slot animations, so a platform depth of 40 draws the
    /// actor at 11.
    /// </summary>
    private int battleDepth = -29;
    /// <summary>
    /// Offset given to every drag component and subtracted before the nearest-slot lookup. Being a
    /// zero vector, it leaves positions unchanged.
    /// </summary>
    private Vector3 offsetDrag = new Vector3(0f, 0f);
    /// <summary>
    /// Added to the local position of both idle-hint endpoints. A slot at local (100, 200) places
    /// the hint at (120, 160).
    /// </summary>
    private Vector3 offsetPosManager = new Vector3(20f, -40f);
    /// <summary>
    /// Search radius passed to GetNearPosIndex when deciding which slot a drop lands on.
    /// </summary>
    private int offsetCheck = 60;
    /// <summary>
    /// Maps each tween-back to the slot index it last moved. The finish handler is attached once
    /// per tween, and it reads this map to restore that slot's overlay.
    /// </summary>
    private Dictionary<UITweener, int> posTwes = new Dictionary<UITweener, int>();
    /// <summary>
    /// Slots whose thing is flying home from the battle platform. They cannot be dragged until
    /// ReturnHomeMgr reports the arrival.
    /// </summary>
    private List<int> backings = new List<int>();
    /// <summary>
    /// Slots whose egg is playing its open animation. They cannot be dragged until the animation
    /// finishes or the countdown in initOpenEgg expires.
    /// </summary>
    private List<int> openings = new List<int>();

    /// <summary>
    /// Resource path shared by inst and ReLoad.
    /// </summary>
    private static string UIPath { get { return "GameWindow"; } }

    public static GameWindow inst
    {
        // The first access loads the prefab through ResourcesMgr and adds this component to it.
        // Later accesses return the same instance.
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<GameWindow>();
            }
            return _inst;
        }
    }


    /// <summary>
    /// Requests ads and hooks the ranking callback before base.DoInit. It then wires every
    /// subsystem. The init steps mostly register callbacks, and the views are filled later when
    /// DoShow calls SetData.
    /// </summary>
    protected override void DoInit()
    {
        SingerMonoObject<SoundMgr>.inst.IsOpenBGM = SingerMonoObject<SoundMgr>.inst.IsOpenBGM;
        SingerMonoObject<SoundMgr>.inst.IsOpenSe = SingerMonoObject<SoundMgr>.inst.IsOpenSe;
        Admobs_Manager.instance.RequestInterstitial();
        Admobs_Manager.instance.RequestRewardBasedVideo();
        // The ranking panel opens only when no guide is running, this window is on top and the
        // freshly parsed ranking list has at least one entry.
        Common_Callback.instance.OnRankinglistCallback = () =>
        {
            Tools_JsonUtility.instance.GetJsonInfo();
            Tools_JsonUtility.instance.GetOwnJsonInfo();
            if (SceneProjectEntry.inst.IsGuiding == false && isTop && Tools_JsonUtility.instance.GetRankingListInfo.rankingLists.Count > 0)
            {
                Panel_Rank.inst.Show();
                
                
            }
           
        };
        base.DoInit();
        initManager();
        initDrag();
        initEff();
        initView();
        initBattle();
        initSceneManager();
        initBuff();
        initBtn();
        initShowVipCd();
        initIdleComponent();
        initUnlockFunc();
        initCheckRp();
        initOpenEgg();
    }

    /// <summary>
    /// Sprite-name prefix for the quick-buy button. Quick-buy level 3 selects sprite "role_3".
    /// </summary>
    private string spPrevActor = "role_";

    /// <summary>
    /// Shows the quick-buy level sprite and the formatted price. It runs on show and each time
    /// QuickBuyMgr raises OnQuickBuyMoneyChange.
    /// </summary>
    void FreshQbuyBtn()
    {
        UtilsNGUI.SetSprite(btn_qBuy, spPrevActor + SingerObject<QuickBuyMgr>.inst.GetQuickBuyLvl());
        UtilsNGUI.SetText(txt_qBuy, SingerObject<SLongUnitTransform>.inst.Transform(SingerObject<QuickBuyMgr>.inst.GetQuickBuyMoney()));
    }

    void AdaptIphoneXScreen()
    {
        // Three portrait resolutions (height by width) move the money and time buttons down to y =
        // -60. All other screens use -10. Both branches set y explicitly, so a later show always
        // lands on the right value.
        if ((Screen.height== 1792 && Screen.width == 828) || (Screen.height == 2688 && Screen.width == 1242) || (Screen.height== 2436 && Screen.width == 1125))
        {
            Vector3 localPosition = btn_money2.transform.localPosition;
            localPosition.y = -60;
            btn_money2.transform.localPosition = localPosition;

            localPosition = btn_time.transform.localPosition;
            localPosition.y = -60;
            btn_time.transform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition = btn_money2.transform.localPosition;
            localPosition.y = -10;
            btn_money2.transform.localPosition = localPosition;

            localPosition = btn_time.transform.localPosition;
            localPosition.y = -10;
            btn_time.transform.localPosition = localPosition;
        }

    }

    /// <summary>
    /// GameSceneMgr is initialised and the battle entered first, so that the fresh calls below read
    /// a current map, scene and battle.
    /// </summary>
    protected override void DoShow()
    {
       
        SingerObject<GameSceneMgr>.inst.Init();
        SingerMonoObject<BattleMgr>.inst.EnterBattle((int)SingerObject<GameSceneMgr>.inst.curMap, -1, false, BattleMgr.BattleType.Normal);

        AdaptIphoneXScreen();
        
        FreshPlayerIcon();
        FreshScene();

        FreshBattle();
        FreshMoney();
        FreshLockUI();
        FreshVIPBtn();
        FreshCoinRate();
        ResetIdleComponent();
        
        
        
        
        
        // The offline-earnings check starts 0.2 s later through WaitToDo. Its CanShow predicate
        // suppresses the popup during boss battles.
        StartCoroutine(WaitToDo(() =>
        {
            SingerMonoObject<OffLineCheckComponent>.inst.CanShow = () => { return SingerMonoObject<BattleMgr>.inst.IsBossBattle() == false; };
            SingerMonoObject<OffLineCheckComponent>.inst.StartCheck(EarningsKindMgr.EarningsKindType.Max);
        }));
        
        FreshQbuyBtn();
        // The timed money chest is hidden on every show. It returns only when TimeAwardNewManager
        // raises OnAwardMoneyTimeEnd.
        UtilsGameObject.SetActive(btn_moneyAward, false);
        
        

    }

    /// <summary>
    /// Writes the coin multiplier, attack-speed multiplier and boss-time label. The ".00" format
    /// drops a leading zero, so 1.5 shows "1.50" and 0.5 shows ".50". A BossTime skill level of 2
    /// shows "7" followed by the translated "min".
    /// </summary>
    private void FreshCoinRate()
    {
        
        UtilsNGUI.SetText(lab_buffTime, SingerObject<LanguageManager>.inst.GetTxt("coins x") + SingerObject<GameSceneMgr>.inst.GetMoneyRate().ToString(".00"));
        UtilsNGUI.SetText(lab_speedBuffTime, SingerObject<LanguageManager>.inst.GetTxt("speed x") + SingerObject<AttackSpeedManager>.inst.curSpeed.ToString(".00"));
        UtilsNGUI.SetText(lab_defenseBuffTime, (Prince.Instance._skillManager.GetSkillLevel(SkillMgr.SkillType.BossTime) + 5) + SingerObject<LanguageManager>.inst.GetTxt("min"));


        freshMoneyPerSecond();
    }

    private void freshMoneyPerSecond()
    {
        // At speed exactly 1 the raw per-second income is shown. Otherwise it is scaled, so "100"
        // at speed 1.5 is displayed as 150 after unit formatting.
        if(SingerObject<AttackSpeedManager>.inst.curSpeed == 1)
            SetText(lab_moneyPerS, SingerObject<SLongUnitTransform>.inst.Transform(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond()));
        else
            SetText(lab_moneyPerS, SingerObject<SLongUnitTransform>.inst.Transform(SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(),SingerObject<AttackSpeedManager>.inst.curSpeed)));
    }

    /// <summary>
    /// Rebinds battle slots to the current fighter list, updates the enemy HP bar and hides lock
    /// overlays instantly (false means no fade).
    /// </summary>
    public void FreshBattle()
    {
        
        battleView.SetData<BattleInfo>(SingerMonoObject<BattleMgr>.inst.curFigther);
        freshBossHp();
       
        initLockBattleGrid(false);

    }

    /// <summary>
    /// The second player button is hidden whenever iconpath is null.
    /// </summary>
    private void FreshPlayerIcon()
    {
        if (iconpath == null)
            UtilsGameObject.SetActive(btn_player2, false);
    }

    /// <summary>
    /// Cancels any drag and rebinds every scene slot to the current map and scene's thing list. It
    /// updates the grid for the battle level and the grid unlock level, then clears all combine
    /// highlights and effects.
    /// </summary>
    private void FreshScene()
    {
        UtilsGameObject.SetActive(maskGo, false);
        SingerObject<DragMgr>.inst.curDrag = null;
        actorView.SetData<int>(SingerObject<SceneThingManager>.inst.GetThingsByType(SingerObject<GameSceneMgr>.inst.curMap, SingerObject<GameSceneMgr>.inst.curScene));
        sceneType.SetType(SingerMonoObject<BattleMgr>.inst.curBattle.lvl, SingerObject<GameSceneMgr>.inst.GetGridUnlockLvl());
       
        
        
        
        HideCanCombineEff();
        SingerObject<CombineManager>.inst.RemoveAllEff();
    }

    /// <summary>
    /// Unlike FreshScene, it rebinds slots only if a drag was in progress. Rebinding redisplays the
    /// dragged item at its slot.
    /// </summary>
    public void ResetDragger()
    {
        UtilsGameObject.SetActive(maskGo, false);
        if (SingerObject<DragMgr>.inst.curDrag != null)
        {
            SingerObject<DragMgr>.inst.curDrag = null;
            actorView.SetData<int>(SingerObject<SceneThingManager>.inst.GetThingsByType(SingerObject<GameSceneMgr>.inst.curMap, SingerObject<GameSceneMgr>.inst.curScene));
        }
        HideCanCombineEff();
    }

    /// <summary>
    /// Money strings last read by FreshMoney. They are kept so the number tweens start from the
    /// displayed value.
    /// </summary>
    string tempMoney1, tempMoney2, iconpath;

    /// <summary>
    /// Scene slots take their level from GameSceneMgr and leave the opening and backing sets, which
    /// makes them draggable again. Battle slots take the fighter's id, or 0 when the slot has no
    /// fighter.
    /// </summary>
    private void FreshActor(int ind,bool isScene = true)
    {
        if (isScene)
        {
            ListItem it = actorView.GetListItem(ind);

            FreshActor(it, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(ind), ind,isScene);
            
            RemoveFromOpening(ind);
            RemoveFromBacking(ind);
        }

        else
        {
            ListItem it = battleView.GetListItem(ind);
            if (SingerMonoObject<BattleMgr>.inst.curFigther[ind] == null)
            {
                FreshActor(it, 0, ind, isScene);
            }
            else
            {
                FreshActor(it, SingerMonoObject<BattleMgr>.inst.curFigther[ind].id, ind, isScene);  
            }
            
        }

       
    }
    private void FreshActor(ListItem it, int id, int ind,bool isScene = true)
    {
        // Any exception, such as a null item or missing "ani", is swallowed, so that slot simply
        // keeps its previous look.
        try
        {
            
            ThingAnimationComponent ani = it.GetCustomObj<ThingAnimationComponent>("ani");

            
            
            ani.ChangeStatus(id);
            // Scene items show whether their slot is fighting. Battle items instead get a depth
            // derived from their platform position.
            if(isScene)
                ani.ToBattle(SingerMonoObject<BattleMgr>.inst.IsInBattle((int)SingerObject<GameSceneMgr>.inst.curScene, ind));
            else
                ani.SetDepth(platformPosManager.GetDepth(ind) + battleDepth);
            
            // Facing comes from the position manager of the view the item belongs to. Right-facing
            // items with id >= 0 are mirrored on X.
            PosMgr _posManager = isScene ? posManager : platformPosManager;
            DirComponent.DirType dir = _posManager.GetDir(ind);
            if(id >= 0)
                ani.transform.localScale = dir == DirComponent.DirType.Right ? new Vector3(-1, 1, 1) : Vector3.one;
        }
        catch (System.Exception ) { }
    }

    /// <summary>
    /// Hides or shows a scene slot. Combining hides the target until CombineManager's OnCombineEnd
    /// shows it again.
    /// </summary>
    private void ShowActor(int ind, bool flag)
    {
        ListItem it = actorView.GetListItem(ind);
        UtilsGameObject.SetActive(it, flag);


    }

    /// <summary>
    /// Moves an item to the world position of slot ind. When no manager is passed it defaults to
    /// the scene posManager.
    /// </summary>
    private void ResetPos(GameObject go, int ind, PosMgr _posManager = null)
    {
        if (_posManager == null)
            _posManager = posManager;

        go.transform.position = _posManager.GetPos(ind);
    }

    private void ResetPos(int ind)
    {
        ListItem it = actorView.GetListItem(ind);
        ResetPos(it.gameObject, ind);
    }

    /// <summary>
    /// Writes the formatted balances and also sets each number tween's current value, so the next
    /// OnMoneyChange animates from here.
    /// </summary>
    private void FreshMoney()
    {
        tempMoney1 = SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Money1);
        tempMoney2 = SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond);
        UtilsNGUI.SetText(lab_money1,SingerObject<SLongUnitTransform>.inst.Transform( tempMoney1));
        UtilsNGUI.SetText(lab_money2,SingerObject<SLongUnitTransform>.inst.Transform(tempMoney2));
        tsn_money1.number = tempMoney1;
        tsn_money2.number = tempMoney2;

    }

    /// <summary>
    /// Applies unlock visibility for every UnlockFunction below Max, then repositions rightGrid
    /// because hidden buttons change its layout. The prince button is refreshed last.
    /// </summary>
    private void FreshLockUI()
    {
        int imax = (int)LevelUnlockMgr.UnlockFunction.Max;
        // ind is assigned from ++i, so ind always equals i on each pass.
        for (int i = 0, ind = 0; i < imax; ind = ++i)
        {
            ShowLockUI((LevelUnlockMgr.UnlockFunction)ind);
        }
        rightGrid.Reposition();
        FreshPrinceBtn();
    }

    private void FreshVIPBtn()
    {
        UtilsGameObject.SetActive(btn_vip, !SingerObject<PlayerInfo>.inst.IsVip);

        rightGrid.Reposition();
    }

    /// <summary>
    /// Once the PlayerPrefs flag reads "true", the skill button stays enabled. Otherwise it is
    /// enabled, and the flag saved, only when the current map's level is above 3. A level-3 boss
    /// win also saves the flag.
    /// </summary>
    private void FreshPrinceBtn()
    {
        
        if (PlayerPrefs.GetString(Prince.IsUnLockPrince,"false").Equals("true"))
        {
            btn_skill.isEnabled = true;
            return;
        }
        btn_skill.isEnabled = false;
        if (SingerMonoObject<BattleMgr>.inst.GetCurLvl((int)SingerObject<GameSceneMgr>.inst.curMap) > 3)
        {
            btn_skill.isEnabled = true;
            PlayerPrefs.SetString(Prince.IsUnLockPrince, "true");
        }
    }

    /// <summary>
    /// Only Rank, Achievement and LuckSpin change anything. Achievement disables its button rather
    /// than hiding it, and the daily button is always shown.
    /// </summary>
    private void ShowLockUI(LevelUnlockMgr.UnlockFunction func)
    {
        bool show = SingerObject<GameSceneMgr>.inst.IsUnlockFunction(func);
        switch (func)
        {
            case LevelUnlockMgr.UnlockFunction.Rank:
                UtilsGameObject.SetActive(btn_rank, show);
                break;
            case LevelUnlockMgr.UnlockFunction.Achievement:
                btn_achievement.isEnabled = show;
                UtilsGameObject.SetActive(btn_daily, true);
                
                break;
            case LevelUnlockMgr.UnlockFunction.LuckSpin:
                UtilsGameObject.SetActive(btn_spin, show);
                UtilsGameObject.SetActive(redPointSpin, show);
                break;
        }
    }

    /// <summary>
    /// Called right after ShowLockUI for newly unlocked functions. It hides the spin and rank icons
    /// so that PlayUnlockFunc's flying copy can activate them when its tween finishes.
    /// </summary>
    private void HideHasActionFuncIcon(LevelUnlockMgr.UnlockFunction _type)
    {
        
        switch (_type)
        {
            case LevelUnlockMgr.UnlockFunction.LuckSpin:
                UtilsGameObject.SetActive(btn_spin, false);
                break;
            case LevelUnlockMgr.UnlockFunction.Rank:
                UtilsGameObject.SetActive(btn_rank, false);
                break;
        }
    }

    #endregion

    #region 解锁功能的动画

    /// <summary>
    /// The flying copies stay hidden until an unlock animation uses them.
    /// </summary>
    void initUnlockFunc()
    {
        UtilsGameObject.SetActive(temp_rank, false);
        UtilsGameObject.SetActive(temp_spin, false);
    }

    /// <summary>
    /// Flies a temporary copy in world space from pos to the real icon's position. On finish it
    /// shows the icon and hides the copy. Any function other than LuckSpin or Rank leaves tp null
    /// and plays nothing.
    /// </summary>
    void PlayUnlockFunc(LevelUnlockMgr.UnlockFunction _type, Vector3 pos)
    {
        TweenPosition tp = null;
        UISprite sp = null;
        switch (_type)
        {
            case LevelUnlockMgr.UnlockFunction.LuckSpin:
                sp = btn_spin;
                tp = temp_spin;
                UtilsGameObject.SetActive(redPointSpin, true);
                break;
            case LevelUnlockMgr.UnlockFunction.Rank:
                sp = btn_rank;
                tp = temp_rank;
                break;
        }
        if (tp != null)
        {
            UtilsGameObject.SetActive(tp, true);
            // The target position is read from the real icon even while that icon is inactive.
            Vector3 endPos = sp.transform.position;
            tp.to = endPos;
            tp.from = pos;
            tp.worldSpace = true;
            UtilsNGUI.SetTweenFinishEvent(tp, (_tw) =>
            {
                UtilsGameObject.SetActive(sp, true);
                UtilsGameObject.SetActive(tp, false);
            });
            UtilsNGUI.PlayTween(tp);
        }
    }

    #endregion

    #region 当前红点逻辑

    /// <summary>
    /// After a 3-second CutDown, the shop red point is set from canShowShopRedP, but only while
    /// this window is on top.
    /// </summary>
    void initCheckRp()
    {
        CutDown cd = gameObject.AddComponent<CutDown>();
        cd.StartCutDown(3, true);
        cd.OnTimeEnd = (_cd) =>
        {
            if (isTop)
                UtilsGameObject.SetActive(redPointShop, canShowShopRedP());
            
           
        };
    }

    #endregion

    #region 开蛋动画

    /// <summary>
    /// Seconds a slot stays in openings after its egg starts opening. initOpenEgg counts it down
    /// one whole second per tick.
    /// </summary>
    private float openSec = 3;

    /// <summary>
    /// cd_opening holds the remaining seconds. cd_opening2 holds the same keys and is only
    /// enumerated, so values in cd_opening can change during the loop without invalidating the
    /// enumeration.
    /// </summary>
    private Dictionary<int, float> cd_opening = new Dictionary<int, float>();
    private Dictionary<int, float> cd_opening2 = new Dictionary<int, float>();

    /// <summary>
    /// Both dictionaries are reset to openSec, so reopening an index restarts its countdown.
    /// </summary>
    private void recordOpen(int ind)
    {
        cd_opening2[ind] = openSec;
        cd_opening[ind] = openSec;
    }

    /// <summary>
    /// Keys that expired this tick. They are removed after enumeration, because removing during
    /// enumeration would throw.
    /// </summary>
    private List<int> cd_delKey = new List<int>();

    /// <summary>
    /// A 1-second CutDown decrements each opening slot. With openSec 3, a slot expires on the third
    /// tick and is dropped from both dictionaries and from openings, which allows dragging even if
    /// the "open" animation never reported completion.
    /// </summary>
    void initOpenEgg()
    {
        CutDown cd = gameObject.AddComponent<CutDown>();
        cd.StartCutDown(1, true);
        cd.OnTimeEnd = (_cd) =>
        {
            cd_delKey.Clear();
            UtilsCollections.DicDoSomething(cd_opening2, (k, v) =>
            {
                try
                {
                    // A key missing from cd_opening throws, the exception is caught, and that key
                    // is skipped.
                    cd_opening[k] -= 1;
                    if (cd_opening[k] <= 0)
                    {
                        cd_delKey.Add(k);
                    
                    }
                }
                catch (System.Exception )
                {
                }
            });

            UtilsCollections.ListDoSomething(cd_delKey, (ke, ind) =>
            {
                if (cd_opening.ContainsKey(ke))
                    cd_opening.Remove(ke);
                if (cd_opening2.ContainsKey(ke))
                    cd_opening2.Remove(ke);
               
                RemoveFromOpening(ke);
                    
               
                
            });
        };
    }

    #endregion

    #region 闲置动画

    /// <summary>
    /// When idleCom fires (it updates only while this window is on top), the first pair of
    /// occupied, non-fighting slots holding the same thing id gets a moving hint between them.
    /// Otherwise the idle timer is re-armed.
    /// </summary>
    void initIdleComponent()
    {
        UtilsGameObject.SetActive(sp_move, false);
        idleCom.CanUpdate = () => { return isTop; };
        idleCom.ExcuteEvent += () =>
        {
            // Each list index is a slot index. Values above 0 mark occupied slots, and negative
            // values are excluded as well.
            List<int> allThings = SingerObject<GameSceneMgr>.inst.GetThingsByType();
            List<int> ret = new List<int>();
            if (allThings != null)
            {
                UtilsCollections.ListDoSomething(allThings, (t, ind) =>
                {
                    if (!SingerMonoObject<BattleMgr>.inst.IsInBattle((int)SingerObject<GameSceneMgr>.inst.curScene, ind) && t > 0)
                    {
                        ret.Add(ind);
                    }
                });
            }

            int iMax = ret.Count;
            // Pairs are checked with i < j in slot order. The first match sets up and plays the
            // hint and returns, so only one hint shows at a time.
            for (int i = 0, imax = iMax - 1; i < imax; i++)
            {
                for (int j = i + 1; j < iMax; j++)
                {
                    if (SingerObject<GameSceneMgr>.inst.GetThingId(ret[i]) == SingerObject<GameSceneMgr>.inst.GetThingId(ret[j]))
                    {
                    
                        UtilsGameObject.SetActive(sp_move, true);
                        // Slot positions are world coordinates. Setting position and then reading
                        // localPosition converts them into tw_move's local space before adding the
                        // offset.
                        Vector3 pos = posManager.GetPos(ret[i]);
                        tw_move.transform.position = pos;
                        tw_move.transform.localPosition += offsetPosManager;
                        tw_move.from = tw_move.transform.localPosition;
                    

                        pos = posManager.GetPos(ret[j]);
                        tw_move.transform.position = pos;
                        tw_move.transform.localPosition += offsetPosManager;
                        tw_move.to = tw_move.transform.localPosition;

                        tw_move.worldSpace = false;

                        UtilsNGUI.PlayTween(tw_move);
                        return;
                    }
                }
            }
            // With no matching pair, the hint is hidden and the idle countdown restarts.
            ResetIdleComponent();
        };
    }

    /// <summary>
    /// Called on clicks, drag start and end, and window changes. Any interaction hides the hint and
    /// restarts the idle countdown.
    /// </summary>
    private void ResetIdleComponent()
    {
        UtilsGameObject.SetActive(sp_move, false);
        idleCom.Reset();
    }


    #endregion

    #region 获取金钱特效

    private void PlayGetMoneyEff(int ind, string money)
    {
        SingerObject<GetMoneyEffectMgr>.inst.PlayEffect(posManager.GetPos(ind), money);
        
    }

    #endregion

    #region 合成的提示

    

    /// <summary>
    /// Clears the combine highlight on every scene item.
    /// </summary>
    private void HideCanCombineEff()
    {
        List<ListItem> ls = actorView.GetLitems();
        
        UtilsCollections.ListDoSomething(ls, (it, _ind) =>
        {
            showCanCombineEff(it, false,_ind);
        });
    }

    /// <summary>
    /// Clears all highlights and then reads the dragged slot's level. Empty or egg slots (level
    /// &lt;= 0) highlight nothing. Otherwise every slot GetLvlThing returns for that level is
    /// highlighted.
    /// </summary>
    private void ShowCanCombineEff(int ind)
    {
        HideCanCombineEff();
        int lv = UtilsCollections.GetByIndex(SingerObject<SceneThingManager>.inst.GetThingsByType(SingerObject<GameSceneMgr>.inst.curMap, SingerObject<GameSceneMgr>.inst.curScene), ind);
        if (lv <= 0)
            return;
        
        List<int> ls = SingerObject<SceneThingManager>.inst.GetLvlThing(SingerObject<GameSceneMgr>.inst.curMap, SingerObject<GameSceneMgr>.inst.curScene,lv,ind);
        
        UtilsCollections.ListDoSomething(ls, (_ind, j) =>
        {
            ListItem it = actorView.GetListItem(_ind);
            showCanCombineEff(it, true,_ind);
        });
    }

    private void showCanCombineEff(ListItem it, bool show, int ind)
    {
        
        if (it != null)
        {
            // Hiding is always applied, but showing is skipped for slots currently in battle.
            if (show && SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, ind))
                return;
            UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("combineEff"), show);
        }
    }
    #endregion

    private void initTopDepth()
    {
        topPanel.sortingOrder = topTopSort;
    }

    /// <summary>
    /// The shop red point needs both an available ad button and the ShopBuyAds function unlocked.
    /// </summary>
    bool canShowShopRedP()
    {
        return SingerObject<Admob_BtnShowRule>.inst.CanShowAdsBtn() && SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.ShopBuyAds);
    }
    #region 初始化各个管理器

    
    
    /// <summary>
    /// Registers event, window, money, skill, ad and timed-award handlers and starts login. Each
    /// registration here is done once, from DoInit.
    /// </summary>
    private void initManager()
    {
        SingerObject<EventDispatcher>.inst.AddEvent(AppconstEventKey.NotifyTaskComplete, new System.Action<object>((obj) =>
        {
            // A completed task lights the task red point only when the Achievement function is
            // unlocked.
            UtilsGameObject.SetActive(redPointTask, SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.Achievement));
            
        }));
        SingerObject<LoginMgr>.inst.Login();
        
        Cache.instance.OnDailyCompleted = () =>
        {
            // The daily red point follows Cache.HaveCompleted every time a daily task completes.
            UtilsGameObject.SetActive(redPointDaily, Cache.instance.HaveCompleted());
        };
        
        SingerObject<EventDispatcher>.inst.AddEvent(AppconstEventKey.LevelUpPrince, new System.Action<object>((obj) =>
        {
            UtilsGameObject.SetActive(redPointPrince,true);
        }));
        
        SingerObject<EventDispatcher>.inst.AddEvent(AppconstEventKey.OnSpinHide, new System.Action<object>((obj) =>
        {
            UtilsGameObject.SetActive(redPointSpin, false);
        }));

        SingerObject<FontMgr>.inst.ChangeAllLabel(gameObject, new List<UILabel>() {lab_money1,lab_money2 });
        // On becoming VIP, fighters are refreshed before FreshBattle so that battleView binds the
        // new fighter list.
        SingerObject<PlayerInfo>.inst.OnBecomeVipEvent = (flag) =>
        {
            FreshScene();
            FreshCoinRate();
            FreshVIPBtn();
            SingerMonoObject<BattleMgr>.inst.VipFreshFigthers();
            FreshBattle();
        };

        // Runs when the top window changes. For another window it applies font tweaks by window
        // type, cancels any drag, and drops topPanel to topDefaultSort if that window is listed as
        // full-screen. Such a window returns before the sort order is restored and the idle timer
        // reset.
        SingerObject<WindowManager>.inst.OnTopWindowChange = (win) =>
        {
            if (win != null && win != this)
            {
                if (SingerObject<WindowManager>.inst.IsWindowTop<Panel_NewRole>())
                {
                    SingerObject<FontMgr>.inst.ChangeAllLabel(win.gameObject, new List<UILabel>() {((Panel_NewRole)win).Level });
                }
                else if (SingerObject<WindowManager>.inst.IsWindowTop<Panel_Award>())
                {
                    SingerObject<FontMgr>.inst.ChangeAllLabel(win.gameObject, new List<UILabel>() { ((Panel_Award)win).Level,((Panel_Award)win).AwardLevel});
                }
                else if (SingerObject<WindowManager>.inst.IsWindowTop<Panel_Fixed>())
                {
                    SingerObject<FontMgr>.inst.ChangeAllLabel(win.gameObject, new List<UILabel>() { ((Panel_Fixed)win).LevelLab });
                }
                else if (SingerObject<WindowManager>.inst.IsWindowTop<Panel_Skill>())
                {
                    UtilsGameObject.SetActive(redPointPrince, false);
                }
                else
                {
                    SingerObject<FontMgr>.inst.ChangeAllLabel(win.gameObject, null);
                }
                ResetDragger();
                
                // The runtime type name is matched against panel_Name in each TableFullScreenList
                // row.
                string winTypeName = win.GetType().ToString();
                for (int i = 0; i < TableFullScreenList.inst.list.Count; i++)
                {
                    if (winTypeName == TableFullScreenList.inst.list[i].panel_Name)
                    {
                        topPanel.sortingOrder = topDefaultSort;
                        return;
                    }
                }
            }
            else if (win == this)
            {
                // isNeedShowVip is set by vipCd when its timer ended while a guide ran or another
                // window was on top. It is consumed once here. A non-VIP player with VIPAutoShow
                // unlocked returns early and skips the red-point refresh below.
                if (SceneProjectEntry.inst.IsGuiding == false && isNeedShowVip)
                {
                    isNeedShowVip = false;
                    if (SingerObject<PlayerInfo>.inst.IsVip==false&&SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.VIPAutoShow ))
                        return;
                }

                bool unlock1 = SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.Achievement);
                UtilsGameObject.SetActive(redPointTask, SingerObject<TaskManager>.inst.HasCanGetAwardTask() && unlock1);
                UtilsGameObject.SetActive(redPointDaily, Cache.instance.HaveCompleted());
                UtilsGameObject.SetActive(redPointShop, canShowShopRedP());
               
                
            }
            topPanel.sortingOrder = topTopSort;
            ResetIdleComponent();
        };

        // Bounces the matching money label and tweens its number to the new balance. Only Money1
        // and Diamond have tweens; for other types tsn stays null and the number tween is skipped.
        SingerObject<SLongMoneyMgr>.inst.OnMoneyChange += (mt, mv) =>
        {
            TweenScale ts = null;
            TweenSLongNumber tsn = null;
            string mond = null;
            switch (mt)
            {
                case SLongMoneyMgr.MoneyType.Money1:
                    ts = ts_money1;
                    tsn = tsn_money1;
                    mond = SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Money1);
                    break;
                case SLongMoneyMgr.MoneyType.Diamond:
                    ts = ts_money2;
                    tsn = tsn_money2;
                    mond = SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Diamond);
                    break;
            }
            UtilsNGUI.PlayTween(ts);
            if (tsn != null)
                tsn.PlayTween(mond);
        };

        // The auto-open controller receives new eggs from OnProduceNewThing.
        autoOpenCtrl = gameObject.AddComponent<AutoOpenCtrl>();
        autoOpenCtrl.Init();

        // Only EarningRate and BossTime upgrades change the displayed rates, so only they refresh
        // the labels.
        UtilsCollections.ListDoSomething(SingerObject<SceneThingManager>.inst.skillManagers, (sm, ind) =>
        {
            sm.OnSkillUpgrade = (st) =>
            {
                if (st == SkillMgr.SkillType.EarningRate || st == SkillMgr.SkillType.BossTime)
                {
                    FreshCoinRate();
                }
            };
        });

        // Rate-based interstitials use the configured interval. They are allowed only when
        // InsertAds is unlocked, no guide is running and the player is not VIP.
        insertRule = new InsertAdsShowRule();
        insertRule.Init(InsertAdsShowRule.ShowType.Rate, SceneProjectEntry.gameSetting.interstitialAds_Time,
            () => {
                return SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.InsertAds)&&!SingerObject<GuideMgr>.inst.IsGuiding&&!SingerObject<PlayerInfo>.inst.IsVip;
            });
        // The two predicates let TimeAwardNewManager check whether the UFO and Spree functions are
        // unlocked.
        SingerMonoObject<TimeAwardNewManager>.inst.Init(() => SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.UFO), () => SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.Spree));
        // If the chest is already visible nothing happens. Otherwise it drops in and isOpening is
        // cleared so it can be clicked.
        SingerMonoObject<TimeAwardNewManager>.inst.OnAwardMoneyTimeEnd = () =>
        {
            if (btn_moneyAward.gameObject.activeSelf)
                return;
                UtilsGameObject.SetActive(btn_moneyAward, true);
                btn_moneyAward.Play("drop");
                isOpening = false;

        };
        // Shows the tip from description row 2 when no guide runs and no boss fight is on. The
        // confirm callback checks both conditions again, because they can change while the tip is
        // open.
        SingerMonoObject<TimeAwardNewManager>.inst.OnAwardPackageTimeEnd = () =>
        {
            if (SceneProjectEntry.inst.IsGuiding == false && !SingerMonoObject<BattleMgr>.inst.IsBossBattle())
            {
                
                TableDescription table_desc = TableDescriptionList.inst.list[2];
                SingerObject<SceneMessageManager>.inst.ShowTip(table_desc, () => 
                {
                    if (SceneProjectEntry.inst.IsGuiding == false && !SingerMonoObject<BattleMgr>.inst.IsBossBattle())
                    {
                        Panel_Fixed.inst.Show();
                    }
                    
                });
            }
                
        };

        // The event payload is a boxed int level, and the cast fails for any other type.
        SingerObject<EventDispatcher>.inst.AddEvent("GetNewThing",(obj) =>
        {
            int lvl = (int) obj;
            SingerObject<CombineDialogManager>.inst.UpdateTimes(lvl);
        });
    }

    #endregion

    #region 战斗

    /// <summary>
    /// The battle is passed through as a parameter so the callback sees the battle that ended, not
    /// whichever battle is current after the delay.
    /// </summary>
    private IEnumerator WaitToDo(float sec, System.Action<BattleCtrl> callBack, BattleCtrl ba)
    {
        yield return new WaitForSeconds(sec);
        UtilsEvent.Excute(callBack, ba);
        yield break;
    }

    /// <summary>
    /// Wires the level bar, boss countdown and enemy zone into BattleWrap, then installs every
    /// BattleMgr callback that keeps the battle view, money and HP bar in sync.
    /// </summary>
    private void initBattle()
    {
        lvlCom.Init();
        bossCd.game = SceneProjectEntry.inst.game;
        SingerObject<BattleWrap>.inst.SetComponent(enemyZone, bossCd);
        // Battle effects trigger only while this window, the guide or the boss warning dialog is
        // on top.
        SingerObject<BattleWrap>.inst.bce.CanTrigger = () =>
        {
            return isTop || SingerObject<WindowManager>.inst.IsWindowTop<UI_Guide>()|| SingerObject<WindowManager>.inst.IsWindowTop<BossWarningDialog>();
        };
        battleView.OnInitItemEvent = (it) =>
        {
            it.AddCustomObj("ani", it.GetComponent<ThingAnimationComponent>());


        };
        // A null entry displays id 0 with battle index -1. Placement uses the item's view index,
        // not battleIndex.
        battleView.OnDisplayItemEvent = (it, data) =>
        {
            BattleInfo ba = data as BattleInfo;
            int id = ba != null ? ba.id : 0;
            FreshActor(it, id,ba != null ? ba.battleIndex : -1, false);
            ResetPos(it.gameObject, battleView.GetItemIndex(it),platformPosManager);
        };

        SingerMonoObject<BattleMgr>.inst.IsStopCondition = () =>
        {
            return false;
        };

        // A click on the enemy pays its reward, unless the reward is "0", and plays the hit
        // feedback.
        SingerMonoObject<BattleMgr>.inst.OnClickAttack = (mon) =>
        {
            if (mon != zero)
            {
                SingerObject<GetMoneyEffectMgr>.inst.PlayEffect(enemyAni.transform.position, mon);
                SingerObject<SLongMoneyMgr>.inst.AddMoney(mon, SLongMoneyMgr.MoneyType.Money1);
                freshBossHp();
                SingerObject<EventDispatcher>.inst.DispatchEvent("OnSliderEnd", string.Empty);
                enemyAni.Play("be_attack");
                // The coin effect is parented to monsterMoneyEff and then zeroed locally, so it
                // sits exactly on that anchor.
                EffectLife el = SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.jinbiEff, monsterMoneyEff.gameObject, Vector3.zero); 
                el.transform.localPosition = Vector3.zero;
                SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Slider);
            }
        };

        // Each hit pays the actor's attack times the money rate. An attack of "200" at rate 1.5
        // adds 300 Money1, shown as a money popup over the attacker's platform slot.
        SingerMonoObject<BattleMgr>.inst.OnAttack = (actor, ene, isDead) =>
        {
            if (actor != null)
            {
                
                string mon = SLongNumberCalculator.multiply(actor.Attack, SingerObject<GameSceneMgr>.inst.GetMoneyRate());
                
                GameObject go = getBattleActor(actor.battleIndex);
                if (go != null)
                {
                    SingerObject<GetMoneyEffectMgr>.inst.PlayEffect(go.transform.position, mon);
                }
                SingerObject<SLongMoneyMgr>.inst.AddMoney(mon, SLongMoneyMgr.MoneyType.Money1);
                if (!isDead)
                {
                    enemyAni.Play("be_attack");
                }
                
                ListItem it = battleView.GetListItem(actor.battleIndex);
                if (it != null)
                {
                    ThingAnimationComponent ani = it.GetCustomObj<ThingAnimationComponent>("ani");
                    if (ani != null)
                        ani.Play("attack");
                }
                freshBossHp();
                SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Attack);
            }
        };

        // Normal battles show the level bar with current and next level, enemy count and the run
        // count for curBimMap. Boss battles hide the bar and add the warning, boss effect and boss
        // music. Level 3 also shows the prince and the help hint.
        SingerMonoObject<BattleMgr>.inst.OnEnterBattle = (battle,_isSecond) =>
        {
            if (battle.isBossBattle)
            {
                UtilsGameObject.SetActive(lvlCom, false);
                
            }
            else
            {
                UtilsGameObject.SetActive(lvlCom, true);
                lvlCom.SetData(battle.lvl, battle.lvl + 1, SingerObject<BattleWrap>.inst.GetEnemyCount(battle.lvl), SingerMonoObject<BattleMgr>.inst.curTimes[SingerMonoObject<BattleMgr>.inst.curBimMap]);
                
                SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM1);
            }
                
           
            
            
            UtilsGameObject.SetActive(enemyAni, true);
            enemyAni.ChangeStatus(battle.enemy.id, null, true);
            if(!battle.isBossBattle)
            SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.bossApearEff, idlePanel.gameObject, enemyAni.transform.position);

            freshBossHp();
            
            if (battle.lvl.Equals(3))
            {
                princeSkeletonAnimation.gameObject.SetActive(true);
                helps.gameObject.SetActive(true);
                helps.GetComponent<HelpManager>().PlayTween();
            }
            else
            {
                princeSkeletonAnimation.gameObject.SetActive(false);
                helps.gameObject.SetActive(false);
            }
                
            if (battle.isBossBattle )
            {
                SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.bossApearEffBOSSNew, idlePanel.gameObject, enemyAni.transform.position);
                
                SingerObject<EventDispatcher>.inst.DispatchEvent("OnEnterBossBattle", battle.lvl);
            
                BossWarningDialog.inst.ShowBossWarning();
            
                // An effect that is still active is reset and replayed. Otherwise it is activated
                // with the alarm sound and then played.
                if (tw_bossEff.gameObject.activeSelf)
                {
                    el_bossEff.Reset();
                    UtilsNGUI.PlayTween(tw_bossEff);
                }
                else
                {
                    UtilsGameObject.SetActive(tw_bossEff, true);
                    SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.BOSSJK);
                    Debug.Log("BOOS动画");
                    UtilsNGUI.PlayTween(tw_bossEff);
                }
                SingerMonoObject<SoundMgr>.inst.PlayBgm(SoundClassify.BGMType.BGM3);
                
            }
                
        };

        // A normal battle chains straight into ToNextBattle. A boss win plays the death effect and
        // pays out after 2 s. A boss loss shakes the screen, opens the defeat panel and restores
        // the level bar.
        SingerMonoObject<BattleMgr>.inst.OnBattleEnd = (battle, flag) =>
        {
            freshBossHp();
            UtilsGameObject.SetActive(enemyAni, false);
            if (battle.isBossBattle)
            {
                if (flag)
                {
                    UtilsGameObject.SetActive(enemyAni, true);
                    enemyAni.Play("dead");
                    SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.bossDebosssiwan_1, idlePanel.gameObject, enemyAni.transform.position);

                    StartCoroutine(WaitToDo(2, (_ba) =>
                    {
                        if (_ba != null)
                        {
                            string sp = SingerObject<BattleWrap>.inst.GetBossSkillPoint(_ba.lvl, curMapInt);
                            SingerObject<SLongMoneyMgr>.inst.AddMoney(sp, SLongMoneyMgr.MoneyType.Sp);
                            // Victory coins = money per second × (victory_coins + victory_coins ×
                            // defense fraction). With victory_coins 60 and a fraction of 0.2, the
                            // multiplier is 72.
                            string mon = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(), SceneProjectEntry.gameSetting.victory_coins + SceneProjectEntry.gameSetting.victory_coins * GetDefenseSkill());
                            SingerObject<SLongMoneyMgr>.inst.AddMoney(mon, SLongMoneyMgr.MoneyType.Money1);
                            
                            // At level 3 the prince-unlock panel plays first, and the victory
                            // panel and skill button wait for its close click. The unlock flag is
                            // saved right away.
                            if (_ba.lvl == 3)
                            {
                                Panel_PrinceUnLockPanel.inst.OnClosrClick = (go) =>
                                {
                                    Panel_Victory.inst.SetDataAndShow(sp, mon, _ba.lvl);
                                    btn_skill.isEnabled = true;
                                };
                                PlayerPrefs.SetString(Prince.IsUnLockPrince, "true");
                                Panel_PrinceUnLockPanel.inst.PlayPrinceUnLock(_ba.lvl, flag);
                            }
                            else
                            {
                                Panel_Victory.inst.SetDataAndShow(sp, mon, _ba.lvl);
                            }
                            // Reports the pass-level task with its stored value plus one.
                            SingerObject<TaskManager>.inst.NotifyCheckCanComplete((int)TaskManagerDriver.TaskType.PassLvl,SingerObject<TaskManager>.inst.GetTypeValue((int)TaskManagerDriver.TaskType.PassLvl)+1);
                            
                        }
                    }, battle));
                    SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Win);
                }
                else
                {
                    SingerObject<ShakeManager>.inst.Shake();
                    bool _isSecond = SingerMonoObject<BattleMgr>.inst.isSecond;
                    Panel_Defeat.inst.Show();
                    Panel_Defeat.inst.IsScene(_isSecond);
                    lvlCom.SetData(battle.lvl, battle.lvl + 1, SingerObject<BattleWrap>.inst.GetEnemyCount(battle.lvl), SingerMonoObject<BattleMgr>.inst.curTimes[SingerMonoObject<BattleMgr>.inst.curBimMap]);
                    SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Fail);
                }
                
            }
            else
            {
                SingerMonoObject<BattleMgr>.inst.ToNextBattle();
            }
        };

        // Only actors from the current scene are handled. The scene slot is redrawn in its battle
        // state and the battle slot gets the new fighter, then listeners are told which scene slot
        // left.
        SingerMonoObject<BattleMgr>.inst.OnGoToBattle = (actor) =>
        {
            if (actor != null && actor.smallScene == (int)SingerObject<GameSceneMgr>.inst.curScene)
            {
                freshMoneyPerSecond();
                FreshActor(actor.index);
                ResetPos(actor.index);
                FreshActor(actor.battleIndex, false);
                ResetUnDragDisplay(actor.index);
                SingerObject<EventDispatcher>.inst.DispatchEvent("OnActorEnterBattle", actor.index);
            }
        };

        // The scene slot enters backings and stays undraggable until ReturnHomeMgr's arrival
        // callback in initEff removes it.
        SingerMonoObject<BattleMgr>.inst.OnBackHome = (scene, index, bIndex) =>
        {
            freshMoneyPerSecond();
            ResetPos(index);
            FreshActor(bIndex, false);
            AddToBacking(index);

            SingerObject<ReturnHomeMgr>.inst.PlayEffect(platformPosManager.GetPos(bIndex), posManager.GetPos(index), SingerObject<GameSceneMgr>.inst.GetLvlByIndex(index), index);
        };
    }

    /// <summary>
    /// Converts the BossTime skill's percentage to a fraction, so 25 becomes 0.25.
    /// </summary>
    public float GetDefenseSkill()
    {
        return getDefenseSkill() / 100.0f;
    }

    /// <summary>
    /// Returns 0 when the prince has no BossTime skill.
    /// </summary>
    public int getDefenseSkill()
    {
        Skill skill = Prince.Instance._skillManager.GetSkill(SkillMgr.SkillType.BossTime);
        if (skill == null)
            return 0;

        return skill.GetCurAddValue();
    }
    /// <summary>
    /// Returns null instead of throwing when no battle item exists for that index.
    /// </summary>
    private GameObject getBattleActor(int battleIndex)
    {
        try
        {
            return battleView.GetListItem(battleIndex).gameObject;
        }
        catch (System.Exception )
        {
            return null;
        }
    }

    private void onShowWin()
    {
    }

    /// <summary>
    /// Boss fights use bossHp2 plus the eff_xthy fill, and normal fights use bossHp. The fill is
    /// copied from the slider before the slider updates, so it trails the bar by one refresh. A
    /// null enemy zeroes both.
    /// </summary>
    private void freshBossHp()
    {
        BattleInfo bi = SingerMonoObject<BattleMgr>.inst.curBattle.enemy;
        UISlider slider;
        if (SingerMonoObject<BattleMgr>.inst.curBattle.isBossBattle)
        {
            slider = bossHp2;
            UtilsGameObject.SetActive(bossHp, false);
            UtilsGameObject.SetActive(bossHp2, true);
            eff_xthy.fillAmount = slider.value;
            
        }
        else
        {
            slider = bossHp;
            UtilsGameObject.SetActive(bossHp2, false);
            UtilsGameObject.SetActive(bossHp, true);
        }
        if (bi == null)
        {
            slider.value = 0;
            if (SingerMonoObject<BattleMgr>.inst.curBattle.isBossBattle)
            {
                eff_xthy.fillAmount = 0;
            }
        }
        else
            slider.value = SLongNumberRate.GetRate(bi.Hp, bi.MaxHp);
        
    }

    #endregion

    #region 器魂以及消除背包的图标反馈

    private int curSceneInt { get { return (int)SingerObject<GameSceneMgr>.inst.curScene; } }

    private int curMapInt { get { return (int)SingerObject<GameSceneMgr>.inst.curMap; } }
    /// <summary>
    /// The finish handler is attached only the first time a tween is seen. Later calls just update
    /// the slot it maps to, and finishing restores that slot's level overlay.
    /// </summary>
    private void AddTw(TweenPosition tp, int ind)
    {
        if (!posTwes.ContainsKey(tp))
        {
            UtilsNGUI.SetTweenFinishEvent(tp, (_tw) =>
            {
                if (posTwes.ContainsKey(_tw))
                    ResetUnDragDisplay(posTwes[_tw]);
            });
        }
        posTwes[tp] = ind;
    }

    /// <summary>
    /// backings and openings hold each index at most once.
    /// </summary>
    private void AddToBacking(int ind)
    {
        if (!backings.Contains(ind))
        {
            this.backings.Add(ind);
        }
    }

    private void RemoveFromBacking(int ind)
    {
        if (backings.Contains(ind))
        {
            backings.Remove(ind);
        }
    }

    /// <summary>
    /// The countdown starts only when the index is newly added, so a repeat call does not extend
    /// it.
    /// </summary>
    private void AddToOpening(int ind)
    {
        if (!openings.Contains(ind))
        {
            this.openings.Add(ind);
            recordOpen(ind);
        }
    }

    private void RemoveFromOpening(int ind)
    {
        if (openings.Contains(ind))
        {
            openings.Remove(ind);
        }
    }




    /// <summary>
    /// A slot is draggable only if it holds thing data, is not fighting, and is neither opening nor
    /// returning home.
    /// </summary>
    private void initDrag()
    {
        UtilsGameObject.SetActive(maskGo, false);
        SingerObject<DragMgr>.inst.CanDragLogic = (drag) =>
        {
            return SingerObject<GameSceneMgr>.inst.GetThingData(drag.intData) != null && !SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, drag.intData) && !openings.Contains(drag.intData) && !backings.Contains(drag.intData);
        };
        SingerObject<DragMgr>.inst.OnInit = (drag) =>
        {
            drag.zone = dragZone;
        };
        // Drops are tried in order: battle platform zone, trash can zone, then the nearest grid
        // slot. The first two branches apply only when no guide runs or the guide step matches.
        SingerObject<DragMgr>.inst.OnEndDrag = (drag) =>
        {
            ResetIdleComponent();
            HideCanCombineEff();
            UtilsGameObject.SetActive(maskGo, false);
            {
                if (platformZone.IsInZone(drag.transform.localPosition) )
                {
                    if (!SceneProjectEntry.inst.IsGuiding||(SceneProjectEntry.inst.IsGuiding && SingerObject<GuideMgr>.inst.GetCurGuideType() == GuideType.HandleType.DragToBattle))
                    {
                        int reVal = SingerMonoObject<BattleMgr>.inst.GoToBattle((int)SingerObject<GameSceneMgr>.inst.curScene, drag.intData, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(drag.intData));
                        // -1 from GoToBattle means the thing was not sent. The item tweens back
                        // and the tip from row 5 is shown.
                        if (reVal == -1)
                        {
                            TweenPosition tw = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                            AddTw(tw, drag.intData);
                            TableDescription table_desc = TableDescriptionList.inst.list[5];
                            SingerObject<SceneMessageManager>.inst.ShowTip(SingerObject<LanguageManager>.inst.GetTxt(table_desc.desc), table_desc);
                        }

                        // On success this returns early, because the OnGoToBattle handler redraws
                        // both slots.
                        return;
                    }
                }
                if (trashCanZone.IsInZone(drag.transform.localPosition))
                {
                    if (!SceneProjectEntry.inst.IsGuiding || (SceneProjectEntry.inst.IsGuiding && SingerObject<GuideMgr>.inst.GetCurGuideType() == GuideType.HandleType.Delete))
                    {
                        CombineThingData ctd = SingerObject<GameSceneMgr>.inst.GetThingData(drag.intData);
                        if (ctd != null)
                        {
                            SingerObject<GameSceneMgr>.inst.DeleteThing(drag.intData);
                            // Sale price = moneyBuyStart × pro_salePrice / 100, so 1000 at 50
                            // yields 500 Money1.
                            float rate = SceneProjectEntry.gameSetting.pro_salePrice / 100f;
                            string mon = SLongNumberCalculator.multiply(ctd.moneyBuyStart, rate);
                            SingerObject<SLongMoneyMgr>.inst.AddMoney(mon, SLongMoneyMgr.MoneyType.Money1);
                            SingerObject<GetMoneyEffectMgr>.inst.PlayEffect(trashCanZone.transform.position, mon);
                            SingerObject<EffectMgr>.inst.PlayEffectOnece(SingerObject<EffectMgr>.inst.deleteEff, trashCanZone.gameObject, trashCanZone.transform.position);

                        }
                        // Runs even without thing data, so the dragged item snaps back to its
                        // slot.
                        FreshActor(drag.intData);
                        ResetPos(drag.intData);
                        ResetUnDragDisplay(drag.intData);
                    
                        return;
                    }
                }
            }
            // -1 means no slot lies within offsetCheck. That, or a locked grid, sends the item
            // back and shows its overlay when the tween ends.
            int reLocationInd = posManager.GetNearPosIndex(drag.transform.localPosition - offsetDrag, offsetCheck);
            if (reLocationInd == -1 || !SingerObject<GameSceneMgr>.inst.IsUnlockGrid(reLocationInd))
            {
                TweenPosition tw = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                EventDelegate.Callback cb = () => { UtilsGameObject.SetActive(drag.gameObject.GetComponent<ListItem>().GetCustomObj<GameObject>("unDrag"), true); };
                tw.SetOnFinished(cb);
                AddTw(tw, drag.intData);
                
            }
            else
            {
                // During the drag-to-battle guide step every grid drop is refused, so the item can
                // only reach the platform.
                if (SceneProjectEntry.inst.IsGuiding && SingerObject<GuideMgr>.inst.GetCurGuideType() == GuideType.HandleType.DragToBattle)
                {
                    TweenPosition tw2 = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                    AddTw(tw2, drag.intData);
                    return;
                }
                if (SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, reLocationInd))
                {
                    TweenPosition tw2 = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                    AddTw(tw2, drag.intData);
                    return;
                }

                // The grid manager decides between no-op, full, swap and combine for the source
                // and target slots.
                SceneThingManager.CombineType ct = SingerObject<GameSceneMgr>.inst.CombineThing(drag.intData, reLocationInd, !SceneProjectEntry.inst.IsGuiding);
                switch (ct)
                {
                    case SceneThingManager.CombineType.None:
                    // Both items tween back to their own slots. Only Full shows the tip from
                    // description row 1.
                    case SceneThingManager.CombineType.Full:
                        
                        TweenPosition tw = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                        AddTw(tw, drag.intData);

                        tw = TweenPosition.Begin(actorView.GetListItem(reLocationInd).GetCustomObj<DragComponent>("drag").gameObject, tweenTransformDuration, posManager.GetPos(reLocationInd), true);
                        AddTw(tw, reLocationInd);

                        ResetUnDragDisplay(drag.intData);


                        TableDescription table_desc = TableDescriptionList.inst.list[1];
                        if (ct == SceneThingManager.CombineType.Full)
                        {
                            SingerObject<SceneMessageManager>.inst.ShowTip(table_desc);
                        }
                        break;
                    // Both slots are redrawn first, so each item shows the other's thing, and then
                    // each tweens to its own slot.
                    case SceneThingManager.CombineType.Swap:
                        FreshActor(drag.intData);
                        FreshActor(reLocationInd);

                        tw = TweenPosition.Begin(drag.gameObject, tweenTransformDuration, posManager.GetPos(drag.intData), true);
                        AddTw(tw, drag.intData);

                        tw = TweenPosition.Begin(actorView.GetListItem(reLocationInd).GetCustomObj<DragComponent>("drag").gameObject, tweenTransformDuration, posManager.GetPos(reLocationInd), true);
                        AddTw(tw, reLocationInd);

                        ResetUnDragDisplay(drag.intData);
                        ResetUnDragDisplay(reLocationInd);
                        break;
                    // The source slot snaps back emptied and the target is hidden until
                    // CombineManager's OnCombineEnd. A target level of 5 plays the effect with 4.
                    // If the target ends with no positive level, the scene's max level + 1 is used
                    // and showLight becomes the next scene index.
                    case SceneThingManager.CombineType.Combine:
                    case SceneThingManager.CombineType.CombineToNextScene:
                        
                        FreshActor(drag.intData);
                        ResetPos(drag.intData);
                        ResetUnDragDisplay(drag.intData);

                        FreshActor(reLocationInd);
                        ShowActor(reLocationInd, false);
                        ResetUnDragDisplay(reLocationInd);

                        int nvl = SingerObject<GameSceneMgr>.inst.GetLvlByIndex(reLocationInd);
                        int showLight = -1;
                        if (nvl <= 0)
                        {
                            nvl = SingerObject<GameSceneMgr>.inst.GetSceneMaxLvl() + 1;
                            showLight = (int)SingerObject<GameSceneMgr>.inst.curScene + 1;
                        }
                        SingerObject<CombineManager>.inst.PlayEffect(posManager.GetPos(reLocationInd), reLocationInd, nvl - 1, nvl - 1, showLight);
                        break;
                }
            }
        };

        // Starting a drag resets idle, animates the trash can, hides the dragged item's overlay,
        // highlights matching slots and raises the input mask.
        SingerObject<DragMgr>.inst.OnStartDrag = (drag) =>
        {
            ResetIdleComponent();
            UtilsNGUI.PlayTween(trashCanTw);
            ListItem it = actorView.GetListItem(drag.intData);
            if (it != null)
                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("unDrag"), false);
            ShowCanCombineEff(drag.intData);
            UtilsGameObject.SetActive(maskGo, true);
        };
    }


    /// <summary>
    /// 新地图解锁
    /// </summary>
    public void PlayNewSceneEff()
    {
        UtilsGameObject.SetActive(eff_hechengtexiao_2,true);
    }

    /// <summary>
    /// Hides the effects, initialises the combine, money and return-home effect managers, and hooks
    /// the scene-change tween and unlock events.
    /// </summary>
    private void initEff()
    {
        UtilsGameObject.SetActive(eff_hechengtexiao_2,false);
        UtilsGameObject.SetActive(tw_bossEff,false);
        SingerObject<CombineManager>.inst.Init(combineAni.gameObject);
        SingerObject<CombineManager>.inst.OnCombineEnd = (ind, sceneInd) =>
        {
            ShowActor(ind, true);
        };
        

        SingerObject<GetMoneyEffectMgr>.inst.Init(moneyEffs, moneyEff);

        SingerObject<ReturnHomeMgr>.inst.Init(backHomePanel, backHomeEff);
        // Arrival clears the backing flag first, so the redrawn slot is draggable again.
        SingerObject<ReturnHomeMgr>.inst.OnBackHome = (_ind) =>
        {
            RemoveFromBacking(_ind);
            FreshActor(_ind);
            ResetUnDragDisplay(_ind);
        };

        // The scene refreshes while the transition covers the screen and then tweens out. The
        // tween-out end hides the effect.
        sceneChangeEff.OnTweenInEvent = () =>
        {
            Debug.LogError("tween in end");
            FreshScene();
            sceneChangeEff.PlayTweenOut();
        };
        sceneChangeEff.OnTweenOutEvent = () =>
        {
            UtilsGameObject.SetActive(sceneChangeEff, false);
        };
        UtilsGameObject.SetActive(sceneChangeEff, false);

        SingerObject<EventDispatcher>.inst.AddEvent("OnShowUnlockFunc", (param) =>
        {
            // The payload must be object[] { UnlockFunction, Vector3 }.
            object[] pp = (object[])param;
            LevelUnlockMgr.UnlockFunction type = (LevelUnlockMgr.UnlockFunction)pp[0];
            Vector3 pos = (Vector3)pp[1];
            PlayUnlockFunc(type, pos);
        });
        // The level is converted to a scene level. For players who were never VIP, at scene levels
        // above 1, each newly unlocked grid sprite scales from 0 to 1 over 0.4 s.
        SingerObject<EventDispatcher>.inst.AddEvent("OnClosePage_NewRole", (param) =>
        {
            object[] pp = (object[])param;
            int lvl = (int)pp[0];
            lvl = SingerObject<SceneThingManager>.inst.LvlToSceneLvl(lvl);
            if (!SingerObject<PlayerInfo>.inst.IsVipEver && lvl > 1)
            {
                List<int> unlockGrid = SingerObject<SceneThingManager>.inst.unlockGridLvl.GetNewUnlockGridIndexs(lvl);

                UtilsCollections.ListDoSomething(unlockGrid, (g, ind) =>
                {
                    UISprite sp = sceneType.sp_grids[g];
                    sp.gameObject.transform.localScale = Vector3.zero;
                    TweenScale.Begin(sp.gameObject, 0.4f, Vector3.one);
                });
            }
        });
    }

    #endregion

    #region 初始化以及刷新界面

    private void initView()
    {
        curActorInd = 0;
        // Tapping a fighting slot calls it home. Tapping a slot without thing data and with a
        // negative level opens its egg.
        actorView.OnClickEvent = (ind) =>
        {
            CombineThingData temp = SingerObject<GameSceneMgr>.inst.GetThingData(ind);
            if (temp != null)
            {
                if (SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, ind))
                {
                    
                    SingerMonoObject<BattleMgr>.inst.BackHome(curSceneInt, ind);
                }
            }
            else
            {
                int nowLvl = SingerObject<GameSceneMgr>.inst.GetLvlByIndex(ind);
                if (nowLvl < 0)
                {
                    SingerObject<GameSceneMgr>.inst.OpenEgg(ind);
                }
            }
        };

        // Caches child objects under string keys. The slot index comes from curActorInd, so items
        // must be created in slot order for intData to match the slot.
        actorView.OnInitItemEvent = (it) =>
        {
            ThingAnimationComponent ani = it.GetComponent<ThingAnimationComponent>();
            it.AddCustomObj("ani", ani);
            it.AddCustomObj("combineEff", it.transform.Find("eff_xuanzhon_1").gameObject);
            if (ani != null)
            {
                ani.OnComplectedEvent = (_tac, aniName) =>
                {
                    switch (aniName)
                    {
                        // When the "open" animation completes, FreshActor also removes the slot
                        // from openings.
                        case "open":
                            FreshActor(_tac.intData);
                            ResetUnDragDisplay(_tac.intData);
                            break;
                    }
                };

            }

            DragComponent drag = SingerObject<DragMgr>.inst.CreateDragComponent(it.gameObject, offsetDrag);
            drag.intData = curActorInd;
            ani.intData = curActorInd;
            it.gameObject.name = string.Empty + curActorInd;
            curActorInd++;
            it.AddCustomObj("drag", drag);
            it.AddCustomObj("unDrag", it.transform.Find("unDrag").gameObject);
            it.AddCustomObj("lvl", it.transform.Find("unDrag/lvl").gameObject);
            it.AddCustomObj("labLvl", it.transform.Find("unDrag/lvl/labLvl").GetComponent<UILabel>());
            UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("unDrag"), false);
        };

        // The bound int is the slot's level or id, so the overlay and animation follow it.
        // Position again uses the view index.
        actorView.OnDisplayItemEvent = (it, data) =>
        {
            DragComponent drag = it.GetCustomObj<DragComponent>("drag");
            int id = (int)data;
            ResetUnDragDisplay(it, id);
            FreshActor(it, id, drag.intData);
            ResetPos(it.gameObject, actorView.GetItemIndex(it));
        };
    }

    /// <summary>
    /// Looks up the slot's current level and applies the overlay rule below. A missing item is
    /// ignored.
    /// </summary>
    private void ResetUnDragDisplay(int posInd)
    {
        ListItem it = actorView.GetListItem(posInd);
        if (it != null)
            ResetUnDragDisplay(it, SingerObject<GameSceneMgr>.inst.GetLvlByIndex(posInd));
    }

    private void ResetUnDragDisplay(ListItem it, int _id)
    {
        if (it != null)
        {
            // A positive id shows the overlay with the level number, so 7 shows "7". Zero hides
            // the overlay. A negative value shows the overlay without the level label.
            if (_id > 0)
            {
                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("lvl"), true);
                UtilsNGUI.SetText(it.GetCustomObj<UILabel>("labLvl"), _id);

                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("unDrag"), true);
            }
            else if (_id == 0)
            {
                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("unDrag"), false);
            }
            else
            {
                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("unDrag"), true);
                UtilsGameObject.SetActive(it.GetCustomObj<GameObject>("lvl"), false);
            }
        }
    }

    /// <summary>
    /// Maps SceneThingManager events onto slot redraws, the auto-open queue, unlock popups, egg
    /// animations and rare-box offers.
    /// </summary>
    private void initSceneManager()
    {
        SingerObject<SceneThingManager>.inst.OnDeleteThing = (bmt, sst, ind) =>
        {
            FreshActor(ind);
        };

        SingerObject<SceneThingManager>.inst.OnPosCountChange = (bmt, sst, count) =>
        {
            // A negative position-count change on the current map spawns an award plane.
            if (bmt == SingerObject<GameSceneMgr>.inst.curMap && count < 0)
            {
                SingerObject<AwardPlaneMgr>.inst.CreateToGame();
            }
        };

        // Only the current map and scene are redrawn. Outside guides, new items that are not
        // rareIdOffset are queued for auto-opening. The quick-buy price is refreshed either way.
        SingerObject<SceneThingManager>.inst.OnProduceNewThing = (bmt, sst, ind) =>
        {
            if (bmt == SingerObject<GameSceneMgr>.inst.curMap && sst == SingerObject<GameSceneMgr>.inst.curScene)
            {
                FreshActor(ind);
                ResetUnDragDisplay(ind);
            }

            if (!SceneProjectEntry.inst.IsGuiding)
            {
                if(UtilsCollections.GetByIndex(SingerObject<SceneThingManager>.inst.GetThingsByType(bmt,sst),ind) != SceneThingManager.rareIdOffset)
                    autoOpenCtrl.AddEgg(bmt, sst, ind);
            }
            
            SingerObject<QuickBuyMgr>.inst.DoQuickBuyMoneyChange();
        };

        // Newly unlocked functions show their buttons and then hide their action icons. The grid
        // is rebuilt for the next scene index and the new-level panel opens. Levels 10, 20, 30 and
        // 40 are reported to statistics.
        SingerObject<SceneThingManager>.inst.OpenNewLvl = (bmt, lvl) =>
        {

            List<LevelUnlockMgr.UnlockFunction> ls = SingerObject<GameSceneMgr>.inst.UnlockNewFunction();
            UtilsCollections.ListDoSomething(ls, (f, ind) =>
            {
                ShowLockUI(f);
            });
            rightGrid.Reposition();

            UtilsCollections.ListDoSomething(ls, (f, ind) =>
            {
                HideHasActionFuncIcon(f);
            });
            
            sceneType.ResetGrid((int)SingerObject<GameSceneMgr>.inst.curScene + 1, SingerObject<GameSceneMgr>.inst.GetGridUnlockLvl());
            
            Panel_NewRole.inst.SetDataAndShow(SingerObject<NewLevelDataMgr>.inst.GetNewLevelIconData(ls, lvl), lvl);
            SingerObject<QuickBuyMgr>.inst.DoQuickBuyMoneyChange();
            if (lvl == 10 || lvl == 20 || lvl == 30 || lvl == 40)
            {
                Sender_Statistics.instance.RecordCustomEvent("Level",lvl);
            }
        };

        SingerObject<SceneThingManager>.inst.OnCombineThing = (bmt, lvl) =>
        {
           
            Cache.instance.UpdateDailyTask(Cache.DailyTask.Synthesis);
            
            SingerObject<CombineDialogManager>.inst.UpdateTimes(lvl);
            SingerObject<EventDispatcher>.inst.DispatchEvent("OnCombineThing",lvl);
            
        };

        // On the current scene the slot joins openings and plays "open". Tap-opened eggs outside
        // boss fights may offer an upgrade with probability P_adsUpgrade. A table bonus of 2 on a
        // level-4 egg offers level 6.
        SingerObject<SceneThingManager>.inst.OnOpenEgg = (bmt, sst, ind, isClick) =>
        {
            if (bmt == SingerObject<GameSceneMgr>.inst.curMap && sst == SingerObject<GameSceneMgr>.inst.curScene)
            {
                ListItem it = actorView.GetListItem(ind);
                if (it != null)
                {
                    ThingAnimationComponent ani = it.GetCustomObj<ThingAnimationComponent>("ani");
                    if (ani != null)
                    {
                        AddToOpening(ind);
                        ani.Play("open");
                    }
                }

                SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.OpenEgg);
                if (isClick && !SingerMonoObject<BattleMgr>.inst.IsBossBattle() && Random.Range(0, 1.0f) < SceneProjectEntry.gameSetting.P_adsUpgrade)
                {
                    int nvl = SingerObject<GameSceneMgr>.inst.GetLvlByIndex(ind);
                    int thingId = SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt);
                    int val = SingerObject<CombineThingDataManager>.inst.GetThingData(thingId).tableData.gameScene_AdsUpgradeLv;
                    if (val > 0)
                    {
                        Panel_LevelUp.inst.callback = UpLvlCallBack;
                        Panel_LevelUp.inst.SetDataAndShow(nvl, val + nvl, (int)bmt, (int)sst, ind);
                    }
                        
                }
            }
        };

        SingerObject<SceneThingManager>.inst.OnUpgradeThingLvl = (bmt, sst, ind) =>
        {
            if (bmt == SingerObject<GameSceneMgr>.inst.curMap && sst == SingerObject<GameSceneMgr>.inst.curScene)
            {
                FreshActor(ind);
                ResetUnDragDisplay(ind);
            }
        };

        // Diamond price = diamond_coin × preRareBoxDiamCount / 100, truncated and raised to
        // rareBoxMinDiam: 40 × 50 / 100 = 20, so a minimum of 30 gives 30. Without egg data the
        // thing is deleted.
        SingerObject<SceneThingManager>.inst.OnOpenRareEgg = (bmt, sst, ind) =>
        {
            int eggId = SingerObject<SceneThingManager>.inst.GetRareEggId(bmt);
            CombineThingData ctd = SingerObject<CombineThingDataManager>.inst.GetThingData(eggId);
            if (ctd != null)
            {
                int moneyRate = (int)(ctd.tableData.diamond_coin * SceneProjectEntry.gameSetting.preRareBoxDiamCount / 100.0f);
                if (moneyRate < SceneProjectEntry.gameSetting.rareBoxMinDiam)
                {
                    moneyRate = SceneProjectEntry.gameSetting.rareBoxMinDiam;
                }
                    
                
                // The slot is kept for the buy and close callbacks, so only the most recent rare
                // box is tracked.
                rareBoxIndex = ind;
                Panel_RareBox.inst.SetDataAndShow(eggId, moneyRate.ToString(), buyRareBoxCb, closeRareBoxCb);
            }
            else
                SingerObject<GameSceneMgr>.inst.DeleteThing(ind);
        };
    }

    int rareBoxIndex;
    private void closeRareBoxCb()
    {
        SingerObject<GameSceneMgr>.inst.DeleteThing(rareBoxIndex);
    }

    private void buyRareBoxCb()
    {
        SingerObject<SceneThingManager>.inst.OpenRareEgg(SingerObject<GameSceneMgr>.inst.curMap, SingerObject<GameSceneMgr>.inst.curScene, rareBoxIndex, false);
    }

    /// <summary>
    /// Casts the panel's ints back to the map and scene enums before upgrading the slot to uLvl.
    /// </summary>
    private void UpLvlCallBack(int uLvl, int bmp, int sst, int ind)
    {
        SingerObject<SceneThingManager>.inst.UpgradeThingLvl((SceneThingManager.BigMapType)bmp, (SceneThingManager.SmallSceneType)sst, ind, uLvl);
    }

    #endregion

    #region buff

    bool isNeedShowVip;
    /// <summary>
    /// Buff start and end both notify the battle effects and refresh the rate labels.
    /// </summary>
    private void initBuff()
    {
        SingerObject<BuffMgr>.inst.Init(_cd =>
        {
            SingerObject<BattleWrap>.inst.bce.OnStartBuff(_cd.buffType);
            FreshCoinRate();
        }, _cd =>
        {
            SingerObject<BattleWrap>.inst.bce.OnEndBuff(_cd.buffType);
            FreshCoinRate();
        }, SceneProjectEntry.gameSetting.lim_Buff_Time, SceneProjectEntry.inst.game);
    }

    #endregion

    /// <summary>
    /// Created once. When VIP_PopUp_CD ends during a guide or while another window is on top, it
    /// leaves isNeedShowVip for the next time this window is on top.
    /// </summary>
    CutDown vipCd;
    private void initShowVipCd()
    {
        if (vipCd == null)
        {
            vipCd = gameObject.AddComponent<CutDown>();
            vipCd.OnTimeEnd = (_cd) =>
            {
                if (SceneProjectEntry.inst.IsGuiding == false && isTop)
                {
                    if (!SingerObject<PlayerInfo>.inst.IsVip&&SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.VIPAutoShow))
                        return;
                }
                else
                {
                    isNeedShowVip = true;
                }
                    
            };
            vipCd.StartCutDown(SceneProjectEntry.gameSetting.VIP_PopUp_CD);
        }
    }


    #region 初始化按钮

    /// <summary>
    /// Registers every button handler through setOnClick, plus the quick-buy price listener.
    /// </summary>
    private void initBtn()
    {
        SingerObject<QuickBuyMgr>.inst.OnQuickBuyMoneyChange += () =>
        {
            FreshQbuyBtn();
        };
        setOnClick(bg.transform, (go) =>
        {
           
        });
        setOnClick(btn_handbook, (go) =>
        {
            btnBehaviour();
            Panel_Illustration.inst.Show();
        });
        // A locked-out second click is ignored. The chest may trigger an interstitial, plays
        // "open" and restarts the award timer. After 1.2 s it pays the best thing's money per
        // second × timedReward and hides.
        setOnClick(btn_moneyAward, (go) =>
        {
            if (!isOpening)
            {
                if (SingerObject<GameSceneMgr>.inst.IsUnlockFunction(LevelUnlockMgr.UnlockFunction.InsertAds) && insertRule.IsCanShowInter() && UtilsNumber.GetRandomRate(SceneProjectEntry.gameSetting.ProRewardInterstitial))
                {
                    AdsManager.Instance.onShowInterstitial();
                    Admobs_Manager.instance.ShowInterstitial();
                }
                isOpening = true;
                btn_moneyAward.Play("open");
                SingerMonoObject<TimeAwardNewManager>.inst.ResetMoneyAward();
                StartCoroutine(WaitToDo(1.2f, (_ba) =>
                {
                    btnBehaviour();
                    string mon = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMaxThingMoneyPerSecond(SingerObject<GameSceneMgr>.inst.curMap,false,true), SceneProjectEntry.gameSetting.timedReward);
                    UI_GetMoney.inst.SetDataAndShow(mon, SLongMoneyMgr.MoneyType.Money1);
                    SingerObject<GetMoneyEffectMgr>.inst.PlayEffect(btn_moneyAward.transform.position, mon);
                    UtilsGameObject.SetActive(btn_moneyAward, false);
                    isOpening = false;
                }, null));
            }
        });
        Object.Destroy(btn_vip.gameObject);
        setOnClick(btn_vip, (go) =>
        {
        });
        setOnClick(btn_addGrid, (go) =>
        {
            
        });
        setOnClick(btn_qBuy, (go) =>
        {
            SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Click1);
            // A failed quick buy shows the tip from description row 4.
            if (!SingerObject<QuickBuyMgr>.inst.QuickBuy())
            {
                TableDescription table_desc = TableDescriptionList.inst.list[4];
                SingerObject<SceneMessageManager>.inst.ShowTip(SingerObject<LanguageManager>.inst.GetTxt(table_desc.desc), table_desc);
            }
        });
        setOnClick(btn_buff, (go) =>
        {
            btnBehaviour();
            Panel_Buff.inst.ShowByType(Panel_Buff.IntoType.IncomeProps);
        });
        setOnClick(btn_time, (go) =>
        {
            ClickUnlockFunc(LevelUnlockMgr.UnlockFunction.TimeTool, () =>
            {
                Panel_Buff.inst.ShowByType(Panel_Buff.IntoType.TimeProps);
            });
        });
        setOnClick(btn_skill, (go) =>
        {
            btnBehaviour();
            Panel_Skill.inst.Show();
        });
        setOnClick(btn_shop, (go) =>
        {
            btnBehaviour();
            Panel_Shop.inst.Show();
        });
        setOnClick(btn_rank, (go) =>
        {
            btnBehaviour();
        });
        setOnClick(btn_spin, (go) =>
        {
            
            Panel_Roulette.inst.Show();
        });
        setOnClick(btn_player, (go) =>
        {
            btnBehaviour();
           Panel_Information.inst.Show();
        });
        setOnClick(btn_player2, (go) =>
        {
            btnBehaviour();
           Panel_Information.inst.Show();
        });
        setOnClick(btn_money2, (go) =>
        {
            btnBehaviour();

            Panel_Diamonds.inst.Show();

        });
        setOnClick(btn_achievement, (go) =>
        {
            ClickUnlockFunc(LevelUnlockMgr.UnlockFunction.Achievement, () =>
            {
                    Panel_Task.inst.Show();
            });
        });
        setOnClick(btn_daily, (go) =>
        {
            btnBehaviour();
            Panel_Daily.inst.Show();
        });
        // Combining everything requires a completed rewarded video. A failure shows a toast.
        setOnClick(OneClickCombine, (go) =>
        {
            btnBehaviour();
            SDKManager.Instance.Video(() =>
            {
                OnClickCombine();
            }, () =>
            {
                SDKManager.Instance.showAsToast("视频获取失败，请稍后尝试", null);
            });

        });
        
    }

    /// <summary>
    /// Every button routed through here resets the idle hint before its own handler runs.
    /// </summary>
    private void setOnClick(Component com, UIEventListener.VoidDelegate callBack)
    {
        UtilsNGUI.SetOnClick(com, (go) =>
        {
            ResetIdleComponent();
            callBack(go);
        });
    }

    /// <summary>
    /// Gives the interstitial rule a chance and plays the click sound.
    /// </summary>
    private void btnBehaviour()
    {
        insertRule.ShowInsert();
        SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Click1);
    }

    /// <summary>
    /// Unlocked functions run btnBehaviour and the callback, but only when a callback is given.
    /// Locked ones format tip row 0 with the requirement from TableLevelUnlockList row (func - 1),
    /// so enum value 1 reads row 0.
    /// </summary>
    private void ClickUnlockFunc(LevelUnlockMgr.UnlockFunction func, System.Action seccessCallBack)
    {
        if (SingerObject<GameSceneMgr>.inst.IsUnlockFunction(func))
        {
            if (seccessCallBack != null)
            {
                btnBehaviour();
                seccessCallBack();
            }
        }
        else
        {
            TableDescription table_desc = TableDescriptionList.inst.list[0];
            TableLevelUnlock tlu = TableLevelUnlockList.inst.list[(int)func - 1];
            
            
            SingerObject<SceneMessageManager>.inst.ShowTip(
            string.Format(SingerObject<LanguageManager>.inst.GetTxt( table_desc.desc),
                tlu.value,SingerObject<LanguageManager>.inst.GetTxt( tlu.desc)), table_desc);
            
        }
    }

    #endregion

    public override void DoPauseKey()
    {

    }

    private void ClickAddMoney(string money)
    {
        SingerObject<SLongMoneyMgr>.inst.AddMoney(money, SLongMoneyMgr.MoneyType.Money1);
    }

    /// <summary>
    /// Delays an action by 0.2 s; DoShow uses it for the offline check.
    /// </summary>
    System.Collections.IEnumerator
        WaitToDo(System.Action func)
    {
        yield return new WaitForSeconds(0.2f);
        UtilsEvent.Excute(func);
        yield break;
    }

    #region 场景切换

    /// <summary>
    /// Maps a battle level onto scene ids 1 to maxScene: 23 gives 3, and 20 gives 10 rather than 0.
    /// </summary>
    private int getLvlSid(int lvl)
    {
        int sid = lvl % maxScene;
        return sid == 0 ? maxScene : sid;
    }

    private int minScene = 1, maxScene = 10;

    /// <summary>
    /// Computes the current and previous scene ids; changeScene then only refreshes the scene.
    /// </summary>
    public void ChangeScene()
    {
        int CurId = getLvlSid(SingerMonoObject<BattleMgr>.inst.curBattle.lvl);
        int OldId = CurId - 1;
        changeScene(OldId, CurId);
    }

    private void changeScene(int oldId, int sid)
    {

        FreshScene();
    }

    /// <summary>
    /// Handles the first GetLockCount positions "pos1".."posN". On a purchase only the last overlay
    /// fades out. Otherwise all of them hide at once. The unlock effect then moves to
    /// pos{unlockIndex}, or hides when that is -1.
    /// </summary>
    public void initLockBattleGrid(bool isbuy)
    {
        int lockCount = SingerMonoObject<BattleMgr>.inst.unlockBattleCtrl.GetLockCount();
        for (int i = 0, imax = lockCount; i < imax; i++)
        {
            Transform grid = battleGrid.Find("pos" + (i + 1) + "/unlock");
            if (isbuy)
            {
                if (i.Equals(lockCount - 1))
                {
                    TweenAlpha tweenAlpha = grid.GetComponent<TweenAlpha>();
                    tweenAlpha.SetOnFinished(new EventDelegate.Callback(() => { grid.gameObject.SetActive(false); }));
                    UtilsNGUI.PlayTween(tweenAlpha);
                }
            }
            else
            {
                 grid.gameObject.SetActive(false);
            }
        }
        int unlockIndex = SingerMonoObject<BattleMgr>.inst.unlockBattleCtrl.GetUnLockIndex();


        Transform unlockEff = battleGrid.Find("eff_jiesuo");
            // The click handler is registered again on every call, and it captures this call's
            // unlockIndex.
            SetOnClick(unlockEff.Find("eff_xz_1/Texture_1"), go =>
            {
                BattleMoney battle = SingerMonoObject<BattleMgr>.inst.unlockBattleCtrl.GetMoneyValue(unlockIndex);
                Panel_BattleGridUnlockPanel.inst.Show();
                SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.Click1);
                // The price text appends the unit unless it is "0", so "5" with "K" gives "5K".
                Panel_BattleGridUnlockPanel.inst.SetMoneyValue(battle.moneyValue + (battle.unit != "0" ? battle.unit : string.Empty));
                if (SingerMonoObject<BattleMgr>.inst.unlockBattleCtrl.IsCanLockGrid())
                {
                    Panel_BattleGridUnlockPanel.inst.SetButtonState(true);
                }
                else
                {
                    Panel_BattleGridUnlockPanel.inst.SetButtonState(false);
                }
                Panel_BattleGridUnlockPanel.inst.unlockAction = () =>
                {
                    // On a successful unlock, fighters, battle view, HP bar and lock overlays
                    // (with fade) refresh in that order.
                    if (SingerMonoObject<BattleMgr>.inst.unlockBattleCtrl.IsCanLock())
                    {
                        SingerMonoObject<BattleMgr>.inst.FreshFigthers();
                        battleView.SetData<BattleInfo>(SingerMonoObject<BattleMgr>.inst.curFigther);
                        freshBossHp();
                        initLockBattleGrid(true);
                        

                    }
                };
            });
        if (!unlockIndex.Equals(-1))
        {
            unlockEff.transform.position = battleGrid.Find("pos" + unlockIndex + "/unlock").transform.position;
        }
        else
        {
            unlockEff.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Collects occupied, non-fighting slots and merges every pair CanCombineThing accepts, checked
    /// on current state. The index list is built once per pass, then a rescan repeats the whole
    /// pass while any pair can still combine.
    /// </summary>
    private void OnClickCombine()
    {
        List<int> allThings = SingerObject<GameSceneMgr>.inst.GetThingsByType();
        List<int> ret = new List<int>();
        if (allThings != null)
        {
            UtilsCollections.ListDoSomething(allThings, (t, ind) =>
            {
                if (!SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, ind) && t > 0)
                {
                    ret.Add(ind);
                }
            });
        }

        int iMax = ret.Count;
        for (int i = 0, imax = iMax - 1; i < imax; i++)
        {
            for (int j = i + 1; j < iMax; j++)
            {
                if (SingerObject<GameSceneMgr>.inst.CanCombineThing(ret[i], ret[j]))
                {
                    SingerObject<GameSceneMgr>.inst.CombineThing(ret[i], ret[j], !SceneProjectEntry.inst.IsGuiding);
                    FreshActor(ret[i]);
                    ResetPos(ret[i]);
                    ResetUnDragDisplay(ret[i]);

                    FreshActor(ret[j]);
                    ShowActor(ret[j], false);
                    ResetUnDragDisplay(ret[j]);

                    int nvl = SingerObject<GameSceneMgr>.inst.GetLvlByIndex(ret[j]);
                    int showLight = -1;
                    if (nvl <= 0)
                    {
                        nvl = SingerObject<GameSceneMgr>.inst.GetSceneMaxLvl() + 1;
                        showLight = (int)SingerObject<GameSceneMgr>.inst.curScene + 1;
                    }
                    
                    // The effect plays at the first slot's position for the merged-into slot, with
                    // the same level rule as a drag combine.
                    SingerObject<CombineManager>.inst.PlayEffect(posManager.GetPos(ret[i]), ret[j], nvl - 1, nvl - 1, showLight);
                    
                    
                }
            }
        }
        
        allThings = SingerObject<GameSceneMgr>.inst.GetThingsByType();
        ret = new List<int>();
        if (allThings != null)
        {
            UtilsCollections.ListDoSomething(allThings, (t, ind) =>
            {
                if (!SingerMonoObject<BattleMgr>.inst.IsInBattle(curSceneInt, ind) && t > 0)
                {
                    ret.Add(ind);
                }
            });
        }
        
        int count = ret.Count;
        bool isCanCombine = false;
        for (int i = 0, imax = count - 1; i < imax; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (SingerObject<GameSceneMgr>.inst.CanCombineThing(ret[i], ret[j]))
                {
                    isCanCombine = true;
                }
            }
        }

        if (isCanCombine)
        {
            OnClickCombine();
        }

        else
        {
            return;
        }
        Debug.Log("<color=#ff00ffff>合成完毕</color>");
    }

    /// <summary>
    /// Builds a target layout by sorting slot levels in descending order, so slot i should hold the
    /// i-th highest level. It combines toward each slot below its target and repeats until every
    /// slot's level matches its target.
    /// </summary>
    private void OneClickList()
    {
        List<int> allThings = SingerObject<GameSceneMgr>.inst.GetThingsByType();
        List<posItem> poss = new List<posItem>();
        for (int i = 0; i < allThings.Count; i++)
        {
            poss.Add(new posItem(i, allThings[i]));
        }
        poss.Sort((s1, s2) =>
        {
            return -s1.lv.CompareTo(s2.lv);
        });

        for (int i = 0; i < poss.Count; i++)
        {
            poss[i].nextIndex = i;
        }

        for (int i = 0; i < poss.Count; i++)
        {
            allThings = SingerObject<GameSceneMgr>.inst.GetThingsByType();
            if (poss[i].lv > allThings[i])
            {
                SingerObject<GameSceneMgr>.inst.CombineThing(poss[i].prevIndex, poss[i].nextIndex, !SceneProjectEntry.inst.IsGuiding);
                FreshActor(poss[i].prevIndex);
                FreshActor(poss[i].nextIndex);
                ResetUnDragDisplay(poss[i].prevIndex);
                ResetUnDragDisplay(poss[i].nextIndex);
            }
        }


        bool isOver = true;
        for (int i = 0; i < allThings.Count; i++)
        {
            if (SingerObject<GameSceneMgr>.inst.GetLvlByIndex(i) != poss[i].lv)
            {
                isOver = false;
                break;
            }
        }
        if (!isOver)
        {
            OneClickList();
        }
    }

    private void AutoList()
    {

    }

    #endregion

    #region 杂项

    private void OnApplicationPause(bool flag)
    {
        // On resume (flag false) any drag left half-done is cancelled.
        if (!flag)
        {
            ResetDragger();
        }
    }

    /// <summary>
    /// Reloads the window prefab through ResourcesMgr from the same UIPath as inst.
    /// </summary>
    protected override void ReLoad() { SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false); }
    #endregion



}
