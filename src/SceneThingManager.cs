/*
 * Keeps the per-scene grid of item cells and the rules that change it: producing items into empty
 * unlocked cells, opening boxes, merging or swapping two cells, upgrading and deleting cells, and
 * computing unlock counts, production levels, cooldowns and earning rates. Each cell is an int in
 * things: 0 is empty, a positive value is an item level, a negative value is an unopened box
 * holding level -v (below -buyIdOffset for a bought box), and rareIdOffset marks a rare box. Init
 * must run before the other methods, since it loads settings, skill managers, highest levels,
 * cooldown levels and cell lists from the cache. Save writes them back under keys prefixed with
 * the product name. Changes are reported through the public delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 场景格子管理类。储存场景格子信息数据，处理场景格子销毁、产生等操作
/// </summary>
public class SceneThingManager : SingerObject<SceneThingManager>
{
    /// <summary>
    /// Init and Save build data for one big map only, so Earth is the single map in use.
    /// </summary>
    public enum BigMapType
    {
        Earth,
        Max
    }

    public enum SmallSceneType
    {
        One,
        Max
    }

    /// <summary>
    /// 合并结果
    /// </summary>
    public enum CombineType
    {
        /// <summary>
        /// Swap is also returned for two equal items that may not merge, and in that case
        /// CombineThing leaves both cells untouched; Full means the next scene had no free cell.
        /// </summary>
        None,
        Swap,
        Combine,
        CombineToNextScene,
        Full,
    }

    #region 事件

    public Action<BigMapType, SmallSceneType, int> OnDeleteThing;

    /// <summary>
    /// Receives the level a merge would produce; returning false blocks the merge, which
    /// CombineThing reports as Swap.
    /// </summary>
    public Func<int, bool> CanCombineThingOtherCondition;
    public Action<BigMapType, SmallSceneType, int, bool> OnOpenEgg;

    public Action<BigMapType, int> OnCombineThing;

    /// <summary>
    /// The int is a change in the number of occupied cells in that scene: -1 after a same-scene
    /// merge or delete, +1 after producing.
    /// </summary>
    public Action<BigMapType, SmallSceneType, int> OnPosCountChange;

    public Action<BigMapType, SmallSceneType, int> OnOpenRareEgg;
    public Action<BigMapType, SmallSceneType, int> OnUpgradeThingLvl;

    public Action<BigMapType, int> OpenNewLvl;

    public Action<BigMapType, SmallSceneType, int> OnProduceNewThing;
    #endregion

    /// <summary>
    /// Key of the skill whose current level plus one gives the production level used when
    /// ProduceLvlAutoUpgrade is false.
    /// </summary>
    private const int SkillId_ProduceThing = 3;

    //======================================Ctrl
    /// <summary>
    /// 解锁格子等级管理类
    /// </summary>
    public UnlockGridCtrl unlockGridLvl;
    private UnlockNPCCtrl unlockNpcLvl;
    //======================================Const
    private const float MaxCD = 5.0f;
    /// <summary>
    /// Cooldown in seconds is MaxCD minus this per upgrade level, so level 2 waits 5 - 2 = 3
    /// seconds.
    /// </summary>
    private const float LvlDecreaseCD = 1.0f;//1级时减少的等待时间

    /// <summary>
    /// 产生新格子的CD
    /// </summary>
    public List<float> newThingCds;//num=maxlvl

    /// <summary>
    /// 限制产生新格子CD的等级
    /// </summary>
    public List<int> newThingCdLvls;//num=maxlvl

    /// <summary>
    /// 产生新格子的等级
    /// </summary>
    public List<int> produceNewThingLvls;//num=maxlvl
    /// <summary>
    /// key1=场景 key2=场景 格子状态
    /// </summary>
    public Dictionary<BigMapType, Dictionary<SmallSceneType, List<int>>> things;

    /// <summary>
    /// 最大等级
    /// </summary>
    public int MaxLvl;

    /// <summary>
    /// When true, the production level follows the highest merged level through the combine data
    /// table; when false it comes from produceNewThingLvls.
    /// </summary>
    public bool ProduceLvlAutoUpgrade = true;
    /// <summary>
    /// 是否可以在场景外以一定速度产生新的格子
    /// </summary>
    public bool CanOfflineGetNewThing = true;

    /// <summary>
    /// Cells per small scene; every loaded list is padded to this length. Init overwrites it from
    /// game settings.
    /// </summary>
    public int SmallSceneMaxCount = 16;
    /// <summary>
    /// Levels per small scene; GetLvlScene divides by it, and Init also copies it into MaxLvl.
    /// </summary>
    public int SmallSceneLvlCount = 10;

    /// <summary>
    /// 能解锁战斗线的最大格子数
    /// </summary>
    public int BattleGridMaxCount = 10;

    /// <summary>
    /// 最大等级数组 num=bigMapType.Max
    /// </summary>
    public List<int> maxThingLvls;
    public List<SkillMgr> skillManagers;

    //========save
    const string SaveDataKey = "_SceneThing_";
    const string SaveDataMaxThingLvlKey = "_MaxThingLvlKey";
    const string SaveDataThingCDLvlKey = "_ThingCDLvl_";

    /// <summary>
    /// A bought box is stored as -(level + 1000), so level 3 becomes -1003 and can be told apart
    /// from a normal box -3.
    /// </summary>
    const int buyIdOffset = 1000;
    /// <summary>
    /// Checked before the bought-box test wherever cells are read, because this value is also below
    /// -buyIdOffset.
    /// </summary>
    public const int rareIdOffset = -100000;

    public bool HasBattle;
    public Func<BigMapType, SmallSceneType, int, bool> IsInBattle;

    /// <summary>
    /// Added to the production level while the player is a VIP.
    /// </summary>
    public int vipAddPLvl = 1;
    #region =========================Init 初始化方法====================
    //初始化大小地图：最大，只有地球
    public void Init()
    {
        // Settings load first because AmendThings pads lists to the SmallSceneMaxCount set here.
        initConst();
        initGridLvl();

        int bigMapMaxCount = 1;
        //技能
        skillManagers = new List<SkillMgr>();
        produceNewThingLvls = new List<int>();
        while (skillManagers.Count < bigMapMaxCount)
        {
            SkillMgr mgr = new SkillMgr();
            mgr.Init(skillManagers.Count);
            skillManagers.Add(mgr);
            // produceNewThingLvls only gets an entry when the manager has this skill, and
            // GetProduceLvl indexes it by map when auto-upgrade is off.
            if (mgr.skills.ContainsKey(SkillId_ProduceThing))//产生新食材 技能
            {
                int lvl = mgr.skills[SkillId_ProduceThing].curLvl + 1;
                produceNewThingLvls.Add(lvl);
            }

            Prince.Instance.init();


        }
        maxThingLvls = UtilsTableData.GetIntListFromCache(Application.productName + SaveDataMaxThingLvlKey);
        // A fresh save starts the first map at level 1, which unlocks it; any further map gets -1
        // and stays locked until UnlockBigMap.
        if (maxThingLvls.Count == 0)
        {
            maxThingLvls.Add(1);
        }
        while (maxThingLvls.Count < bigMapMaxCount)
        {
            maxThingLvls.Add(-1);
        }

        //产生cd
        initThingCd();

        things = new Dictionary<BigMapType, Dictionary<SmallSceneType, List<int>>>();
        for (int i = 0; i < bigMapMaxCount; i++)//大地图】
        {
            BigMapType bmt = (BigMapType)i;
            things[bmt] = new Dictionary<SmallSceneType, List<int>>();
            for (int j = 0; j < 1; j++)
            {
                SmallSceneType sst = (SmallSceneType)j;
                things[bmt][sst] = UtilsTableData.GetIntListFromCache(getSaveKey(bmt, sst));
                
                //从缓存里返回的负数表示宝箱，这里把它还原成正数等级
                AmendThings(things[bmt][sst]);
            }
        }
    }
    /// <summary>
    /// 得到的是解锁格子数量
    /// </summary>
    public int GetUnlockGridCount(BigMapType bmt, SmallSceneType sst)
    {
        // A locked scene still reports the minimum count.
        if (!IsUnlockScene(bmt, sst))
        {
            return unlockGridLvl.MinCount;
        }
        if (PlayerInfo.inst.IsVipEver && UnlockGridCtrl.vipUnlockType == UnlockGridCtrl.VipUnlockType.UnlockAll)
        {
            return SmallSceneMaxCount;
        }

        int maxLvl = GetBigMapMaxLvl(bmt); //当前最大等级
       
        // Scenes below the one holding the highest level are fully unlocked, scenes above it get
        // only the minimum plus any VIP bonus, and only that scene consults the unlock table.
        int maxSceneLvl = (int)GetLvlScene(maxLvl);
        if (maxSceneLvl > (int)sst)
        {
            return unlockGridLvl.MaxCount;
        }
        if (maxSceneLvl < (int)sst)
        {
            return !PlayerInfo.inst.IsVipEver ? unlockGridLvl.MinCount : unlockGridLvl.MinCount + (int)UnlockGridCtrl.vipUnlockType;
        }
        // With 10 levels per scene, a highest level of 13 sits in scene 1 and becomes scene level
        // 3 for the table.
        maxLvl = LvlToSceneLvl(maxLvl);
        int count = Mathf.Max(unlockGridLvl.GetUnlockCount(maxLvl), unlockGridLvl.MinCount);
        if (PlayerInfo.inst.IsVipEver)
        {
            count += (int)UnlockGridCtrl.vipUnlockType;
        }
        return count;
    }
    /// <summary>
    /// 是否解锁了当前格子
    /// </summary>
    /// <param name="gridIndex">格子编号</param>
    /// <param name="bmt">当前地图类型</param>
    /// <param name="sst"></param>
    /// <returns></returns>
    public bool IsUnlockGrid(int gridIndex, BigMapType bmt, SmallSceneType sst)
    {
        if (!IsUnlockScene(bmt, sst))
        {
            return false;
        }
        if (PlayerInfo.inst.IsVipEver && UnlockGridCtrl.vipUnlockType == UnlockGridCtrl.VipUnlockType.UnlockAll)
        {
            return true;
        }

        int maxLvl = GetBigMapMaxLvl(bmt);
        int maxSceneLvl = (int)GetLvlScene(maxLvl);
        if (maxSceneLvl > (int)sst)//当前场景小于最大场景 都解锁完了
        {
            return true;
        }

        if (maxSceneLvl < (int)sst)//当前场景大于最大场景 都未解锁
        {
            return false;
        }
        // VIP players get extra cells equal to the numeric value of vipUnlockType, so the index is
        // shifted down before asking the table; with a bonus of 2, cell 5 is checked as cell 3.
        if (PlayerInfo.inst.IsVipEver)
        {
            gridIndex -= (int)UnlockGridCtrl.vipUnlockType;//所有场景 在格子解锁上的限制
        }
        maxLvl = LvlToSceneLvl(maxLvl);
        return unlockGridLvl.IsUnlock(maxLvl, gridIndex);
    }

    /// <summary>
    /// 得到格子解锁等级
    /// </summary>
    public int GetGridUnlockLvl(BigMapType bmt, SmallSceneType sst)
    {
        // Same scene comparison as GetUnlockGridCount, but returns an index into the unlock table
        // and skips the locked-scene and VIP checks.
        int maxLvl = GetBigMapMaxLvl(bmt);
        int maxSceneLvl = (int)GetLvlScene(maxLvl);
        if (maxSceneLvl > (int)sst)//当前场景小于最大场景 都解锁完了
        {
            return unlockGridLvl.MaxLvlIndex;
        }

        if (maxSceneLvl < (int)sst)//当前场景大于最大场景 都未解锁
        {
            return 0;
        }
        maxLvl = LvlToSceneLvl(maxLvl);
        return unlockGridLvl.GetUnlockLvlIndex(maxLvl);
    }
    /// <summary>
    /// 最大等级转化为小场景当前等级
    /// </summary>
    public int LvlToSceneLvl(int lvl)
    {
        // Subtracts the levels of all earlier scenes: level 13 with 10 per scene gives 3.
        int sceneType = (int)GetLvlScene(lvl);
        return lvl - SmallSceneLvlCount * sceneType;
    }


    /// <summary>
    /// 是否解锁了地图
    /// </summary>
    public bool IsUnlockBigMap(BigMapType bmt)
    {
        // Locked maps hold -1 after Init, so any positive highest level means unlocked.
        return maxThingLvls[(int)bmt] > 0;
    }

    /// <summary>
    /// 是否解锁了地图的这个场景
    /// </summary>
    public bool IsUnlockScene(BigMapType bmt, SmallSceneType sst)
    {
        if (IsUnlockBigMap(bmt))
        {
            int maxLvl = GetBigMapMaxLvl(bmt); //当前最大等级
            int maxSceneLvl = (int)GetLvlScene(maxLvl);
            if ((int)sst <= maxSceneLvl)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 得到现在解锁到的最大场景
    /// </summary>
    public BigMapType GetUnlockMaxBigMap()
    {
        // Returns the first map still locked, or Earth when every checked map is unlocked; only
        // one map is checked.
        int count = 1;
        for (int i = 0; i < count; i++)
        {
            if (!IsUnlockBigMap((BigMapType)i))
            {
                return (BigMapType)i;
            }
        }
        return BigMapType.Earth;
    }

    /// <summary>
    /// 解锁地图
    /// </summary>
    public void UnlockBigMap(BigMapType bmt)
    {
        // Only a locked map is set to level 1, so an existing highest level is kept.
        if (GetBigMapMaxLvl(bmt) <= 0)
        {
            maxThingLvls[(int)bmt] = 1;
        }
    }

    /// <summary>
    /// 初始化解锁格子数的表格
    /// </summary>
    private void initGridLvl()
    {
        unlockGridLvl = new UnlockGridCtrl();
        unlockGridLvl.Init();
    }
    #endregion
    #region CD

    public float GetNewThingCD(BigMapType bmt)
    {
        return newThingCds[(int)bmt];
    }
    #endregion

    public float GetNewThingCD(int lvl)
    {
        // Level 2 gives 5 - 2 = 3 seconds.
        return MaxCD - lvl * LvlDecreaseCD;
    }

    /// <summary>
    /// 得到场景中等于指定等级的格子编号
    /// </summary>
    /// <param name="filterIndex">要排除的格子编号</param>
    public List<int> GetLvlThing(BigMapType bmt, SmallSceneType sst, int lvl, int filterIndex = -1)
    {
        // Returns cell indices rather than values; a missing scene list gives an empty list.
        List<int> ret = new List<int>();
        List<int> lis = GetThingsByType(bmt, sst);
        if (lis == null)
        {
            return ret;
        }
        for (int i = 0; i < lis.Count; i++)
        {
            if (i != filterIndex && lis[i] == lvl)
            {
                ret.Add(i);
            }
        }
        return ret;
    }

    //金币增幅
    public float GetMoneyRate(BigMapType bmt, bool addBuff = true)
    {
        // Rates are whole percentages: 100 plus the earning skill bonus, plus the first VIP entry,
        // then multiplied by each active buff. A 20 bonus gives 120, a double buff makes 240,
        // returned as 2.4.
        int rate = GetSkillMoneyRate(bmt);
        if (PlayerInfo.inst.IsVip)
        {
            rate += TableVipList.inst.list[0].value;
        }
        if (addBuff)
        {
            if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Double))
            {
                rate *= 2;
            }
            if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Five))
            {
                rate *= 5;
            }
            if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Three))
            {
                rate *= 3;
            }
        }
        return rate / 100f;
    }

    public int GetBuffRate()
    {
        // Product of the active buff multipliers, 1 when none; double and three together give 6.
        int rate = 1;
        if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Double))
        {
            rate *= 2;
        }
        if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Five))
        {
            rate *= 5;
        }
        if (BuffMgr.inst.HasBuff(BuffMgr.BuffType.Three))
        {
            rate *= 3;
        }
        return rate;
    }

    //离线金币增幅
    public float GetMoneyRateOffLine(BigMapType bmt)
    {
        // The offline rate uses the second VIP entry and applies no buffs.
        int rate = GetSkillMoneyRate(bmt, true);
        if (PlayerInfo.inst.IsVip)
        {
            rate += TableVipList.inst.list[1].value;
        }
        return rate / 100f;
    }
    int GetSkillMoneyRate(BigMapType bmt, bool hasAtkSpeed = false)
    {
        return 100 + inst.skillManagers[(int)bmt].GetSkillAddValue(SkillMgr.SkillType.EarningRate);
    }
    #region 操作新食材
    /// <summary>
    /// 打开蛋
    /// </summary>
    /// <param name="isClick">是否点击  离线状态下不可点击 点击时不飞金币</param>
    public bool OpenEgg(BigMapType bmt, SmallSceneType sst, int ind, bool isClick)
    {
        var lis = GetThingsByType(bmt, sst);
        int egg = lis.GetByIndex(ind);
        // A rare box is not opened here: OnOpenRareEgg subscribers handle it and the method
        // returns false.
        if (egg == rareIdOffset )
        {
            if (OnOpenRareEgg != null)
            {
                OnOpenRareEgg(bmt, sst, ind);
            }
        }
        else if (egg < 0)
        {
            // A bought box -1003 first becomes 1003, then 3, and is treated as not clicked.
            lis[ind] = -egg;
            if (egg < -buyIdOffset)
            {
                isClick = false;
                lis[ind] -= buyIdOffset;
            }
            if (OnOpenEgg != null)
            {
                OnOpenEgg(bmt, sst, ind, isClick);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Either empties the cell or replaces it with a normal item of GetRareEggId level; OnOpenEgg
    /// fires even when the list is missing.
    /// </summary>
    public void OpenRareEgg(BigMapType bmt, SmallSceneType sst, int ind, bool delete)
    {
        List<int> lis = GetThingsByType(bmt, sst);
        if (lis != null)
            lis[ind] = delete ? 0 : GetRareEggId(bmt);
        if (OnOpenEgg != null)
        {
            OnOpenEgg(bmt, sst, ind, false);
        }
    }
    #endregion
    #region 合成
    /// <summary>
    /// 判断是否可以合成
    /// </summary>
    /// <param name="bmt"></param>
    /// <param name="sst"></param>
    /// <param name="index"></param>
    /// <param name="otherIndex"></param>
    /// <returns></returns>
    public bool CanCombineThing(BigMapType bmt, SmallSceneType sst, int index, int otherIndex)
    {
        List<int> lis = GetThingsByType(bmt, sst);
        // Same merge test as CombineThing: both cells hold one positive level below MaxLvl and the
        // extra condition accepts the next level.
        return lis != null && lis[index] > 0 && lis[index] == lis[otherIndex] &&
                  lis[index] < MaxLvl
                  && (CanCombineThingOtherCondition == null || CanCombineThingOtherCondition(lis[index] + 1));
    }


    /// <summary>
    /// 合成 两个参数
    /// </summary>
    /// <param name="canSwap">为false时，不换位置，return CombineType.None表示 不可交换或合成</param>
    public CombineType CombineThing(BigMapType bmt, SmallSceneType sst, int index, int otherIndex, bool canSwap = true)
    {
        if (index == otherIndex)
        {
            return CombineType.None;
        }
        var lis = GetThingsByType(bmt, sst);
        if (lis == null)
        {
            return CombineType.None;
        }
        // The dragged cell must hold an item; the target may be empty, which leads to a swap, but
        // not a box.
        if (lis[index] <= 0 || lis[otherIndex] < 0)
        {
            return CombineType.None;
        }

        if (lis[index] == lis[otherIndex])//合成
        {
            if (lis[index] >= MaxLvl)
            {
                return CombineType.Swap;
            }

            int lvl = lis[index] + 1;
            if (CanCombineThingOtherCondition != null
                && !CanCombineThingOtherCondition(lvl))
            {
                return CombineType.Swap;
            }

            //是否在同一场景
            bool inSameSceneType = IsInSameSceneType(sst, lvl);
            // Same scene: the source empties and the target rises one level, so two level-4 items
            // leave 0 and 5.
            if (inSameSceneType)
            {
                lis[index] = 0;
                lis[otherIndex] += 1;

                if (OnPosCountChange != null)
                {
                    OnPosCountChange(bmt, sst, -1);
                }
            }
            else
            {
                // The result belongs to the next scene, so it is placed there first; with no free
                // cell the method returns Full before touching either source cell.
                SceneAndIndex sai = ProduceNewThing(bmt, lvl, false, true, false);
                if (sai == null)
                {
                    return CombineType.Full;
                }
                lis[index] = 0;
                lis[otherIndex] = 0;

                if (OnPosCountChange != null)
                {
                    OnPosCountChange(bmt, sst, -2);
                    OnPosCountChange(bmt, sst + 1, 1);
                }

                // ProduceNewThing hands out a pooled SceneAndIndex; only its success matters here,
                // so it goes straight back to the pool.
                SingerObject<ObjectPoolMgr>.inst.ReturnPool(sai);
            }
            // Raises the map's highest level when exceeded, which can fire OpenNewLvl and changes
            // unlock counts and production level.
            ChangeMaxLvl(bmt, lvl);

            if (OnCombineThing != null)
            {
                OnCombineThing(bmt, lvl);
            }

            return inSameSceneType ? CombineType.Combine : CombineType.CombineToNextScene;
        }
        else if (canSwap)//格子交换
        {
            int lvl = lis[index];
            lis[index] = lis[otherIndex];
            lis[otherIndex] = lvl;

            return CombineType.Swap;
        }

        return CombineType.None;
    }

    #endregion

    #region 得到断电当前食材状态
    /// <summary>
    /// key=场景 value=场景状态
    /// </summary>
    public Dictionary<SmallSceneType, List<int>> GetThingsByType(BigMapType bmt)
    {
        return things[bmt];
    }

    public List<int> GetThingsByType(BigMapType bmt, SmallSceneType sst)
    {
        try
        {
            // An unknown map or scene throws KeyNotFoundException, which is logged and turned into
            // null.
            return things[bmt][sst];
        }
        catch (Exception)
        {
            Debug.LogError(bmt + ":" + sst);
            return null;
        }
    }
    #endregion
    /// <summary>
    /// 判断下一个场景是否在同一场景内
    /// </summary>
    public bool IsInSameSceneType(SmallSceneType sst, int lvl)
    {
        return GetLvlScene(lvl) == sst;
    }

    //是否满格
    public bool IsFull(BigMapType bmt, SmallSceneType sst)
    {
        // A missing list counts as full; only the unlocked cells are scanned.
        var lis = GetThingsByType(bmt, sst);
        if (lis == null)
        {
            return true;
        }
        int gridCount = GetUnlockGridCount(bmt, sst);
        for (int i = 0; i < gridCount; i++)
        {
            if (lis[i] == 0)
            {
                return false;
            }
        }
        return true;
    }

    public SmallSceneType GetLvlScene(int lvl)
    {
        // Levels 1 to SmallSceneLvlCount map to the first scene: with 10 per scene, 10 gives 0 and
        // 11 gives 1.
        return (SmallSceneType)((lvl - 1) / SmallSceneLvlCount);
    }

    #region 升级操作食材
    /// <summary>
    /// 升级食材新食材方法
    /// </summary>
    public void UpgradeThingLvl(BigMapType bmt, SmallSceneType sst, int ind, int upLvl)
    {
        List<int> lis = GetThingsByType(bmt, sst);
        if (lis == null)
        {
            return;
        }
        int egg = lis.GetByIndex(ind);
        // Empty cells and cells already at upLvl are left alone and raise no event; a box cell is
        // overwritten with the plain level.
        if (egg != 0 && egg != upLvl)
        {
            lis[ind] = upLvl;
            if (OnUpgradeThingLvl != null)
            {
                OnUpgradeThingLvl(bmt, sst, ind);
            }
        }
    }

    public void UpgradeProduceCd(BigMapType bmt)
    {
        // The new level is persisted at once, then every cooldown is rebuilt from the stored
        // levels.
        newThingCdLvls[(int)bmt]++;

        UtilsTableData.SaveDatas(Application.productName + SaveDataThingCDLvlKey, newThingCdLvls);
        initThingCd();
    }

    public int GetBigMapMaxLvl(BigMapType bmt)
    {
        return maxThingLvls[(int)bmt];
    }

    public int GetSmallSceneMaxLvl(BigMapType bmt, SmallSceneType sst)
    {
        // Top level of the scene: scene 1 with 10 per scene gives 20.
        return ((int)sst + 1) * SmallSceneLvlCount;
    }
    #endregion

    /// <summary>
    /// 得到产生的新格子的等级
    /// </summary>
    public int GetProduceLvl(BigMapType bmt)
    {
        if (!ProduceLvlAutoUpgrade)
        {
            return produceNewThingLvls[(int)bmt];
        }

        // Looks up table data for the map's highest level; with no row the base is 1, and VIP adds
        // vipAddPLvl in both cases.
        var new_lvl = SingerObject<CombineThingDataManager>.inst.GetThingData(GetBigMapMaxLvl(bmt));
        if (new_lvl == null)
        {
            return !PlayerInfo.inst.IsVip ? 1 : 1 + vipAddPLvl;
        }
        else
        {
            return !PlayerInfo.inst.IsVip ? new_lvl.tableData.new_thing_lvl : new_lvl.tableData.new_thing_lvl + vipAddPLvl;
        }
    }

    #region 销毁食材

    /// <summary>
    /// 删除宝箱
    /// </summary>
    /// <param name="bmt"></param>
    /// <param name="sst"></param>
    /// <param name="index"></param>
    public void DeleteThing(BigMapType bmt, SmallSceneType sst, int index)
    {
        var lis = GetThingsByType(bmt, sst);
        if (lis == null)
        {
            return;
        }
        int egg = lis.GetByIndex(index);
        // Only occupied cells are cleared, so OnDeleteThing and the -1 count change fire once per
        // item.
        if (egg != 0)
        {
            lis[index] = 0;
            if (OnDeleteThing != null)
            {
                OnDeleteThing(bmt, sst, index);
            }

            if (OnPosCountChange != null)
            {
                OnPosCountChange(bmt, sst, -1);
            }
        }
    }
    #endregion
    #region 产生新格子 这里就是喂食了
    /// <summary>
    /// 是否还有空格子可以产生新的格子
    /// </summary>
    public bool CanProduceNewThing(BigMapType bmt, int lvl)
    {
        if (!IsUnlockBigMap(bmt))
        {
            return false;
        }
        SmallSceneType sceneType = GetLvlScene(lvl);
        List<int> lis = GetThingsByType(bmt, sceneType);
        if (lis == null)
        {
            return false;
        }

        // Only cells inside the unlocked count are considered free.
        int gridCount = GetUnlockGridCount(bmt, sceneType);
        for (int i = 0; i < gridCount; i++)
        {
            if (lis[i] == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 产生新的格子
    /// </summary>
    public SceneAndIndex ProduceNewThing(BigMapType bmt, bool isEgg = true, bool isBuy = false)
    {
        return ProduceNewThing(bmt, GetProduceLvl(bmt), isEgg, isBuy, false);
    }
    /// <summary>
    /// 产生新的格子
    /// </summary>
    /// <param name="isBuy">主动购买时为true</param>
    public SceneAndIndex ProduceNewThing(BigMapType bmt, int lvl, bool isEgg = true, bool isBuy = false, bool isCombine = false)
    {
        if (!IsUnlockBigMap(bmt))
        {
            return null;
        }
        // A rare marker maps to a scene value with no list, so GetThingsByType logs and returns
        // null, and the rare item falls back to the scene of the normal production level. Any
        // other level without a scene list fails with null.
        SmallSceneType sceneType = GetLvlScene(lvl);
        List<int> lis = GetThingsByType(bmt, sceneType);
        if (lis == null)
        {
            if (lvl != rareIdOffset)
            {
                return null;
            }
            sceneType = GetLvlScene(GetProduceLvl(bmt));
            lis = GetThingsByType(bmt, sceneType);
        }

        int gridCount = GetUnlockGridCount(bmt, sceneType);
        for (int i = 0; i < gridCount; i++)
        {
            if (lis[i] == 0)
            {
                //食材编号改为负数 做成 礼物盒样式
                if (isEgg)
                {
                    lis[i] = -lvl;
                    // Bought boxes sit further below: level 3 becomes -1003.
                    if (isBuy)
                    {
                        lis[i] -= buyIdOffset;
                    }
                }
                else
                {
                    // Plain items are stored as is, so a rare marker passed with isEgg false stays
                    // rareIdOffset.
                    lis[i] = lvl;
                }


                //新格子产生成功
                if (OnPosCountChange != null)
                {
                    OnPosCountChange(bmt, sceneType, 1);
                }

                //回收池
                SceneAndIndex ret = SingerObject<ObjectPoolMgr>.inst.GetFromPool<SceneAndIndex>();
                ret.sceneType = sceneType;
                ret.index = i;

                if (OnProduceNewThing != null)
                {
                    OnProduceNewThing(bmt, ret.sceneType, ret.index);
                }

                // Merges skip the GetNewThing event so only real production is reported.
                if (!isCombine)
                    EventDispatcher.inst.DispatchEvent("GetNewThing", lvl);
                return ret;
            }
        }
        // null means no free unlocked cell in the target scene.
        return null;
    }
    #endregion

    #region 等级数据

    void initThingCd()
    {
        newThingCdLvls = UtilsTableData.GetIntListFromCache(Application.productName + SaveDataThingCDLvlKey);
        newThingCds = new List<float>();
        int num = 1;
        // Ensures one cooldown level per map, defaulting to 0 for a new save.
        while (newThingCdLvls.Count < num)
        {
            newThingCdLvls.Add(0);
        }
        // newThingCds is rebuilt in the same order as the levels, so its index is the map.
        UtilsCollections.ListDoSomething(newThingCdLvls, (lvl, ind) =>
         {
             newThingCds.Add(GetNewThingCD(lvl));
         });
    }

    void ChangeMaxLvl(BigMapType bmt, int lvl)
    {
        // The highest level only ever rises; equal or lower merges change nothing.
        if (GetBigMapMaxLvl(bmt) < lvl)
        {
            maxThingLvls[(int)bmt] = lvl;
            if (OpenNewLvl != null)
            {
                OpenNewLvl(bmt, lvl);
            }
        }
    }

    void initConst()
    {
        SmallSceneMaxCount = SceneProjectEntry.gameSetting.SmallSceneMaxCount;
        SmallSceneLvlCount = SceneProjectEntry.gameSetting.SmallSceneClassCount;
        // MaxLvl equals the levels of one scene, so merges stop at the top of the first scene.
        MaxLvl = SmallSceneLvlCount;
    }

    public int GetRareEggId(BigMapType bmt)
    {
        // Rare boxes hold the highest level plus a settings offset, at least 1; highest 5 with
        // offset -2 gives 3.
        int r = GetBigMapMaxLvl(bmt) + SceneProjectEntry.gameSetting.rareBoxLv;
        if (r <= 0)
        {
            return 1;
        }
        return r;
    }
    #endregion

    #region Save
    public void Save()
    {
        // Nothing is written before Init has created the lists.
        if (things == null)
            return;
        UtilsCollections.ListDoSomething(skillManagers, (sm, ind) =>
        {
            if (sm != null)
            {
                sm.Save();
            }
        });
        UtilsTableData.SaveDatas(Application.productName + SaveDataMaxThingLvlKey, maxThingLvls);
        UtilsTableData.SaveDatas(Application.productName + SaveDataThingCDLvlKey, newThingCdLvls);

        int bigMapMaxCount = 1;
        for (int bigMapIndex = 0; bigMapIndex < bigMapMaxCount; bigMapIndex++)
        {
            BigMapType bmt = (BigMapType)bigMapIndex;
            for (int smallIndex = 0; smallIndex < 1; smallIndex++)
            {
                SmallSceneType sceneType = (SmallSceneType)smallIndex;
                UtilsTableData.SaveDatas(getSaveKey(bmt, sceneType), things[bmt][sceneType]);
            }
        }
    }


    string getSaveKey(BigMapType bmt, SmallSceneType sst)
    {
        // Map 0, scene 0 yields the product name followed by _SceneThing_0_0.
        return Application.productName + SaveDataKey + (int)bmt + "_" + (int)sst;
    }

    /// <summary>
    /// 修整食材物体
    /// </summary>
    void AmendThings(List<int> ts)
    {
        if (ts == null)
        {
            ts = new List<int>();
        }

        UtilsCollections.ListDoSomething(ts, (t, ind) =>
        {
            // Rare markers stay; bought boxes drop the offset and normal boxes are negated, so
            // -1003 and -3 both become 3.
            if (t != rareIdOffset)
            {
                //购买的宝箱
                if (t < -buyIdOffset)
               {
                    ts[ind] = (-t) - buyIdOffset;
               }
               else if (t < 0)//宝箱
                {
                    ts[ind] = -t;
                }
            }
        });

        while (ts.Count < SmallSceneMaxCount)
        {
            ts.Add(0);
        }
    }
    #endregion
}
