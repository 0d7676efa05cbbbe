/// <summary>
/// 战斗设置
/// </summary>
public class BattleCtrl {

	/// <summary>
    /// 敌人
    /// </summary>
    public BattleInfo enemy;
    /// <summary>
    /// 大地图类型
    /// </summary>
    public int bigMapType;
    /// <summary>
    /// 层级
    /// </summary>
    public int lvl;
	/// <summary>
	/// Boss的战斗
	/// </summary>
    public bool isBossBattle;
	/// <summary>
	/// 倒计时条
	/// </summary>
    public CutDownBar bossCd;
	/// <summary>
	/// 存储当前的战斗类型
	/// </summary>
	public BattleMgr.BattleType battleType;

    /// <summary>
    /// 是否结束
    /// </summary>
    public bool IsEnd = true;

    private string zero = "0";

    public void Attack(BattleInfo ba) {
        if (ba != null && enemy != null && !IsEnd) {
            string realAtk = SLongNumberCalculator.multiply(ba.Attack, SingerMonoObject<BattleMgr>.inst.GetAtkRate());
            if (SLongNumberCalculator.num1BiggerThanNum2(enemy.Hp, realAtk) == 1) {
                enemy.Hp = SLongNumberCalculator.sub(enemy.Hp, realAtk);
            } else {
                enemy.Hp = zero;
                killEnemy();
            }
            UtilsEvent.Excute(SingerMonoObject<BattleMgr>.inst.OnAttack, ba, enemy, enemy.Hp == zero);
        }
    }

    public void ClickAttack(string atk) {
        if (enemy != null) {
            if (SLongNumberCalculator.num1BiggerThanNum2(enemy.Hp, atk) == 1) {
                enemy.Hp = SLongNumberCalculator.sub(enemy.Hp, atk);
            } else {
                enemy.Hp = zero;
                killEnemy();
            }
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartBattle(int _bigMapType, long times, int _lvl, bool isBoss,BattleMgr.BattleType _battleType) {
        bigMapType = _bigMapType;
        isBossBattle = isBoss || _battleType != BattleMgr.BattleType.Normal;
        battleType = _battleType;
        if (!SingerMonoObject<BattleMgr>.inst.HasBossBattle) {
            lvl = (int)(times / SingerMonoObject<BattleMgr>.inst.BossCountOneLvl);
            int bossAllWave = SingerMonoObject<BattleMgr>.inst.BossAllWave;
            int enemyInd = lvl % bossAllWave;
            int realInd = (int)(times % SingerMonoObject<BattleMgr>.inst.BossCountOneLvl + enemyInd * SingerMonoObject<BattleMgr>.inst.BossCountOneLvl);
            enemy = SingerObject<ObjectPoolMgr>.inst.GetFromPool<BattleInfo>();
            BattleMgr.CloneActor(enemy, GetEnemyData(realInd));
            enemy.Hp = enemy.MaxHp = (times * 100).ToString();
            
        } else {
            lvl = _lvl;
            if (isBoss) {
                enemy = SingerObject<ObjectPoolMgr>.inst.GetFromPool<BattleInfo>();
                BattleMgr.CloneActor(enemy, GetBossData(_lvl));
            } else {
                int ind = (int)(times % SingerObject<BattleWrap>.inst.GetEnemyCount(_lvl));
                enemy = SingerObject<ObjectPoolMgr>.inst.GetFromPool<BattleInfo>();
                BattleMgr.CloneActor(enemy, GetEnemyData(_lvl, ind));
            }
        }
        IsEnd = false;
        if (isBoss || _battleType != BattleMgr.BattleType.Normal) {
            startCd();
        }
    }

    /// <summary>
    /// 设置Boss倒计时条
    /// </summary>
    public void SetBossCd(CutDownBar cd) {
        bossCd = cd;
        if (bossCd != null) {
            bossCd.OnTimeEnd = (_cd) => {
                beEnd(false);
            };
            UtilsGameObject.SetActive(bossCd, false);
        }
    }

    /// <summary>
    /// 开始倒计时
    /// </summary>
    private void startCd() {
        if (bossCd != null) {
            UtilsGameObject.SetActive(bossCd, true);
            bossCd.StartCutDown(SingerObject<BattleWrap>.inst.GetBossPassTime(lvl, bigMapType), false);
        }
    }

    /// <summary>
    /// 停止倒计时
    /// </summary>
    private void stopCd() {
        UtilsGameObject.SetActive(bossCd, false);
        bossCd.Stop();
    }

    /// <summary>
    /// 杀死敌人
    /// </summary>
    private void killEnemy() {
        beEnd(true);
    }

    private void beEnd(bool flag) {
        SingerObject<ObjectPoolMgr>.inst.ReturnPool(enemy);
        stopCd();
        IsEnd = true;
        SingerMonoObject<BattleMgr>.inst.DoBattleEnd(flag);
    }

    private BattleInfo GetEnemyData(int ind) {
        return UtilsCollections.GetByIndex(SingerObject<BattleWrap>
            .inst.actorsEmeny, ind);
    }

    private BattleInfo GetEnemyData(int lvl, int ind) {
        return UtilsCollections.GetByIndex(UtilsCollections.GetByKey(SingerObject<BattleWrap>
            .inst.actorsEmenyHasBossBattle, lvl), ind);
    }

    private BattleInfo GetBossData(int lvl) {
        return SingerObject<BattleWrap>.inst.GetBossData(lvl);
    }
}
