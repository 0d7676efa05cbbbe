using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleLvMgr : SingerObject<BattleLvMgr> {

	public List<BattleLvlInfo> lvls;

    private int maxLvl;

    private string PASS_LVL_SAVE_KEY = "PASS_MAX_LVL_SAVE_KEY";

    public List<Dictionary<int, int>> passStatus;

    private string spPrevEnemy = "monster_";

	public void Init(Dictionary<int, List<BattleInfo>> _actorsEmenyHasBossBattle) {
        lvls = new List<BattleLvlInfo>();
        passStatus = new List<Dictionary<int, int>>();
        int maxBigIndex = 1,i;
        for (i = 0; i < maxBigIndex; i++) {
            passStatus.Add(UtilsTableData.GetIntIntDatasFromCache(PASS_LVL_SAVE_KEY + i));
            if (passStatus[i].Count == 0) {
                UtilsCollections.DicDoSomething<int, List<BattleInfo>>(_actorsEmenyHasBossBattle,
                    (k, v) => {
                        passStatus[i][k] = 0;
                    });
            }
        }
        UtilsCollections.DicDoSomething<int, List<BattleInfo>>(_actorsEmenyHasBossBattle,
            (k, v) => {
                BattleLvlInfo ld = new BattleLvlInfo();
                ld.lvl = k;
                BattleInfo info = SingerObject<BattleWrap>.inst.GetBossData(k);
                if (info != null) {
                    ld.icon = spPrevEnemy + info.id;
                } else {
                    ld.icon = spPrevEnemy + 101;
                }
                
                if (k > maxLvl) {
                    maxLvl = k;
                }
                lvls.Add(ld);
            
            });

        
	}

    public bool IsPassLvl(BattleLvlInfo lvlData, int bmt) {
        if (lvlData == null) {
            return false;
        }
        return IsPassLvl(bmt, lvlData.lvl);
    }

    public bool IsMaxLvl(int lvl) {
        return lvl >= maxLvl;
    }

    public void RecordPassLvl(int bmt, int lvl) {
        if (passStatus == null || passStatus.Count <= bmt) {
            return;
        }
        passStatus[bmt][lvl] = 1;
    }

    private bool IsPassLvl(int bmt, int lvl) {
        return passStatus != null && passStatus.Count > bmt
            && passStatus[bmt].ContainsKey(lvl) && passStatus[bmt][lvl] == 1;
    }

    public void Save() {
        int maxBm = 1;
        for (int i = 0; i < maxBm; i++) {
            UtilsTableData.SaveDatas(PASS_LVL_SAVE_KEY + i, passStatus[i]);
        }
    }
}
