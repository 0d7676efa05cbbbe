/*
 * Keeps battle progress for several big maps and runs the automatic and click-driven attacks of
 * the fighters deployed in the current map. Each per-map list is indexed by the map number in
 * curBimMap, so Init must run first and EnterBattle must have set curBimMap to zero or more before
 * anything reads curFigther. EnterBattle, ToNextBattle and DoBattleEnd move the wave counter,
 * level and boss flags, and hand the battle to BattleCtrl. GoToBattle and BackHome fill and empty
 * the current map's fighter slots with pooled BattleInfo objects. Save writes the counters through
 * UtilsTableData and the current map's fighters to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleManager : SingerMonoObject<BattleManager>
{

	public enum BossEndType
	{
		None,
		ToNextLvl
	}
	/// <summary>
	/// With ToNextLvl, winning a normal boss battle raises the level and restarts at the first
	/// enemy. With None, it only marks the boss as killed.
	/// </summary>
	public BossEndType bossEndType = BossEndType.ToNextLvl;
	/// <summary>
	/// 点击事件类型
	/// </summary>
	public enum ClickEventType{
		ClickAttack,
		ClickDownCD
	}

	public enum BattleType
	{
		Normal,
		Skill,
        Award
	}

	public ClickEventType clickEventType;
	/// <summary>
	/// 点击两次攻击频次
	/// </summary>
	public long clickCd = 100;
	/// <summary>
	/// 点击长按秒数
	/// </summary>
	public float clickDownSec = 0.5f;
	/// <summary>
	/// 战斗位置数
	/// </summary>
	public int battlePosCount = 10;
	/// <summary>
	/// Used only when HasBossBattle is false, where Init sets BossAllWave to BossCount /
	/// BossCountOneLvl, which is 40 / 8 = 5 with the defaults.
	/// </summary>
	public int BossCountOneLvl = 8;
	public System.Func<bool> IsStopCondition;
	public System.Func<bool> CanEnterBossBattle;
	public int BossCount = 40;
	public Func<int,bool> IsBossBattleFunc;
	public int BossAllWave = 5;
	public int BossBattleTime = 60;
	public bool HasBossBattle = true;
	public int curBimMap = -1;
	public Action<BattleCtrl,bool> OnBattleEnd;
	public Action<BattleCtrl,bool> OnEnterBattle;
	public Action<BattleInfo> OnGoToBattle;
	public Action<int,int,int> OnBackHome;
	public Action<BattleInfo,BattleInfo,bool> OnAttack;
	public Action<string>OnClickAttack;
	public bool CanChange = false;

	/// <summary>
	/// Each of these lists holds one entry per big map, indexed by map number. Init pads them to
	/// maxBitmapCount so every valid map index exists.
	/// </summary>
	public List<int> curTimes;
	public List<int> bossFigthed2;
	public List<int> curEmenyLvl;
	public List<int> bossIsFigthed;
	public List<int> bossIsKilled;
	public List<int> skillBossIndex;
	/// <summary>
	/// Outer index is the big map and inner index is the battle slot. Empty slots hold null, and
	/// each list has battlePosCount entries.
	/// </summary>
	public List<List<BattleInfo>> figthers;
	public BattleCtrl curBattle;
	int maxBitmapCount;
	GameState game;
	public UnlockBattleGridCtrl unlockBattleCtrl;

	/// <summary>
	/// Yields -1 when CanChange is set or when every slot is taken, and otherwise the lowest null
	/// slot of the current map.
	/// </summary>
	public int FirstEmptyPos{
		get{
			if(CanChange){
				return -1;
			}
			for(int i = 0;i < curFigther.Count;i++){
				if(curFigther[i] == null){
					return i;
				}
			}
			return -1;
		}
	}

	public void Init (int _maxBitmapCount = 1 ,GameState _game = null)
	{
		this.game = _game;
		unlockBattleCtrl = new UnlockBattleGridCtrl();
		unlockBattleCtrl.init();
		DontDestroyOnLoad(gameObject);
		maxBitmapCount = _maxBitmapCount;
		// The slot count comes from the unlock controller, so the default of 10 set on the field
		// is always overwritten here.
		battlePosCount = unlockBattleCtrl.GetLockCount();
		if(!HasBossBattle) {
			BossAllWave = BossCount / BossCountOneLvl;
		}
		// Stored lists may be shorter than the map count. Missing maps start at wave 0, level 1
		// and with all boss flags cleared.
		curTimes = UtilsTableData.GetIntListFromCache (BATTLE_TIMES);
		while (curTimes.Count < maxBitmapCount) {
			curTimes.Add (0);
		}
		curEmenyLvl = UtilsTableData.GetIntListFromCache (BATTLE_LVL);
		while (curEmenyLvl.Count < maxBitmapCount) {
			curEmenyLvl.Add (1);
		}
		bossFigthed2 = UtilsTableData.GetIntListFromCache (BOSS_FIGTHED2);
		while (bossFigthed2.Count < maxBitmapCount) {
			bossFigthed2.Add (0);
		}
		bossIsFigthed = UtilsTableData.GetIntListFromCache (IS_BOSS_FIGTHED);
		while (bossIsFigthed.Count < maxBitmapCount) {
			bossIsFigthed.Add (0);
		}
		bossIsKilled = UtilsTableData.GetIntListFromCache (IS_BOSS_KILLED);
		while (bossIsKilled.Count < maxBitmapCount) {
			bossIsKilled.Add (0);
		}
		skillBossIndex = UtilsTableData.GetIntListFromCache (SKILL_BOSS_INDEX);
		while (skillBossIndex.Count < maxBitmapCount) {
			skillBossIndex.Add (0);
		}
		figthers = new List<List<BattleInfo>> ();
		for (int i = 0; i < maxBitmapCount; i++) {
			// Each map's deployed fighters are stored as JSON under the save key with the map
			// number appended. A missing entry gives an empty list, so the map starts with all
			// slots null.
			BattleInfoList infoList = JsonUtility.FromJson<BattleInfoList> (PlayerPrefs.GetString (FIGHTRT_SAVE_KEY + i, string.Empty));
			if (infoList == null) {
				infoList = new BattleInfoList ();
			}
			if (infoList.actors == null) {
				infoList.actors = new List<BattleInfo> ();
			}
			List<BattleInfo> f = new List<BattleInfo> ();
			for (int j = 0; j < battlePosCount; j++) {
				f.Add (null);
			}
			figthers.Add (f);
			// Saved actors go back into the slot recorded in their own battleIndex, not in their
			// order in the list.
			UtilsCollections.ListDoSomething (infoList.actors, (act, ind) => {
				figthers[i][act.battleIndex] = act;
			});
		}
		initBattle ();
	}

	void initBattle ()
	{
		if (curBattle == null) {
			curBattle = new BattleCtrl ();
		}
	}

	/// <summary>
	/// 增加战斗队列格子
	/// </summary>
	public void FreshFigthers(){
		// Only growth is handled. If 10 slots were unlocked and now 12 are, every map's list gets
		// 2 more null slots. When the count stays the same or drops, only battlePosCount is
		// updated.
		int diff = unlockBattleCtrl.GetLockCount() - battlePosCount;
		battlePosCount = unlockBattleCtrl.GetLockCount();
		if(diff <= 0){
			return;
		}
		for(int i = 0;i < diff;i++){
			UtilsCollections.ListDoSomething(figthers, (f, ind) => f.Add(null));
		}
		Debug.Log("增加了" + diff + "个格子，当前格子数为:" + figthers[curBimMap].Count);
	}

	/// <summary>
	/// vip增加战斗队列格子
	/// </summary>
	public void VipFreshFigthers(){
		// The current map's fighters are written out first because the rebuild below reloads every
		// map from PlayerPrefs. Other maps come back as they were last stored.
		saveBattle();
		unlockBattleCtrl.init();
		// 重新获取
		battlePosCount = unlockBattleCtrl.GetLockCount();
		figthers = new List<List<BattleInfo>> ();
		for (int i = 0; i < maxBitmapCount; i++) {
			BattleInfoList infoList = JsonUtility.FromJson<BattleInfoList> (PlayerPrefs.GetString (FIGHTRT_SAVE_KEY + i, string.Empty));
			if (infoList == null) {
				infoList = new BattleInfoList ();
			}
			if (infoList.actors == null) {
				infoList.actors = new List<BattleInfo> ();
			}
			List<BattleInfo> f = new List<BattleInfo> ();
			for (int j = 0; j < battlePosCount; j++) {
				f.Add (null);
			}
			figthers.Add (f);
			UtilsCollections.ListDoSomething (infoList.actors, (act, ind) => {
				figthers[i][act.battleIndex] = act;
			});
		}
	}

	public int GetCurLvl(int bmp){
		return curEmenyLvl[bmp];
	}

	/// <summary>
	/// 开始或进入某个关卡
	/// </summary>
	/// <param name="bmt">Bitmap type 大地图类型</param>
	/// <param name="lvl">关卡</param>
	/// <param name="bossBattle">是否boss战斗</param>
	/// <param name="_battleType"></param>
	/// <param name="_isSecond"></param>
	public void EnterBattle(int bmt,int lvl = -1,bool bossBattle = false ,BattleMgr.BattleType _battleType = BattleMgr.BattleType.Normal,bool _isSecond = false ){
		isSecond = _isSecond;
		// A map index past the end is clamped to the last map. With maxBitmapCount 3, a request
		// for map 5 enters map 2.
		bmt = Mathf.Min(bmt,maxBitmapCount - 1);
		bool changeLvl = false;
		// The fighters are saved before curBimMap changes, because saveBattle writes the slots of
		// whatever map is current.
		if(curBimMap != -1 && curBimMap != bmt){
			saveBattle();
			changeLvl = true;
		}
		curBimMap = bmt;
		if(bossBattle){
			bossIsFigthed[bmt] = 1;
		}
		if(lvl == -1){
			lvl = curEmenyLvl[bmt];
		}
		// Moving to a different level resets that map's wave counter and both boss flags. Staying
		// on the stored level keeps the progress.
		if(curEmenyLvl[bmt] != lvl){
			curEmenyLvl[bmt] = lvl;
			curTimes[bmt] = 0;
			bossIsFigthed[bmt] = 0;
			bossIsKilled[bmt] = 0;
		}
		int times = curTimes[curBimMap];
		// The wave counter wraps. If the level has 10 enemies and curTimes is 10, both the local
		// copy and the stored value go back to 0.
		if(times >= SingerObject<BattleWrap>.inst.GetEnemyCount(lvl)){
			times = curTimes[curBimMap] = 0;
		}
		// Skill battles take their enemy index from skillBossIndex, which only DoBattleEnd moves
		// forward, instead of from the wave counter.
		if(_battleType == BattleMgr.BattleType.Skill){
			times = skillBossIndex[curBimMap];
		}
		curBattle.StartBattle(curBimMap,times,lvl,bossBattle,_battleType);
		if(OnEnterBattle != null){
			OnEnterBattle(curBattle,changeLvl);
		}
		SingerObject<BattleWrap>.inst.EnterBattle(curBimMap);
	}

    // 重新开始战斗
    public void ReStartBattle() {
        if (curBattle != null)
        {
            // Re-enters the same map and level as a boss battle with isSecond set, keeping the
            // current battle type.
            EnterBattle(curBimMap, curEmenyLvl[curBimMap], true, curBattle.battleType, true);
        }
    }


	/// <summary>
	/// 进入下一个战斗
	/// </summary>
	public void ToNextBattle(){
        // With no CanEnterBossBattle delegate, or once the boss has been fought or killed on this
        // map, IsBossBattle(level) decides the boss flag. Otherwise the delegate decides. Entering
        // with the flag set marks the boss as fought, so later calls take this first branch.
        if (CanEnterBossBattle == null || bossIsFigthed[curBimMap] == 1 || bossIsKilled[curBimMap] == 1)
        {
            curTimes[curBimMap]++;
            EnterBattle (curBimMap, curEmenyLvl [curBimMap], IsBossBattle (curEmenyLvl [curBimMap]));
        }
        else
        {
            if(!CanEnterBossBattle())//是否可以进入boss模式
            {
                curTimes[curBimMap]++;
                EnterBattle (curBimMap, curEmenyLvl [curBimMap], false);
            }
            else 
            {
                curTimes[curBimMap]++;
                EnterBattle (curBimMap, curEmenyLvl [curBimMap], true);
            }
        }
	}

	public bool IsBossBattle(){
		return (curBattle != null && curBattle.isBossBattle);
	}

	public bool IsBossBattle(int lvl){
		return IsBossBattleFunc != null && IsBossBattleFunc(lvl);
	}
	public bool isSecond = false;

	/// <summary>
	/// 该场景和位置是否已经出战
	/// </summary>
	/// <returns>The in battle.</returns>
	/// <param name="scene">Scene.</param>
	/// <param name="ind">Ind.</param>
	public bool IsInBattle(int scene,int ind){
		if(curBimMap == -1){
			return false;
		}
		for(int i = 0;i < curFigther.Count;i++){
			if(curFigther[i] != null && curFigther[i].smallScene == scene && curFigther[i].index == ind){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 获取位置索引
	/// </summary>
	/// <returns>The battle index.</returns>
	/// <param name="scene">Scene.</param>
	/// <param name="ind">Ind.</param>
	public int GetBattleIndex(int scene,int ind){
		for(int i = 0;i < curFigther.Count;i++){
			if(curFigther[i] != null && curFigther[i].smallScene == scene && curFigther[i].index == ind){
				return i;
			}
		}
		return -1;
	}

	long preClickTime;

	float curCd;
	/// <summary>
	/// 进入场景
	/// </summary>
	/// <param name="scene">Scene.</param>
	/// <param name="ind">Ind.</param>
	/// <param name="lvl">Lvl.</param>
	/// <param name="battleIndex">Battle index.</param>
	public int GoToBattle(int scene,int ind,int lvl,int battleIndex = -1){

		// A free slot must exist even when an explicit battleIndex is passed, and the same scene
		// and index pair cannot be deployed twice.
		int index = FirstEmptyPos;
		if(index == -1){
			return -1;
		}
		if(IsInBattle(scene,ind)){
			return -1;
		}
		
		BattleInfo ba = SingerObject<ObjectPoolMgr>.inst.GetFromPool<BattleInfo>();
		// The pooled object takes its stats from the player template at index lvl. On maps above 0
		// its attack is also multiplied by that map's money rate, using big-number strings.
		BattleInfo clone = SingerObject<BattleWrap>.inst.actorsPlayer[lvl];
		BattleManager.CloneActor(ba,clone);
		if(curBimMap > 0){
			ba.Attack = SLongNumberCalculator.multiply(ba.Attack, SingerObject<BattleWrap>.inst.GetBigMapMoneyRate(curBimMap));
		}
		
		// Fighters start with a full cooldown, so they do not attack on their first tick.
		ba.curAtkCd = ba.AtkCd;
		ba.index = ind;
		ba.smallScene = scene;
		if(battleIndex == -1){
			battleIndex = index;
		}
		ba.battleIndex = battleIndex;
		// When an explicit slot is already taken, its fighter is sent home and returned to the
		// pool before the new one takes its place.
		BackHome(battleIndex);
		curFigther[battleIndex] = ba;
		if(OnGoToBattle != null){
			OnGoToBattle(ba);
		}
		return battleIndex;
	}

	/// <summary>
	/// 回到第一个怪
	/// </summary>
	public void ReturnFirstEnemy(){
		curTimes[curBimMap] = 0;
		bossFigthed2[curBimMap] = 0;
	}

	/// <summary>
	/// 回家
	/// </summary>
	/// <param name="scene">Scene.</param>
	/// <param name="ind">Ind.</param>
	public void BackHome(int scene,int ind){
		int battleIndex = GetBattleIndex(scene,ind);
		if(battleIndex != -1){
			BackHome(battleIndex);
		}
	}

	/// <summary>
	/// 回家
	/// </summary>
	/// <param name="battleIndex">Battle index.</param>
	public void BackHome(int battleIndex){
		// The callback reads the scene and index before the object goes back to the pool, where it
		// may be reused.
		BattleInfo info = curFigther[battleIndex];
		if(info != null){
			curFigther[battleIndex] = null;
			if(OnBackHome != null){
				OnBackHome(info.smallScene,info.index,battleIndex);
			}
			SingerObject<ObjectPoolMgr>.inst.ReturnPool<BattleInfo>(info);
		}
	}

	/// <summary>
	/// One shared list is returned by every call and cleared at the start of the next one, so
	/// callers must copy it if they keep it.
	/// </summary>
	List<int> noActorPos = new List<int>();

	public List<int> GetNoActorPosition(){
		noActorPos.Clear();
		for(int i = 0;i < battlePosCount;i++){

			if(curFigther[i] == null){
				noActorPos.Add(i);
			}
		}
		return noActorPos;
	}

	/// <summary>
	/// Throws while curBimMap is still -1, so it needs a prior EnterBattle.
	/// </summary>
	public List<BattleInfo> curFigther{
		get{
			return figthers [curBimMap];
		}
	}

	public BattleInfo GetActor(int index){
		return UtilsCollections.GetByIndex (curFigther, index);
	}

	public float GetCurAtkSpeed(int bmp){
		return SingerObject<AttackSpeedManager>.inst.curSpeed;
	}

	public float GetBaseAtkSpeed(int bmp){
		return SingerObject<AttackSpeedManager>.inst.baseSpeed;
	}

	public float GetAtkRate(){
		return SingerObject<BattleWrap>.inst.GetAtkRate(curBimMap);
	}

	public void ClickAttack(int ind){
		if (isStop())
			return;
		BattleInfo ba = GetActor (ind);
		if (ba != null) {
			switch(clickEventType){
				case ClickEventType.ClickAttack: 
				long currentTime = UtilsTime.GetNowMilSecond();
				// Clicks are throttled in milliseconds. With clickCd 100, a click 80 ms after the
				// last counted one is ignored and one 120 ms after goes through.
				if (currentTime - preClickTime > clickCd) {
					preClickTime = currentTime;
					baAttack (ba);
				}
				break;
				
				case ClickEventType.ClickDownCD: 
				downCd(ba);
				break;
			}
		}
	}

	/// <summary>
	/// 普通玩家点击攻击
	/// </summary>
	public void ClickAttack(){
		if (isStop()) {
			// While play is stopped, a click is handled only during guide step 2. Otherwise it is
			// dropped.
			if(SingerObject<GuideMgr>.inst.IsGuiding && SingerObject<GuideMgr>.inst.curGuideId == 2)//点击1，2个人物后弹过场引导点金币
            {
				switch(clickEventType){
					case ClickEventType.ClickAttack: 
					long currentTime = UtilsTime.GetNowMilSecond();
					if (currentTime - preClickTime > clickCd) 
					{
						preClickTime = currentTime;
						// Click money is the map's money per second times the click rate. The
						// battle gets this base amount, and listeners get it multiplied by the
						// buff rate.
						string money = SLongNumberCalculator.multiply(SingerObject<BattleWrap>.inst.GetMoneyPerSecond (curBimMap, false),SingerObject<BattleWrap>.inst.GetClickRate());
						curBattle.ClickAttack (money);
						money = SLongNumberCalculator.multiply(money, SingerObject<SceneThingManager>.inst.GetBuffRate());
						if(OnClickAttack != null){
							OnClickAttack(money);
						}
					}
					break;
					
					case ClickEventType.ClickDownCD: 
					UtilsCollections.ListDoSomething<BattleInfo>(curFigther,(actor,ind) =>{
						downCd(actor);
					});
					break;
				}
			}

			//游戏停止返回等待事件
            return;
        }
		
		switch(clickEventType){
			case ClickEventType.ClickAttack: 
			long currentTime = UtilsTime.GetNowMilSecond();
			if (currentTime - preClickTime > clickCd) 
			{
				preClickTime = currentTime;
				string money = SLongNumberCalculator.multiply(SingerObject<BattleWrap>.inst.GetMoneyPerSecond (curBimMap, false),SingerObject<BattleWrap>.inst.GetClickRate());
				curBattle.ClickAttack (money);
				money = SLongNumberCalculator.multiply(money, SingerObject<SceneThingManager>.inst.GetBuffRate());
				if(OnClickAttack != null){
					OnClickAttack(money);
				}
			}
			break;
			
			case ClickEventType.ClickDownCD: 
			UtilsCollections.ListDoSomething<BattleInfo>(curFigther,(actor,ind) =>{
				downCd(actor);
			});
			break;
		}
	}


	void downCd(BattleInfo ba){
		if (ba == null) {
			return;
		}
		// Each click shortens the cooldown by clickDownSec. With AtkCd 1.2 and 0.4 left, one click
		// of 0.5 takes it to -0.1, which resets it to 1.2 and attacks.
		ba.curAtkCd -= clickDownSec;
		if (ba.curAtkCd <= 0) {
			ba.curAtkCd = ba.AtkCd;
			baAttack (ba);	
		}
	}

	/// <summary>
	/// 角色攻击
	/// </summary>
	/// <param name="ba">Ba.</param>
	/// <param name="AddMoney">If set to <c>true</c> add money.</param>
	void baAttack(BattleInfo ba,bool AddMoney = true){
		curBattle.Attack (ba);
	}

	void FixedUpdate(){
		if (isStop()) {
			return;
		}
		// Speed-scaled time builds up until it reaches calCd, and then it is taken from every
		// fighter's cooldown at once. At speed 2 and a 0.02 step, three steps give 0.12.
		curCd += Time.deltaTime * SingerObject<AttackSpeedManager>.inst.curSpeed;

		if (curCd >= calCd) {
			UtilsCollections.ListDoSomething (curFigther, (v, ind) => {
				if (v != null) {
					v.curAtkCd -= curCd;
					if (v.curAtkCd <= 0) {
						// Any overshoot below zero is dropped, because the cooldown resets to the
						// full AtkCd.
						v.curAtkCd = v.AtkCd;
						curBattle.Attack (v);
					}
				}
			});
			curCd = 0;
		}
	}
	private float calCd = 0.1f;
	/// <summary>
	/// Attacks pause when the game is stopped, when no battle exists or it has ended, or when the
	/// optional external condition returns true.
	/// </summary>
	bool isStop(){
		if(game != null && game.isStop){
			return true;
		}
		return (curBattle == null || curBattle.IsEnd || (IsStopCondition != null && IsStopCondition()));
	}

	/// <summary>
	/// 攻击结束
	/// </summary>
	public void DoBattleEnd(bool isWin = true){
		// Only normal boss battles change level progress. A loss is allowed once: the first sets
		// bossFigthed2, and the second sends the map back to its first enemy, which also clears
		// that flag.
		if (curBattle.battleType == BattleMgr.BattleType.Normal && curBattle.isBossBattle) {
			if (isWin) {
				SingerObject<BattleWrap> .inst.RecordPassLvl (curBimMap, curEmenyLvl [curBimMap]);
				if (bossEndType == BossEndType.None) {
					bossIsKilled [curBimMap] = 1;
				} else {
					// At the maximum level the level stays the same, but the wave counter still
					// returns to the first enemy.
					if (!SingerObject<BattleWrap> .inst.IsMaxLvl (curEmenyLvl [curBimMap])) {
						curEmenyLvl [curBimMap]++;
					}
					ReturnFirstEnemy ();	
				}

			} else {	
				if (bossFigthed2[curBimMap] == 1) {
					ReturnFirstEnemy ();	
				} else {
					bossFigthed2[curBimMap] = 1;
				}
			}
		}else if ( curBattle.battleType == BattleMgr.BattleType.Skill) {
			// Each finished skill battle moves this map to the next skill boss, whether it was won
			// or lost.
			skillBossIndex[curBimMap]++;
		}
		if(OnBattleEnd != null){
			OnBattleEnd(curBattle,isWin);
		}
	}

	public static void CloneActor(BattleInfo target,BattleInfo source){
		target.Attack = source.Attack;
		target.AtkCd = source.AtkCd;
		// Hp is taken from the source's MaxHp, so a clone always starts at full health.
		target.Hp = source.MaxHp;
		target.MaxHp = source.MaxHp;
		target.name = source.name;
		target.Def = source.Def;
		target.id = source.id;
	}

    #region 存储
    string FIGHTRT_SAVE_KEY {get{ return "_FIGHTRT_SAVE_KEY";} }
	string BATTLE_TIMES  {get { return "_BATTLE_TIMES"; } }
	string BATTLE_LVL {get { return "_BATTLE_LVL"; } }
	string BOSS_FIGTHED2 {get { return "_BOSS_FIGTHED2"; } }
	string IS_BOSS_FIGTHED {get { return "_IS_BOSS_FIGTHED"; } }
	string IS_BOSS_KILLED {get { return "_IS_BOSS_KILLED"; } } 
	string SKILL_BOSS_INDEX {get { return "_SKILL_BOSS_INDEX"; } }

	/// <summary>
	/// The six counter lists are saved for all maps, but fighters only for the current map. Other
	/// maps' fighters are written when EnterBattle switches away from them.
	/// </summary>
	public void Save(){
		UtilsTableData.SaveDatas (BATTLE_TIMES, curTimes);
		UtilsTableData.SaveDatas (BATTLE_LVL, curEmenyLvl);
		UtilsTableData.SaveDatas (BOSS_FIGTHED2,bossFigthed2);
		UtilsTableData.SaveDatas (IS_BOSS_FIGTHED, bossIsFigthed);
		UtilsTableData.SaveDatas (IS_BOSS_KILLED, bossIsKilled);
		UtilsTableData.SaveDatas (SKILL_BOSS_INDEX, skillBossIndex);
		saveBattle ();
	}
	
	BattleInfoList saveBal;
	void saveBattle(){
		if(saveBal == null){
			saveBal = new BattleInfoList ();
		}
		// The holder object is reused, but a new actor list is built each time, so only the
		// non-null slots present now are written.
		saveBal.actors = new List<BattleInfo> ();
		UtilsCollections.ListDoSomething (curFigther, (v, ind) => {
			if (v != null) {
				saveBal.actors.Add(v);
			}
		});
		PlayerPrefs.SetString (FIGHTRT_SAVE_KEY + curBimMap, JsonUtility.ToJson (saveBal));
	}
    #endregion
}
