/*
 * Works out which helpers a player level opens, using the same threshold lookup as the board
 * slots. Init builds a level-to-count map and a sorted level list from the helper table. Each
 * query uses the count of the highest threshold not above the level. Helper indexes start at zero,
 * and levels past the last threshold open every helper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockNPCCtrl
{
    private Dictionary<int, int> unlocks;
    private List<int> lvls;

    public void Init()
    {
        this.unlocks = new Dictionary<int, int>();
        this.lvls = new List<int>();
        List<TableUnlockNpc> units = TableUnlockNpcList.inst.list;
        UtilsCollections.ListDoSomething<TableUnlockNpc>(units
             , (unit, ind) =>
             {
                 this.unlocks[unit.lvl] = unit.count;
                 this.lvls.Add(unit.lvl);
             });
        this.lvls.Sort();
    }

    public bool IsUnlock(int lvl,int npcIndex)
    {
        if (lvl < this.lvls[0])
        {
            return false;
        }
        for (int i = 0; i < this.lvls.Count; i++)
        {
            if (lvl < this.lvls[i])
            {
                // With thresholds 1:2 and 4:5, level 3 stops at 4 and uses 2, so helpers 0 and 1
                // are open.
                return unlocks[this.lvls[i - 1]] > npcIndex;
            }
        }
        return true;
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

    public bool HasNewUnlock(int lvl)
    {
        return unlocks != null && unlocks.ContainsKey(lvl);
    }
    public List<int> GetNewUnlockNPCIndexs(int lvl)
    {
        List<int> newUnlocks = new List<int>();

        if (HasNewUnlock(lvl))
        {
            var find = this.lvls.IndexOf(lvl);
            if (find == 0)
            {
                GetNums(newUnlocks, 0, unlocks[lvl]);
            }
            else
            {
                // New helpers at a threshold level run from the previous total up to this one:
                // level 4 gives 2, 3 and 4.
                GetNums(newUnlocks, unlocks[this.lvls[find - 1]], unlocks[lvl]);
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
}
