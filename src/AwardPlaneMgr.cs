using System;
using UnityEngine;

public class AwardPlaneMgr : SingerObject<AwardPlaneMgr> {

    public Action<SceneAndIndex> OnCreateToGame;

    private int count;

    private string SAVE_KEY = Application.productName + "_awardPlaneCount";

	public void Init () {
        count = PlayerPrefs.GetInt(SAVE_KEY);
	}

    public void AddPlane(int _count) {
        count += _count;
    }

    public bool CreateToGame() {
        if (count > 0) {
            SceneThingManager im = SingerObject<SceneThingManager>.inst;
            SceneThingManager.BigMapType bmt = im.GetUnlockMaxBigMap();
            int lvl = im.GetProduceLvl(bmt);
            SceneAndIndex sai = im.ProduceNewThing(bmt, lvl + SceneProjectEntry.gameSetting.box_IncLv, true, true, false);
            if (sai != null) {
                UtilsEvent.Excute(OnCreateToGame, sai);
                count--;
                SingerObject<ObjectPoolMgr>.inst.ReturnPool(sai);
                CreateToGame();
            }
        }
        return false;
    }

    public void Save() {
        PlayerPrefs.SetInt(SAVE_KEY, count);
    }

    
}
