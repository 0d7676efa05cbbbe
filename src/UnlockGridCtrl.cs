/*
 * Works out how many board slots a player level opens, from a table of level thresholds and slot
 * counts. Init fills unlocks (level to total count) and the sorted lvls list. Every query then
 * finds the highest threshold not above the level and reads its count. Slot indexes start at zero,
 * so a count of 6 covers slots 0 to 5. Init needs at least one table row, or reading lvls[0]
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockGridCtrl
{
    private Dictionary<int, int> unlocks;
    private List<int> lvls;
    public int MaxCount;
    public int MinCount;
    public int MaxLvlIndex;

    public static VipUnlockType vipUnlockType;

    public void Init()
    {
        this.unlocks = new Dictionary<int, int>();
        this.lvls = new List<int>();
        List<TableUnlockGrid> units = TableUnlockGridList.inst.list;
        UtilsCollections.ListDoSomething<TableUnlockGrid>(units
             , (unit, ind) =>
             {
                 unlocks[unit.lvl] = unit.count;
                 lvls.Add(unit.lvl);
             });
        lvls.Sort();
        MaxLvlIndex = lvls.Count - 1;
        MaxCount = unlocks[lvls[lvls.Count - 1]];
        MinCount = unlocks[lvls[0]];
    }

    public bool IsUnlock(int lvl, int gridIndex)
    {
        if (lvl < lvls[0])
        {
            return false;
        }
        for (int i = 0; i < lvls.Count;i++)
        {
            // The first threshold above lvl ends the search, and the one before it applies. With
            // thresholds 1:4, 5:6, 10:9, level 7 stops at 10 and uses 6, so slot 5 is open and
            // slot 6 is not.
            if (lvl < lvls[i])
            {
                return unlocks[lvls[i - 1]] > gridIndex;
            }
        }

        return unlocks[lvls[lvls.Count - 1]] > gridIndex;
    }
    /// <summary>
    /// 根据Lvl获取对应的格子等级
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public int GetUnlockLvlIndex(int lvl)
    {
        if (lvl < lvls[0])
        {
            return 0;
        }
        for (int i = 0; i < lvls.Count; i++)
        {
            if (lvl < lvls[i])
            {
                return i - 1;
            }
        }

        return lvls.Count - 1;
    }

    public int GetUnlockCount(int lvl)
    {
        if (lvl < lvls[0])
        {
            return 0;
        }
        for (int i = 0; i < lvls.Count; i++)
        {
            if (lvl < lvls[i])
            {
                return unlocks[lvls[i - 1]];
            }
        }
        return unlocks[lvls[lvls.Count - 1]];
    }
    public int GetUnlockCountByGridLvlIndex(int gridLvl)
    {
        if (vipUnlockType == VipUnlockType.All) {
            // Under All a VIP player gets the scene maximum; under One or Two the enum value is
            // added, so a count of 6 with Two gives 8.
            return SingerObject<PlayerInfo>.inst.IsVipEver ? SceneThingManager.inst.SmallSceneMaxCount : unlocks[lvls[gridLvl]];
        }
        else
        return SingerObject<PlayerInfo>.inst.IsVipEver ? unlocks[lvls[gridLvl]] + (int)vipUnlockType : unlocks[lvls[gridLvl]];

    }

    public int GetNewUnlockCountByGridLvlIndex(int gridLvl)
    {
        if (gridLvl > 0)
        {
            // Counts are totals, so the new slots are the difference: index 2 in the example table
            // gives 9 - 6 = 3.
            return unlocks[lvls[gridLvl]] - unlocks[lvls[gridLvl - 1]];
        }

        return unlocks[lvls[gridLvl]];
    }

    public bool HasNewUnlock(int lvl)
    {
        return unlocks != null && unlocks.ContainsKey(lvl);
    }
    public List<int> GetNewUnlockGridIndexs(int lvl)
    {
        List<int> newUnlocks = new List<int>();

        // Only a level that is exactly a threshold yields indexes: level 5 gives slots 4 and 5,
        // and level 1 gives 0 to 3.
        if (HasNewUnlock(lvl))
        {
            var find = lvls.IndexOf(lvl);
            if (find == 0)
            {
                GetNums(newUnlocks, 0, unlocks[lvl]);
            }
            else
            {
                GetNums(newUnlocks, unlocks[lvls[find - 1]], unlocks[lvl]);
           }
        }
        return newUnlocks;
    }

    private void GetNums(List<int> list, int start, int end)
    {
        for (int i = start; i < end; i++)
        {
            list.Add(i);
        }
    }


    public enum VipUnlockType {

        All = 0,
        One = 1,
        Two = 2,
        //every slot for a VIP, as All
        UnlockAll = All,

    }

}
