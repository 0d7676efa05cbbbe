using System.Collections.Generic;
using UnityEngine;

public class AutoOpenCtrl : CutDown {

    private Dictionary<SceneThingManager.BigMapType, Dictionary<SceneThingManager.SmallSceneType, Dictionary<int, float>>>
        eggs;

    private float checkTime = 2;

    private float openTime = 5;

    public AutoOpenCtrl() { }

    private List<int> wouldOpenEggs = new List<int>();
    private List<int> keys = new List<int>();


	public void Init () {
        openTime = SceneProjectEntry.gameSetting.autoOpenCD;
        eggs = new Dictionary<SceneThingManager.BigMapType, Dictionary<SceneThingManager.SmallSceneType, Dictionary<int, float>>>();
        int maxBigSceneIndex = 1;
        int maxSmallScene = 1;
        SceneThingManager.BigMapType bmt;
        SceneThingManager.SmallSceneType sst;
        for (int i = 0; i < maxBigSceneIndex; i++) {
            bmt = (SceneThingManager.BigMapType)i;
            eggs[bmt] = new Dictionary<SceneThingManager.SmallSceneType, Dictionary<int, float>>();
            for (int j = 0; j < maxSmallScene; j++) {
                sst = (SceneThingManager.SmallSceneType)j;
                eggs[bmt][sst] = new Dictionary<int, float>();
            }
        }
        StartCutDown();
	}

    public void StartCutDown() {
        OnTimeEnd = (_cd) => {
            Check();
        };
        StartCutDown(checkTime, true);
    }

    public void AddEgg(SceneThingManager.BigMapType bmt, SceneThingManager.SmallSceneType sst, int ind) {
        if (eggs == null) {
            return;
        }
        eggs[bmt][sst][ind] = openTime;
    }

    private void OpenEgg(SceneThingManager.BigMapType bmt, SceneThingManager.SmallSceneType sst, int ind) {
        if (eggs == null) {
            return;
        }
        if (eggs[bmt][sst].ContainsKey(ind)) {
            SingerObject<SceneThingManager>.inst.OpenEgg(bmt, sst, ind, false);
            eggs[bmt][sst].Remove(ind);
        }
    }

    private void Check() {
        UtilsCollections.DicDoSomething(eggs, (SceneThingManager.BigMapType k, Dictionary<SceneThingManager.SmallSceneType, Dictionary<int, float>> v) => {
            UtilsCollections.DicDoSomething(v, (SceneThingManager.SmallSceneType k1, Dictionary<int, float> v1) => {
                if (wouldOpenEggs.Count > 0) {
                    wouldOpenEggs.Clear();
                }
                if (keys.Count > 0) {
                    keys.Clear();
                }
                UtilsCollections.DicDoSomething(v1, (int k2, float v2) => {
                    keys.Add(k2);
                });
                UtilsCollections.ListDoSomething(keys, (int k3, int ind) => {
                    v1[k3] -= checkTime;
                    if (v1[k3] <= 0) {
                        OpenEgg(k, k1, k3);
                    }
                });
            });
        });
    }
}
