/*
 * Runs the fight loop for each map index. Per map, it keeps a row of fighter slots plus counters
 * for minions beaten, enemy level, boss attempts and skill-boss index. Init loads these from the
 * table cache and PlayerPrefs, and Save writes them back. EnterBattle picks the enemy index and
 * hands it to BattleCtrl.StartBattle, ToNextBattle advances the minion counter and chooses whether
 * the next fight is a boss, and DoBattleEnd updates level and boss flags from the result.
 * FixedUpdate and the ClickAttack overloads drain fighter cooldowns and call BattleCtrl.Attack;
 * Init must run first, and EnterBattle must set curBimMap before curFigther is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗管理器
/// </summary>
public class BattleMgr : SingerMonoObject<BattleMgr>
{
    /// <summary>
    /// Chosen through clickEventType: ClickAttack makes a tap attack at most once per clickCd
    /// milliseconds, while ClickDownCD makes a tap cut clickDownSec off attack cooldowns instead.
    /// </summary>
    public enum ClickEventType
    {
        ClickAttack,
        ClickDownCD,
    }
    
    /// <summary>
    /// Passed to BattleCtrl.StartBattle; DoBattleEnd updates boss flags only for Normal boss fights
    /// and advances skillBossIndex only for Skill, so Award gets no bookkeeping here.
    /// </summary>
    public enum BattleType
    {
        Normal,
        Skill,
        Award
    }
    /// <summary>
    /// Read by DoBattleEnd after a won Normal boss fight: None marks the boss killed and keeps the
    /// level, ToNextLvl raises the level unless it is already max and restarts the minion sequence.
    /// </summary>
    public enum BossEndType
    {
        None,
        ToNextLvl
    }
    public ClickEventType clickEventType = ClickEventType.ClickAttack;
    public BossEndType bossEndType = BossEndType.ToNextLvl;
    /// <summary>
    /// Optional extra pause check used by isStop; while it returns true, automatic attacks and
    /// non-guide clicks are skipped.
    /// </summary>
    public Func<bool> IsStopCondition;
    /// <summary>
    /// Consulted by ToNextBattle only while the current map's boss has been neither fought nor
    /// killed; when null, the boss decision falls to IsBossBattleFunc.
    /// </summary>
    public Func<bool> CanEnterBossBattle;
    /// <summary>
    /// Set by BattleWrap.Init; IsBossBattle(lvl) returns false while it is null.
    /// </summary>
    public Func<int, bool> IsBossBattleFunc;
    public Action<BattleCtrl, bool> OnBattleEnd;//战斗结束 关卡  是否赢
    public Action<BattleCtrl, bool> OnEnterBattle;//进入战斗
    public Action<BattleInfo> OnGoToBattle;//进入战斗
    public Action<int,int,int> OnBackHome;//战斗队伍里面战士返回
    /// <summary>
    /// 当有怪物或者玩家受到攻击
    /// </summary>
    public Action<BattleInfo, BattleInfo, bool> OnAttack;//战士攻击 isEmeny true则代表为敌方攻击 false代表己方攻击
    public Action<string> OnClickAttack;//点击攻击；
    /// <summary>
    /// 点击攻击的间隔时间(毫秒)
    /// </summary>
    public long clickCd = 100;
    /// <summary>
    /// 自动点击的间隔时间(秒)
    /// </summary>
    public float clickDownSec = 0.5f;
    /// <summary>
    /// Number of maps whose state is kept; Init pads every per-map list to at least this length and
    /// EnterBattle clamps its map argument below it.
    /// </summary>
    int maxBitmapCount;
    /// <summary>
    /// 人物装扮大背景(比如校园、篮球场等背景、大的背景有多少个战斗点)
    /// </summary>
    public int battlePosCount = 10;//大的背景战斗点
    //小的背景小怪数量
    public int BossCountOneLvl = 8; //装扮场景一个关卡的怪物数量
    public int BossCount = 40;//每个装扮场景关卡
    /// <summary>
    /// Recomputed in Init only when HasBossBattle is false, as BossCount / BossCountOneLvl; with
    /// the defaults that is 40 / 8 = 5.
    /// </summary>
    public int BossAllWave= 5;//装扮场景Boss波数   每个大背景怪物数量/一波怪 = 占几波
    //每个BOSS战时间
    public int BossBattleTime = 60;
    /// <summary>
    /// The keys below name the per-map lists in the table cache; this one is instead suffixed with
    /// the map index to give one PlayerPrefs entry per map, e.g. map 2 uses this key followed by 2.
    /// </summary>
    string FIGHTRT_SAVE_KEY { get { return "_FIGHTRT_SAVE_KEY"; } }
    string BATTLE_TIMES { get { return "_BATTLE_TIMES"; } }
    string BATTLE_LVL { get { return "_BATTLE_LVL"; } }
    string BOSS_FIGTHED2 { get { return "_BOSS_FIGTHED2"; } }
    string IS_BOSS_FIGTHED { get { return "_IS_BOSS_FIGTHED"; } }
    string IS_BOSS_KILLED { get { return "_IS_BOSS_KILLED"; } }
    string SKILL_BOSS_INDEX { get { return "_SKILL_BOSS_INDEX"; } }
    /// <summary>
    /// Read in Init and by BattleWrap to choose between per-level boss data and a flat enemy list.
    /// </summary>
    public bool HasBossBattle = true;
    /// <summary>
    /// Each of these lists is indexed by map, loaded and padded in Init and persisted by Save.
    /// </summary>
    public List<int> curTimes = new List<int>();//已经打了多少个小兵
    /// <summary>
    /// Set to 1 by the first lost boss fight; a loss while it is already 1 restarts the minion
    /// sequence through ReturnFirstEnemy.
    /// </summary>
    public List<int> bossFigthed2 = new List<int>();//已经打了多少个小兵
    public List<int> curEmenyLvl = new List<int>();//当前小兵等级    
    /// <summary>
    /// Set when EnterBattle starts a boss fight and cleared when the level changes; ToNextBattle
    /// treats 1 as a reason to skip CanEnterBossBattle.
    /// </summary>
    public List<int> bossIsFigthed = new List<int>();//当前Boss是否签过了
    /// <summary>
    /// Set only by DoBattleEnd when bossEndType is None; cleared when the level changes.
    /// </summary>
    public List<int> bossIsKilled = new List<int>();//当前Boss是否签过了
    /// <summary>
    /// Replaces the minion index for Skill battles and grows by one after each Skill battle ends.
    /// </summary>
    public List<int> skillBossIndex = new List<int>();//当前技能Boss是第几个

    /// <summary>
    /// Outer index is the map, inner index is the slot (battleIndex); empty slots hold null and,
    /// after Init, each inner list has battlePosCount entries.
    /// </summary>
    public List<List<BattleInfo>> figthers;//大背景序列  战斗场景的战士列表
    public BattleCtrl curBattle = null; //当前战斗
    /// <summary>
    /// Stays -1 until the first EnterBattle; curFigther indexes figthers with it, so it must be set
    /// first.
    /// </summary>
    public int curBimMap = -1;     //当前地图编号
    /// <summary>
    /// While true, FirstEmptyPos reports -1, so GoToBattle places no fighter.
    /// </summary>
    public bool CanChange;         //可以现实

    GameState game;
    /// <summary>
    /// Returns the lowest null slot of the current map, or -1 when all are filled or CanChange is
    /// true; e.g. slots [a, null, b, null] give 1.
    /// </summary>
    public int FirstEmptyPos {  //战斗场景队伍是否已经满了
        get {
            if (CanChange == true) { return -1; }
            for (int i = 0; i < curFigther.Count; i++) {
                if (curFigther[i] == null) {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// 没有人的战斗位置(没有怪物)     nullPositions
    /// 用不着
    /// </summary>
    List<int> noActorPos = new List<int>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int _maxBitmapCount = 1,GameState _game = null) {
        game = _game;
        // The unlock grid must exist before battlePosCount is read from it below.
        unlockBattleCtrl = new UnlockBattleGridCtrl();
        unlockBattleCtrl.init();
        // Keeps this manager and its state alive across scene loads.
        DontDestroyOnLoad(gameObject);
        maxBitmapCount = _maxBitmapCount;


        // The slot count comes from the unlock grid, replacing the field default.
        battlePosCount = unlockBattleCtrl.GetLockCount();
        if (HasBossBattle == false)
        {
            BossAllWave =  BossCount / BossCountOneLvl;
        }
        //战士列表
        curTimes = UtilsTableData.GetIntListFromCache(BATTLE_TIMES);//每个关卡打了多少个兵
        // Padding keeps curTimes[bmt] valid for every map below maxBitmapCount; new maps start at
        // 0 minions.
        while (curTimes.Count < maxBitmapCount) { curTimes.Add(0); }
       
        curEmenyLvl = UtilsTableData.GetIntListFromCache(BATTLE_LVL);
        // Enemy levels start at 1, the other counters at 0.
        while (curEmenyLvl.Count < maxBitmapCount) { curEmenyLvl.Add(1); }
        bossFigthed2 = UtilsTableData.GetIntListFromCache(BOSS_FIGTHED2);//BOSS已经战斗
        while (bossFigthed2.Count < maxBitmapCount) { bossFigthed2.Add(0); }
        bossIsFigthed = UtilsTableData.GetIntListFromCache(IS_BOSS_FIGTHED);//BOSS已经战斗
        while (bossIsFigthed.Count < maxBitmapCount) { bossIsFigthed.Add(0); }
        bossIsKilled = UtilsTableData.GetIntListFromCache(IS_BOSS_KILLED);//BOSS已经被打死过
        while (bossIsKilled.Count < maxBitmapCount) { bossIsKilled.Add(0); }
        skillBossIndex = UtilsTableData.GetIntListFromCache(SKILL_BOSS_INDEX);//技能BOSS第几个
        while (skillBossIndex.Count < maxBitmapCount) { skillBossIndex.Add(0); }
        figthers = new List<List<BattleInfo>>();
        for (int i = 0; i < maxBitmapCount; i++)
        {
            //每次最多有几个敌人
            BattleInfoList bal = JsonUtility.FromJson<BattleInfoList>(PlayerPrefs.GetString(FIGHTRT_SAVE_KEY + i, string.Empty));
            // A missing save or missing actor list is replaced by an empty one, so that map starts
            // with every slot null.
            if (bal == null) { bal = new BattleInfoList(); }
            if (bal.actors == null) { bal.actors = new List<BattleInfo>(); }
            List<BattleInfo> li = new List<BattleInfo>();
            // Slots are created first so each saved actor can go back to its own battleIndex.
            for (int j = 0; j < battlePosCount; j++) { li.Add(null); }
            figthers.Add(li);
            UtilsCollections.ListDoSomething(bal.actors, (BattleInfo act, int ind) => { figthers[i][act.battleIndex] = act; });
        }
        // curBattle is created once and reused for every later battle.
        initBattle();
    }
    void initBattle() {
        if (curBattle == null) {
            curBattle = new BattleCtrl();
        }
    }
    /// <summary>
    /// 扩建战斗队伍
    /// </summary>
    public void FreshFigthers()
    {
        // Grows every map's slot list by the number of newly unlocked slots; e.g. 6 slots before
        // and 8 unlocked now gives diff 2, so two null slots are appended per map. With no growth,
        // only battlePosCount is updated.
        int diff = unlockBattleCtrl.GetLockCount() - battlePosCount;
        battlePosCount = unlockBattleCtrl.GetLockCount();
        if (diff <= 0)
        {
            return;
        }
        else
        {
            for (int i = 0 ; i < diff; i++)
            {
                UtilsCollections.ListDoSomething(figthers, (List<BattleInfo> li, int ind) => { li.Add(null); });
            }
            Debug.Log("增加了"+diff+"个格子，当前格子数为:"+figthers[curBimMap].Count);
        }
    }
    /// <summary>
    /// Saves the current map's fighters, re-reads the unlock grid, then rebuilds all maps' slot
    /// lists from PlayerPrefs so each list matches the new slot count.
    /// </summary>
    public void VipFreshFigthers() {
        saveBattle();
        unlockBattleCtrl.init();
        battlePosCount = unlockBattleCtrl.GetLockCount();
        figthers = new List<List<BattleInfo>>();
        for (int i = 0; i < maxBitmapCount; i++)
        {
            //每次最多有几个敌人
            BattleInfoList bal = JsonUtility.FromJson<BattleInfoList>(PlayerPrefs.GetString(FIGHTRT_SAVE_KEY + i, string.Empty));
            if (bal == null) { bal = new BattleInfoList(); }
            if (bal.actors == null) { bal.actors = new List<BattleInfo>(); }
            List<BattleInfo> li = new List<BattleInfo>();
            for (int j = 0; j < battlePosCount; j++) {
                li.Add(null);
            }
            figthers.Add(li);
            UtilsCollections.ListDoSomething(bal.actors, (BattleInfo act, int ind) => { figthers[i][act.battleIndex] = act; });
        }
    }
    /// <summary>
    /// 获得当前怪等级
    /// </summary>
    public int GetCurLvl(int bmp)
    {
        return curEmenyLvl[bmp];
    }


    /// <summary>
    /// Set by every EnterBattle; true only when the call comes through ReStartBattle.
    /// </summary>
    public bool isSecond;

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void EnterBattle(int bmt,int lvl = -1, bool bossBattle = false,BattleType _battleType = BattleType.Normal,bool _isSecond= false)
    {
         isSecond = _isSecond;
        // Clamps the map to the last kept one, e.g. bmt 3 with maxBitmapCount 1 becomes 0.
        bmt = Mathf.Min(bmt, maxBitmapCount - 1);
        bool isChanged = false;
        //切换装扮场景，记录数据，防止数据出错
        if (curBimMap != -1 && curBimMap != bmt) {
            saveBattle(); isChanged = true;
        }
        curBimMap = bmt;
        if (bossBattle) { bossIsFigthed[bmt] = 1; }//表示Boss战斗来过了
        // -1 means keep the map's stored level.
        if (lvl == -1) { lvl = curEmenyLvl[bmt]; }
        // A new level restarts the minion count and clears both boss flags, including the one just
        // set above for a boss battle.
        if (curEmenyLvl[bmt] != lvl) {//当前级别发生变化
            curEmenyLvl[bmt] = lvl;
            curTimes[bmt] = 0;
            bossIsFigthed[bmt] = 0;
            bossIsKilled[bmt] = 0;
        }
        int index = curTimes[curBimMap];//这个场景下的，获得怪物是第几个小兵
        // Wraps the minion index to 0 once it reaches the level's enemy count, e.g. with 7 minions
        // an index of 7 restarts at 0.
        if (index >= SingerObject<BattleWrap>.inst.GetEnemyCount(lvl)) {
            //出意外了
            index = curTimes[curBimMap] = 0;
        }
        //技能boss 单独计算
        if (_battleType == BattleType.Skill)
        {
            // Skill battles take their index from skillBossIndex, bypassing the wrap above.
            index = skillBossIndex[curBimMap];//这个场景下的，获得怪物是第几个小兵
        }
        curBattle.StartBattle(curBimMap, index, lvl, bossBattle, _battleType);//开始战斗
        UtilsEvent.Excute(OnEnterBattle, curBattle, isChanged);//战斗回调
        // Last, BattleWrap resets its click handling for this map.
        SingerObject<BattleWrap>.inst.EnterBattle(curBimMap);
    }
    public void ReStartBattle() {
        // Replays the current map at its stored level as a boss fight of the same type, marked as
        // a second attempt, without advancing the minion counter.
        if (curBattle != null) {
            EnterBattle(curBimMap, curEmenyLvl[curBimMap],true,curBattle.battleType,true);
        }
    }

    /// <summary>
    /// 进入下个战斗
    /// </summary>
    public void ToNextBattle() {
        // Each branch adds one to the minion counter before EnterBattle and differs only in how
        // the boss flag is chosen. In this branch IsBossBattleFunc decides from the level and
        // reads the counter after the increment. In the else branch CanEnterBossBattle decides
        // directly.
        if (CanEnterBossBattle == null || bossIsFigthed[curBimMap] == 1 || bossIsKilled[curBimMap] == 1) {
            //没有战斗Boss的函数或者我已经战斗过Boss了，或者这个地图BOSSKILLED
            curTimes[curBimMap] += 1;
            EnterBattle(curBimMap, curEmenyLvl[curBimMap], IsBossBattle(curEmenyLvl[curBimMap]),BattleType.Normal,false);
        }
        else {
            if (!CanEnterBossBattle())
            {
                //没有达到Boss条件，应该再打怪数量
                curTimes[curBimMap] += 1;
                EnterBattle(curBimMap, curEmenyLvl[curBimMap], false,BattleType.Normal,false);
            }
            else {
                curTimes[curBimMap] += 1;
                EnterBattle(curBimMap, curEmenyLvl[curBimMap], true,BattleType.Normal, false);
            }
        }
    }
    public bool IsBossBattle() {
        return curBattle != null && curBattle.isBossBattle;
    }
    public bool IsBossBattle(int lvl) {
        return IsBossBattleFunc != null && IsBossBattleFunc(lvl);
    }

    /// <summary>
    /// 确认再小场景中是否有战斗
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="ind"></param>
    /// <returns></returns>
    public bool IsInBattle(int scene,int ind) {
        // Only the current map is searched.
        if (curBimMap == -1) { return false; }
        for (int i = 0; i < curFigther.Count; i++) {
            if (curFigther[i] != null&&curFigther[i].smallScene == scene  && curFigther[i].index == ind) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 确认再小场景中是否有战斗 返回索引
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="ind"></param>
    /// <returns></returns>
    public int GetBattleIndex(int scene, int ind) {
        // Same search as IsInBattle, but returns the matching slot or -1.
        for (int i = 0; i < curFigther.Count; i++) {
            if (curFigther[i] != null && curFigther[i].smallScene == scene && curFigther[i].index == ind) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Source of the unlocked slot count; created in Init and re-read by FreshFigthers and
    /// VipFreshFigthers.
    /// </summary>
    public UnlockBattleGridCtrl unlockBattleCtrl;

    /// <summary>
    /// 进入战斗
    /// </summary>
    public int GoToBattle(int scene,int ind,int lvl,int battleIndex = -1) {
        // Returns -1 and places nothing when no slot is free or the actor is already fighting on
        // this map.
        int pos = FirstEmptyPos;
        if (pos == -1) { return -1; }//人满了
        if (IsInBattle(scene, ind)) { return -1; }//已经存在战斗
        //生成怪物
        BattleInfo ba = SingerObject<ObjectPoolMgr>.inst.GetFromPool<BattleInfo>();
        BattleInfo clone = SingerObject<BattleWrap>.inst.actorsPlayer[lvl];
        CloneActor(ba, clone);
        // Maps above 0 scale attack by the map's money rate; map 0 keeps the template attack.
        if (curBimMap > 0)
        {
            ba.Attack = SLongNumberCalculator.multiply(ba.Attack, SingerObject<BattleWrap>.inst.GetBigMapMoneyRate(curBimMap));
        }
        // Starts with a full cooldown, so the first automatic attack comes after AtkCd.
        ba.curAtkCd = ba.AtkCd;
        ba.index = ind;
        ba.smallScene = scene;
        // A caller-given battleIndex overrides the first free slot; any actor already there is
        // sent home and pooled first.
        if (battleIndex == -1) { battleIndex = pos; }
        ba.battleIndex = battleIndex;
        BackHome(battleIndex);
        curFigther[battleIndex] = ba;
        UtilsEvent.Excute(OnGoToBattle, ba);
        return battleIndex;
    }

    /// <summary>
    /// 重置怪表
    /// </summary>
    public void ReturnFirstEnemy() {
        // Called by DoBattleEnd after a boss win that advances the level and after a repeated boss
        // loss; both restart the minion sequence and the loss flag.
        curTimes[curBimMap] = 0;
        bossFigthed2[curBimMap] = 0;//战斗完成的初始化状态
    }
    /// <summary>
    /// 退出战斗
    /// </summary>
    public void BackHome(int scene,int ind) {
        // Does nothing when the actor is not on the current map.
        int index = GetBattleIndex(scene, ind);
        if (index != -1) {
            BackHome(index);
        }
    }
    /// <summary>
    /// 退出战斗
    /// </summary>
    public void BackHome(int battleIndex) {
        BattleInfo actor = curFigther[battleIndex];
        // The slot is cleared before OnBackHome fires and the object goes back to the pool, so
        // listeners already see it empty; an empty slot triggers nothing.
        if (actor != null) {
            curFigther[battleIndex] = null;
            UtilsEvent.Excute(OnBackHome, actor.smallScene, actor.index,battleIndex);
            SingerObject<ObjectPoolMgr>.inst.ReturnPool(actor);
        }
    }
    /// <summary>
    /// 获得没有Actor的位置「没用了」
    /// </summary>
    public List<int> GetNoActorPosition() {
        // Refills the same noActorPos list, so a result returned earlier is overwritten.
        noActorPos.Clear();
        for (int i = 0; i < battlePosCount; i++) {
            if (curFigther[i] == null) { noActorPos.Add(i); }
        }
        return noActorPos;
    }
    /// <summary>
    /// Automatic attacks run in batches, once curCd has built up at least calCd seconds of
    /// speed-scaled time.
    /// </summary>
    float calCd = 0.1f;
    float curCd = 0f;
    /// <summary>
    /// Slot list of the current map; needs curBimMap set by EnterBattle.
    /// </summary>
    public List<BattleInfo> curFigther {
        get { return figthers[curBimMap]; }
    }
    /// <summary>
    /// 获得战斗序列里面的战斗对象总「0 - 5」
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public BattleInfo GetActor(int index) {
        return UtilsCollections.GetByIndex(curFigther, index);
    }

    public float GetCurAtkSpeed(int bmp) {
        // The map argument is not read; the speed is global in AttackSpeedManager.
        return SingerObject<AttackSpeedManager>.inst.curSpeed;
    }
    public float GetBaseAtkSpeed(int bmp) {
        return SingerObject<AttackSpeedManager>.inst.baseSpeed;
    }
    /// <summary>
    ///攻击加成
    /// </summary>
    /// <returns></returns>
    public float GetAtkRate()
    {
        return SingerObject<BattleWrap>.inst.GetAtkRate(curBimMap);
    }

    /// <summary>
    /// 点击攻击
    /// </summary>
    public void ClickAttack(int ind) {
        // Acts on one slot. In ClickAttack mode it attacks only if more than clickCd ms passed
        // since the last accepted click, e.g. clicks at 1000 and 1080 ms with clickCd 100 drop the
        // second. In ClickDownCD mode it cuts that fighter's cooldown.
        if (isStop()) { return; }
        BattleInfo ba = GetActor(ind);
        if (ba != null) {
            switch (clickEventType) {
                case ClickEventType.ClickAttack: {
                        long now = UtilsTime.GetNowMilSecond();//点击cd设定 然后
                        if (now - preClickTime > clickCd) {
                            preClickTime = now;
                            baAttack(ba, true);
                        }
                    }
                    break;
                case ClickEventType.ClickDownCD: {
                        downCd(ba);
                    }
                    break;
            }
        }
    }

    public void ClickAttack() {
        // While stopped, clicks still act only during guide step 2; otherwise they are ignored.
        if (isStop()) {
            if (SingerObject<GuideMgr>.inst.IsGuiding&&SingerObject<GuideMgr>.inst.curGuideId == 2)
            {
                //引导中允许点击
                switch (clickEventType) {
                    case ClickEventType.ClickAttack: {
                            long now = UtilsTime.GetNowMilSecond();//点击cd设定 然后
                            if (now - preClickTime > clickCd) {
                                preClickTime = now;
                                // Click damage is the map's money per second without buff times
                                // the click rate; the value sent to OnClickAttack is that damage
                                // multiplied again by the scene buff rate.
                                string clickValue = SLongNumberCalculator.multiply(SingerObject<BattleWrap>.inst.GetMoneyPerSecond(curBimMap, false), SingerObject<BattleWrap>.inst.GetClickRate());
                                curBattle.ClickAttack(clickValue);
                                clickValue = SLongNumberCalculator.multiply(clickValue, SingerObject<SceneThingManager>.inst.GetBuffRate());
                                UtilsEvent.Excute(OnClickAttack, clickValue);
                            }
                        }
                        break;
                    case ClickEventType.ClickDownCD: {
                            // Cuts the cooldown of every fighter on the current map; downCd skips
                            // null slots.
                            UtilsCollections.ListDoSomething(curFigther, (BattleInfo actor, int ind) => { downCd(actor); });
                        }
                        break;
                }
            }
            return;
        }
        // Same handling as the guide branch, for the normal unstopped case.
        switch (clickEventType) {
            case ClickEventType.ClickAttack: {
                    long now = UtilsTime.GetNowMilSecond();//点击cd设定 然后
                    if (now - preClickTime > clickCd) {
                        preClickTime = now;
                        string clickValue = SLongNumberCalculator.multiply(SingerObject<BattleWrap>.inst.GetMoneyPerSecond(curBimMap, false), SingerObject<BattleWrap>.inst.GetClickRate());
                        curBattle.ClickAttack(clickValue);
                        clickValue = SLongNumberCalculator.multiply(clickValue, SingerObject<SceneThingManager>.inst.GetBuffRate());
                        UtilsEvent.Excute(OnClickAttack, clickValue);
                    }
                }
                break;
            case ClickEventType.ClickDownCD: {
                    UtilsCollections.ListDoSomething(curFigther, (BattleInfo actor, int ind) => { downCd(actor); });
                }
                break;
        }
    }


    /// <summary>
    /// Shared by both ClickAttack overloads, so slot clicks and general clicks use one clickCd
    /// window.
    /// </summary>
    long preClickTime = 0;
    /// <summary>
    /// 自动减少攻击cd
    /// </summary>
    void downCd(BattleInfo ba) {
        // Each call removes clickDownSec; e.g. with AtkCd 2 and curAtkCd 0.8, the second call
        // reaches -0.2, resets to 2 and attacks, and the overshoot is dropped.
        if (ba == null) { return; }
        ba.curAtkCd -= clickDownSec;
        if (ba.curAtkCd <= 0) {
            ba.curAtkCd = ba.AtkCd;
            baAttack(ba, true);
        }
    }
    void baAttack(BattleInfo ba, bool AddMoney = true) {
        curBattle.Attack(ba);
    }

    /// <summary>
    /// Accumulates deltaTime scaled by attack speed; when it reaches calCd, the whole amount is
    /// taken off every fighter's cooldown and curCd resets. E.g. speed 2 with 0.02 s steps adds
    /// 0.04 per step, so the third step reaches 0.12 and each cooldown drops by 0.12.
    /// </summary>
    void FixedUpdate() {
        if (isStop()) { return; }
        curCd += Time.deltaTime * SingerObject<AttackSpeedManager>.inst.curSpeed;
        if (curCd >= calCd) {
            UtilsCollections.ListDoSomething(curFigther, (BattleInfo v, int ind) => {
                if (v != null) {
                    v.curAtkCd -= curCd;
                    if (v.curAtkCd <= 0) {
                        v.curAtkCd = v.AtkCd;
                        curBattle.Attack(v);
                    }
                }
            });
            curCd = 0;
        }
    }

    bool isStop() {
        // Stopped when the GameState is paused, there is no battle or it has ended, or
        // IsStopCondition returns true.
        if (this.game != null && this.game.isStop) { return true; }
        if (curBattle == null || curBattle.IsEnd || (IsStopCondition != null && IsStopCondition())) { return true; }
        return false;
    }

    public void DoBattleEnd(bool isWin = true) {
        // Only Normal boss fights touch level and boss flags, and only Skill fights advance
        // skillBossIndex; OnBattleEnd is raised for every outcome.
        if (curBattle.battleType == BattleType.Normal && curBattle.isBossBattle) {
            if (isWin)
            {
                // The pass is recorded at the current level before any level change.
                SingerObject<BattleWrap>.inst.RecordPassLvl(curBimMap, curEmenyLvl[curBimMap]);
                if (bossEndType == BossEndType.None) {
                    bossIsKilled[curBimMap] = 1;
                }
                else
                {
                    if (!SingerObject<BattleWrap>.inst.IsMaxLvl(curEmenyLvl[curBimMap])) { curEmenyLvl[curBimMap]++; }
                    ReturnFirstEnemy();
                }
            }
            else
            {
                // A loss while the flag is already set restarts the minion sequence and clears the
                // flag; otherwise the loss only sets it.
                if (bossFigthed2[curBimMap] == 1)
                {
                    ReturnFirstEnemy();//战斗完成的初始化状态
                }
                else {
                    bossFigthed2[curBimMap] = 1;//战斗完成的初始化状态
                }
            }
        }
        else if(curBattle.battleType == BattleType.Skill)
        {
            skillBossIndex[curBimMap]++;
        }
        UtilsEvent.Excute(OnBattleEnd, curBattle, isWin);
    }

    /// <summary>
    /// 「用着」
    /// </summary>
    /// <param name="target"></param>
    /// <param name="source"></param>
    public static void CloneActor(BattleInfo target, BattleInfo source) {
        // Copies template stats and sets Hp to MaxHp so the copy starts at full health; curAtkCd,
        // index, smallScene and battleIndex are left for the caller.
        target.Attack = source.Attack;
        target.AtkCd = source.AtkCd;
        target.Hp = source.MaxHp;
        target.MaxHp = source.MaxHp;
        target.name = source.name;
        target.Def = source.Def;
        target.id = source.id;
    }
    public void Save() {
        // Writes every per-map counter to the table cache but only the current map's fighters; the
        // fighters of other maps are written when EnterBattle leaves a map or VipFreshFigthers
        // runs.
        UtilsTableData.SaveDatas(BATTLE_TIMES, curTimes);
        UtilsTableData.SaveDatas(BATTLE_LVL, curEmenyLvl);
        UtilsTableData.SaveDatas(BOSS_FIGTHED2, bossFigthed2);
        UtilsTableData.SaveDatas(IS_BOSS_FIGTHED, bossIsFigthed);
        UtilsTableData.SaveDatas(IS_BOSS_KILLED, bossIsKilled);
        UtilsTableData.SaveDatas(SKILL_BOSS_INDEX, skillBossIndex);
        saveBattle();
    }
    BattleInfoList saveBal;
    void saveBattle() {
        if (saveBal == null) {
            saveBal = new BattleInfoList();
        }
        // A new list each time, so actors from an earlier save are not carried over; only occupied
        // slots are written, each keeping its battleIndex for Init to restore.
        saveBal.actors = new List<BattleInfo>();
        UtilsCollections.ListDoSomething(curFigther, (v, ind) => {
            if (v != null)
            {
                saveBal.actors.Add(v);
            }
        });
        //每个场景存储单独的战斗场景数据，
        PlayerPrefs.SetString(FIGHTRT_SAVE_KEY + curBimMap, JsonUtility.ToJson(saveBal));
    }
}
