/*
 * Builds the battle data the manager runs on and answers its queries. Init runs once: it turns
 * item data into player attack templates and the boss table into per-level minion lists whose last
 * entry becomes that level's boss, or into one flat enemy list when boss battles are off. It then
 * initialises BattleMgr and installs the callbacks that SceneThingManager, BattleMgr and
 * AttackSpeedManager call. The remaining methods convert boss stats and rates, scaling values by
 * the map's money rate for any map other than 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleMoney
{
    public string moneyValue;
    public string unit;
}
//与底层交互，实际使用的逻辑
public class BattleWrap : SingerObject<BattleWrap>
{
    //装扮场景：关卡数 - 怪物数据
    public Dictionary<int, List<BattleInfo>> actorsEmenyHasBossBattle;
    /// <summary>
    /// One boss per level, taken off the end of that level's list in Init.
    /// </summary>
    public Dictionary<int, BattleInfo> actorsBoss;
    /// <summary>
    /// Filled only when HasBossBattle is false.
    /// </summary>
    public List<BattleInfo> actorsEmeny;
    //数据生成，复制数据，保证数据不复用
    public Dictionary<int, BattleInfo> actorsPlayer;
    /// <summary>
    /// Created in SetComponent, which must run before EnterBattle uses it.
    /// </summary>
    public BattleClickEvent bce;

    /// <summary>
    /// 初始化战斗组件：BOSS战显示条+玩家点击事件
    /// </summary>
    public void SetComponent(MouseDragMgr _mdm,CutDownBar cdb)
    {
        bce = new BattleClickEvent();
        bce.init(_mdm, 0);
        // Reaches into BattleMgr.curBattle, which exists only after BattleMgr.Init.
        SingerMonoObject<BattleMgr>.inst.curBattle.SetBossCd(cdb);
    }
    bool isInit;
    public void Init(GameState game)
    {
        // Repeated calls do nothing; Save checks the same flag.
        if (isInit) { return; }
        isInit = true;
        //-------------------玩家战斗数据----------
        actorsPlayer = new Dictionary<int, BattleInfo>();
        BattleInfo temp = null;
        UtilsCollections.DicDoSomething(SingerObject<CombineThingDataManager>.inst.thingData, (k, v) =>{
            temp = new BattleInfo();
            temp.Hp = "1";
            temp.AtkCd = v.tableData.atk_cd;
            // Each template has Hp 1 and attack equal to money per second times attack cooldown,
            // e.g. 50 per second with AtkCd 2 gives Attack 100.
            temp.Attack = SLongNumberCalculator.multiply(v.moneyPerSec, temp.AtkCd);
            temp.id = v.tableData.id;
            actorsPlayer[k] = temp;
        });
        //-----------------装扮场景hasBoss----------
        if (SingerMonoObject<BattleMgr>.inst.HasBossBattle)
        {
            actorsEmenyHasBossBattle = new Dictionary<int, List<BattleInfo>>();
            //装扮场景BOSS数据集合
            actorsBoss = new Dictionary<int, BattleInfo>();
            UtilsCollections.ListDoSomething(TableBossInfoList.inst.list, (bo, ind) => {
                // Rows are grouped by lvl in table order.
                if (!actorsEmenyHasBossBattle.ContainsKey(bo.lvl)) actorsEmenyHasBossBattle[bo.lvl] = new List<BattleInfo>();
                temp = TableBossToBa(bo);
                actorsEmenyHasBossBattle[bo.lvl].Add(temp);
            });
            //生成Boss数据，数组每n个关卡，最后一个生成Boss数据，集合剔除最后一个
            UtilsCollections.DicDoSomething(actorsEmenyHasBossBattle, (k, v) => {
                //k 关卡，v 生成的具体怪物数据
                int last = v.Count - 1;
                // E.g. a level with 9 rows keeps 8 minions and makes the 9th its boss, so
                // GetEnemyCount reports 8.
                BattleInfo bi = v[last];
                v.Remove(bi);
                actorsBoss[k] = bi;
            });
            SingerObject<BattleLvMgr>.inst.Init(actorsEmenyHasBossBattle);
        }
        else
        {
            //--------------小场景小怪物数据-------------
            actorsEmeny = new List<BattleInfo>();
            UtilsCollections.ListDoSomething(TableBossInfoList.inst.list, (bo, ind) => {
                temp = TableBossToBa(bo);
                actorsEmeny.Add(temp);
            });
        }
        //--------有了怪就可以战斗了啊----------
        SingerMonoObject<BattleMgr>.inst.Init(1,game);
        SingerObject<SceneThingManager>.inst.HasBattle = true;
        // Lets SceneThingManager ask whether an actor is fighting on any map, not just the current
        // one; an unknown map gives false.
        SingerObject<SceneThingManager>.inst.IsInBattle = (bmt,sst,ind) => {
            //底层使用
            List<BattleInfo> inBattle = UtilsCollections.GetByIndex(SingerMonoObject<BattleMgr>.inst.figthers, (int)bmt);
            if (inBattle != null) {
                for (int i = 0; i < inBattle.Count; i++) {
                    if (inBattle[i] != null && inBattle[i].smallScene == (int)sst && inBattle[i].index == ind) {
                        return true;
                    }
                }
            }
            return false;
        };
        SingerMonoObject<BattleMgr>.inst.IsBossBattleFunc = (lvl) => {
            // A level becomes a boss fight once the current map's minion count reaches the number
            // of minions kept for it; levels without rows never do.
            if (actorsEmenyHasBossBattle.ContainsKey(lvl)) {
                int curTimes = SingerMonoObject<BattleMgr>.inst.curTimes[SingerMonoObject<BattleMgr>.inst.curBimMap];
                return curTimes >= actorsEmenyHasBossBattle[lvl].Count;
            }
            return false;
        };
        SingerObject<AttackSpeedManager>.inst.GetBaseAtkSpeed = (bmt) => {
            //装扮场景直接是1
            return 1;
        };
    }
    public bool IsMaxLvl(int lvl) {
        return SingerObject<BattleLvMgr>.inst.IsMaxLvl(lvl);
    }

    public BattleCtrl GetCurBattle() { return SingerMonoObject<BattleMgr>.inst.curBattle; }

    /// <summary>
    /// 获得指定关卡的Boss战
    /// </summary>
    /// <param name="lvl">某个装扮场景关卡</param>
    /// <returns></returns>
    public BattleInfo GetBossData(int lvl) {
        if (actorsBoss != null&&actorsBoss.ContainsKey(lvl)) {
            return actorsBoss[lvl];
        }
        return null;
    }
    string zero = "0";
    /// <summary>
    /// 获得指定关卡的Boss的血量 直接转换为大场景的血量
    /// </summary>
    public string GetBossHp(int lvl,int bmt) {
        BattleInfo ba = GetBossData(lvl);
        if (ba != null) {
            return GetValueInBmt( ba.Hp,bmt);
        }
        return zero;
    }
    /// <summary>
    /// boss的pass time
    /// </summary>
    /// <param name="bmt"></param>
    /// <returns></returns>
    public float GetBossPassTime(int lvl, int bmt)
    {
        BattleInfo ba = GetBossData(lvl);
        if (ba != null)
        {
            // Returns the table's pass_time, stored in AtkCd, or 0 when the level has no boss.
            return ba.AtkCd;
        }
        return 0;
    }
    /// <summary>
    /// 关卡技能点
    /// </summary>
    /// <param name="lvl"></param>
    /// <param name="bmt"></param>
    /// <returns></returns>
    public string GetBossSkillPoint(int lvl,int bmt) {
        BattleInfo ba = GetBossData(lvl);
        if (ba != null) {
            return GetValueInBmt(ba.Sp, bmt);
        }
        return zero;
    }
    /// <summary>
    /// 存储战斗起始关卡「存储当前关卡」
    /// </summary>
    public void Save() {
        // Does nothing before Init; level progress is saved only in boss mode.
        if (isInit) {
            SingerMonoObject<BattleMgr>.inst.Save();
            if (SingerMonoObject<BattleMgr>.inst.HasBossBattle)
            {
                SingerObject<BattleLvMgr>.inst.Save();
            }
        }
    }
    /// <summary>
    /// 装扮场景切换
    /// </summary>
    /// <param name="bmt"></param>
    public void EnterBattle(int bmt) {
        bce.ResetBigMap(bmt);
    }
    string GetValueInBmt( string val, int bmt) {
        // Map 0 returns the value unchanged; other maps multiply it by that map's money rate.
        if (bmt == 0) { return val; }
        return SLongNumberCalculator.multiply(val, SingerObject<GetMoneyMgr>.inst.GetBigMapMoneyRate((SceneThingManager.BigMapType)bmt));
    }
    /// <summary>
    /// Boss表转战斗信息
    /// </summary>
    /// <param name="ta"></param>
    /// <returns></returns>
    BattleInfo TableBossToBa(TableBossInfo ta) {
        BattleInfo ba = new BattleInfo();
        if (ta != null) {
            float result = 0f;
            // Each table value is a number string plus a unit; the number is parsed as a float (0
            // if unparsable) and multiplied by the unit's value. pass_time goes into AtkCd and
            // iconID into id, and a null row gives a blank BattleInfo.
            float.TryParse(ta.hp,out result);
            ba.MaxHp = ba.Hp = SLongNumberCalculator.multiply(SingerObject<SLongUnitTransform>.inst.GetUnitIntFormat(ta.hp_unit), result);
            result = 0f;
            float.TryParse(ta.skill_point,out result);
            ba.Sp = SLongNumberCalculator.multiply(SingerObject<SLongUnitTransform>.inst.GetUnitIntFormat(ta.skill_point_unit) , result);
            ba.AtkCd = ta.pass_time;
            ba.id = ta.iconID;
        }
        return ba;
    }
    /// <summary>
    /// 获得攻击力加成
    /// </summary>
    /// <param name="bmp"></param>
    /// <returns></returns>
    public float GetAtkRate(int bmp) {
        return SingerObject<SceneThingManager>.inst.GetMoneyRate((SceneThingManager.BigMapType)bmp,false);
    }
    /// <summary>
    /// 获得指定装扮关卡的小兵数量
    /// //普通小兵只有5波，后面都是装扮场景Boss
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public int GetEnemyCount(int lvl) {
        List<BattleInfo> li = UtilsCollections.GetByKey(actorsEmenyHasBossBattle, lvl);
        if (li != null) {
            // Returns 0 for a level with no minion rows, which makes EnterBattle reset the minion
            // index to 0.
            return li.Count;
        }
        return 0;
    }
    /// <summary>
    /// 获得已经装扮物品的收益
    /// </summary>
    /// <returns></returns>
    public string GetMoneyPerSecond(int bmt,bool addBuff) {
        return SingerObject<GetMoneyMgr>.inst.GetMaxThingMoneyPerSecond((SceneThingManager.BigMapType)bmt,true, addBuff);
    }

    public string GetBigMapMoneyRate(int bmt)
    {
        return SingerObject<GetMoneyMgr>.inst.GetBigMapMoneyRate((SceneThingManager.BigMapType)bmt);
    }
    /// <summary>
    /// 获得点击收益的倍率 收益是 等级1的 倍率 * 兑换比
    /// </summary>
    /// <returns></returns>
    public float GetClickRate()
    {
        // clickRate is a percentage, e.g. 150 gives 1.5.
        return SceneProjectEntry.gameSetting.clickRate/100f;
    }
    public void RecordPassLvl(int bmt, int lvl) {
        SingerObject<BattleLvMgr>.inst.RecordPassLvl(bmt, lvl);
    }
}
