using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroyMgr : SingerMonoObject<AutoDestroyMgr> {

    public GameState gameEngine;

    private List<GameObject> go_dic = new List<GameObject>();
    private List<float> sec_dic = new List<float>();

    private bool isStop {
        get {
            return gameEngine != null && gameEngine.isStop;
        }
    }

    private List<int> waitToAutoDestroy = new List<int>();

    public AutoDestroyMgr() { }

    public void Add(float second, GameObject go) {
        if (go != null) {
            if (go_dic.Contains(go)) {
                int ind = go_dic.IndexOf(go);
                sec_dic[ind] = second;
            } else {
                go_dic.Add(go);
                sec_dic.Add(second);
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
        UtilsCollections.ListDoSomething(sec_dic, (float s, int ind) => {
            sec_dic[ind] -= Time.fixedDeltaTime;
            if (sec_dic[ind] <= 0) {
                waitToAutoDestroy.Add(ind);
            }
        });
        if (waitToAutoDestroy.Count > 0) {
            UtilsCollections.ListDoSomething(waitToAutoDestroy, (int cInd, int ind) => {
                sec_dic.RemoveAt(cInd);
                GameObject go = go_dic[cInd];
                go_dic.RemoveAt(cInd);
                GameObject.Destroy(go);
            });
            waitToAutoDestroy.Clear();
        }
    }
}
