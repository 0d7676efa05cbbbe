using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroyMgr : SingerMonoObject<AutoDestroyMgr> {

    public GameState gameEngine;

    private List<GameObject> go_list = new List<GameObject>();
    private List<float> sec_list = new List<float>();

    private bool isStop {
        get {
            return gameEngine != null && gameEngine.isStop;
        }
    }

    private List<int> waitToAutoDestroy = new List<int>();

    public AutoDestroyMgr() { }

    public void Add(float second, GameObject go) {
        if (go != null) {
            if (go_list.Contains(go)) {
                int ind = go_list.IndexOf(go);
                sec_list[ind] = second;
            } else {
                go_list.Add(go);
                sec_list.Add(second);
            }
        }
    }

    public void Add(float second, Component com) {
        if (com != null) {
            Add(second, com.gameObject);
        }
    }

    private void FixedUpdate() {
        if (isStop) {
            return;
        }
        UtilsCollections.ListDoSomething(sec_list, (float s, int ind) => {
            sec_list[ind] -= Time.fixedDeltaTime;
            if (sec_list[ind] <= 0) {
                waitToAutoDestroy.Add(ind);
            }
        });
        if (waitToAutoDestroy.Count > 0) {
            UtilsCollections.ListDoSomething(waitToAutoDestroy, (int cInd, int ind) => {
                sec_list.RemoveAt(cInd);
                GameObject go = go_list[cInd];
                go_list.RemoveAt(cInd);
                GameObject.Destroy(go);
            });
            waitToAutoDestroy.Clear();
        }
    }
}
