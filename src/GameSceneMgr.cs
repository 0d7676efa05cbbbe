/*
 * Acts as the game-side front for the merge board: it holds the current big map and small scene
 * and forwards most calls to SceneThingManager with those two values filled in. Init must run
 * first, since it picks the starting map, starts the rare box clock and creates a persistent
 * GameObject whose timer component spawns free things. IsSkillLvlCd decides in Init whether that
 * timer is a fixed countdown or a random-interval component, and ResetProduceCD reads the same
 * flag, so the flag has to keep its value after Init. Function unlocks are tied to the highest
 * level reached on the current map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GameSceneMgr : SingerObject<GameSceneMgr>
    {
        /// <summary>
        /// 当前场景
        /// </summary>
        public SceneThingManager.SmallSceneType curScene;
        /// <summary>
        /// 当前大地图
        /// </summary>
        public SceneThingManager.BigMapType curMap;
    /// <summary>
    /// 免费骑士等待时间是否跟着当前英雄等级增长
    /// </summary>
    public bool IsSkillLvlCd = false;
    /// <summary>
    /// 免费骑士等待CD
    /// </summary>
    Dictionary<SceneThingManager.BigMapType, CutDownHasData> produceCd;
    /// <summary>
    /// Random-interval spawn timers per map, created by Init only when IsSkillLvlCd is false.
    /// </summary>
    Dictionary<SceneThingManager.BigMapType, RandomCDComponent> produceCdRandom;
    Dictionary<SceneThingManager.BigMapType, CutDownHasData> autoCd;
    /// <summary>
    /// 稀有宝箱CD开始时间
    /// </summary>
    long rareCd;
    /// <summary>
    /// 稀有宝箱CD时间
    /// </summary>
    int rareSpace = 300;
    /// <summary>
    /// 是否在升级
    /// </summary>
    public bool IsUpgrading = false;

    /// <summary>
    /// 判断是否能解锁场景
    /// </summary>
    public bool CanJumpScene(SceneThingManager.SmallSceneType sst, bool checkSame = false)
    {
        // With checkSame set, asking for the scene already shown counts as not allowed even when
        // that scene is unlocked.
        if (checkSame && curScene == sst)
            return false;
        return CanJumpScene(curMap, sst);
    }
    /// <summary>
    /// 判断是否能解锁场景
    /// </summary>
    public bool CanJumpScene(SceneThingManager.BigMapType bmt, SceneThingManager.SmallSceneType sst)
    {
        // The map's highest level is turned into the furthest scene it unlocks, and the enum
        // comparison then allows that scene and every scene with a lower enum value.
        return SingerObject<SceneThingManager>.inst.GetLvlScene(SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt)) >= sst;
    }
    public bool IsUnlockGrid(int gridIndex)
    {
        return SingerObject<SceneThingManager>.inst.IsUnlockGrid(gridIndex, curMap, curScene);
    }
    public int GetSceneUnlockGridCount()
    {
        return SingerObject<SceneThingManager>.inst.GetUnlockGridCount(curMap, curScene);
    }
    /// <summary>
    /// 合成物体
    /// </summary>
    public SceneThingManager.CombineType CombineThing(int ind, int otherInd, bool canSwap = true)
    {
        return SingerObject<SceneThingManager>.inst.CombineThing(curMap, curScene, ind, otherInd, canSwap);
    }
    /// <summary>
    /// 判断是否能合成物体
    /// </summary>
    public bool CanCombineThing(int ind, int otherInd)
    {

        return SingerObject<SceneThingManager>.inst.CanCombineThing(curMap, curScene, ind, otherInd);
    }
    /// <summary>
    /// 获取已解锁的大地图
    /// </summary>
    public SceneThingManager.BigMapType GetUnlockMaxBigMap()
    {
        return SingerObject<SceneThingManager>.inst.GetUnlockMaxBigMap();
    }
    /// <summary>
    /// 换大地图
    /// </summary>
    public void ChangeBigMap(SceneThingManager.BigMapType bmt)
    {
        curMap = bmt;
        // A new map always starts on its first small scene, so no scene from the old map is
        // carried over.
        curScene = SceneThingManager.SmallSceneType.One;
    }
    /// <summary>
    /// 换场景
    /// </summary>
    public void ChangeScene(SceneThingManager.SmallSceneType sst)
    {
        curScene = sst;
    

    }
    /// <summary>
    /// 开蛋，返回是否开到钻石
    /// </summary>
    public bool OpenEgg(int ind, bool isClick = true)
    {
        return SingerObject<SceneThingManager>.inst.OpenEgg(curMap, curScene, ind, isClick);
    }
    /// <summary>
    /// 返回当前场景的物体
    /// </summary>
    public List<int> GetThingsByType()
    {
        return SingerObject<SceneThingManager>.inst.GetThingsByType(curMap, curScene);
    }
    /// <summary>
    /// 返回当前场景的物体
    /// </summary>
    public int GetThingId(int ind)
    {
        // Reads the id at position ind in the current scene's thing list; GetThingData below looks
        // up the config for that same id.
        return SingerObject<SceneThingManager>.inst.GetThingsByType(curMap, curScene).GetByIndex(ind);
    }
    /// <summary>
    /// 返回当前场景的物体配置
    /// </summary>
    public CombineThingData GetThingData(int ind)
    {
        var id = SingerObject<SceneThingManager>.inst.GetThingsByType(curMap, curScene).GetByIndex(ind);
        return SingerObject<CombineThingDataManager>.inst.GetThingData(id);
    }
    /// <summary>
    /// 返回当前场景的物体
    /// </summary>
    public int GetLvlByIndex(int ind)
    {
        var id = SingerObject<SceneThingManager>.inst.GetThingsByType(curMap, curScene).GetByIndex(ind);
        return SingerObject<SceneThingManager>.inst.GetThingsByType(curMap, curScene).GetByIndex(ind);
    }
    /// <summary>
    /// 重设当前物品生成
    /// </summary>
    public void ResetProduceCD(SceneThingManager.BigMapType bmt)
    {
        // Only one of the two timer dictionaries exists, the one Init chose by this same flag, so
        // this branch must match it. The fixed countdown restarts with the map's new-thing CD,
        // while the random timer is only unpaused.
        if (IsSkillLvlCd)
        {
            produceCd[bmt].StartCutDown(SingerObject<SceneThingManager>.inst.GetNewThingCD(bmt), true);
        }
        else
        {
            produceCdRandom[bmt].isStop = false;
        }
    }
    /// <summary>
    /// 返回当前场景最大等级
    /// </summary>
    public int GetSceneMaxLvl()
    {
        return SingerObject<SceneThingManager>.inst.GetSmallSceneMaxLvl(curMap, curScene);
    }
    /// <summary>
    /// 返回大地图最大等级
    /// </summary>
    public int GetMapMaxLvl()
    {
        return SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(curMap);
    }
    /// <summary>
    /// 生成新物品
    /// </summary>
    public SceneAndIndex ProduceNewThing(int lvl, bool isEgg = true, bool isBuy = false)
    {
        return SingerObject<SceneThingManager>.inst.ProduceNewThing(curMap, lvl, isEgg, isBuy, false);
    }
    public SceneAndIndex ProduceNewThing()
    {
        // This overload passes no level, leaving the choice of level to SceneThingManager.
        return SingerObject<SceneThingManager>.inst.ProduceNewThing(curMap, true, false);
    }
    /// <summary>
    /// 获取场景是否解锁
    /// </summary>
    /// <returns></returns>
    public bool IsUnlockScene(SceneThingManager.SmallSceneType sst)
    {
        return SingerObject<SceneThingManager>.inst.IsUnlockScene(curMap, sst);
    }
    /// <summary>
    /// 获取下一个格子解锁等级
    /// </summary>
    /// <returns></returns>
    public int GetGridUnlockLvl()
    {
        return SingerObject<SceneThingManager>.inst.GetGridUnlockLvl(curMap, curScene);
    }
    /// <summary>
    /// 判断功能对应等级是否解锁
    /// </summary>
    /// <returns></returns>
    public bool IsUnlockFunction(LevelUnlockMgr.UnlockFunction func)
    {
        // Unlocks depend on the highest level on the current map, not on the scene being shown.
        return SingerObject<LevelUnlockMgr>.inst.IsUnlock(func, GetMapMaxLvl());
    }
    /// <summary>
    /// 解锁功能
    /// </summary>
    /// <returns></returns>
    public List<LevelUnlockMgr.UnlockFunction> UnlockNewFunction()
    {
        return SingerObject<LevelUnlockMgr>.inst.UnlockNewFunction(GetMapMaxLvl());
    }
    /// <summary>
    /// 获取物体的收集收益
    /// </summary>
    public float GetMoneyRate(bool addBuff = true)
    {
        return SingerObject<SceneThingManager>.inst.GetMoneyRate(curMap, addBuff);
    }
    /// <summary>
    /// 获取物体的离线收益
    /// </summary>
    public float GetMoneyRateOffLine()
    {
        return SingerObject<SceneThingManager>.inst.GetMoneyRateOffLine(curMap);
    }
    /// <summary>
    /// 删除物体
    /// </summary>
    public void DeleteThing(int index)
    {
        SingerObject<SceneThingManager>.inst.DeleteThing(curMap, curScene, index);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Starting the rare box clock at the current second means no rare box can spawn until
        // rareSpace seconds after Init.
        rareCd = UtilsTime.GetNowSecond();
        // The configured rare box CD replaces the default of 300 seconds.
        rareSpace = SceneProjectEntry.gameSetting.rareBox_CD;
        curScene = SceneThingManager.SmallSceneType.One;
        // Play starts on the furthest unlocked map, at scene One.
        curMap = GetUnlockMaxBigMap();

        if (IsSkillLvlCd)
        {
            produceCd = new Dictionary<SceneThingManager.BigMapType, CutDownHasData>();
            GameObject obj = new GameObject("ProduceThingCD");
            // The timer host survives scene loads, so spawn timers keep running across Unity scene
            // changes; each call to Init creates another host.
            GameObject.DontDestroyOnLoad(obj);

            // len is 1, so a single timer is made, for the map whose enum value is 0; the loop
            // index doubles as that map type.
            var len = 1;
            for (int i = 0; i < len; i++)
            {
                var mScript = obj.AddComponent<CutDownHasData>();
                // The timer stores its map as an int in data, and the callback casts it back to
                // the map type.
                mScript.data = i;
                mScript.OnTimeEnd = (_cd) =>
                {
                    //计算自动生成一个
                    var bmt = (SceneThingManager.BigMapType)((CutDownHasData)_cd).data;
                    var add_obj = SingerObject<SceneThingManager>.inst.ProduceNewThing(bmt, true, false);
                    if (add_obj != null)
                    {
                        //创建成功
                        SingerObject<ObjectPoolMgr>.inst.ReturnPool(add_obj);
                    }
                };


                // Stored before ResetProduceCD runs, because that method looks the timer up in
                // this dictionary.
                produceCd[(SceneThingManager.BigMapType)i] = mScript;
                ResetProduceCD((SceneThingManager.BigMapType)i);
            }
        }
        else
        {
            produceCdRandom = new Dictionary<SceneThingManager.BigMapType, RandomCDComponent>();
            GameObject obj = new GameObject("ProduceThingCD");
            GameObject.DontDestroyOnLoad(obj);

            var len = 1;
            for (int i = 0; i < len; i++)
            {
                var mScript = obj.AddComponent<RandomCDComponent>();
                // The random timer pauses while a guide is running or an upgrade is in progress.
                mScript.IsCanUpdate = () =>
                {
                    return !SceneProjectEntry.inst.IsGuiding && !IsUpgrading;
                };
                mScript.data = i;
                // FreeRoleTime1 and FreeRoleTime2 set the range of the random wait between spawns.
                mScript.minShowCd = SceneProjectEntry.gameSetting.FreeRoleTime1;
                mScript.maxShowCd = SceneProjectEntry.gameSetting.FreeRoleTime2;
                mScript.DoExcute = (_cd) =>
                {
                    var bmt = (SceneThingManager.BigMapType)_cd.data;

                    var add_p = UnityEngine.Random.Range(0.0f, 1.0f);
                    var rare_p = SceneProjectEntry.gameSetting.proRareBox;
                    // The draw used below is an integer from 0 to 99, so the settings it is
                    // compared with act as percentages; for example, proRareBox 5 passes on draws
                    // 0 to 4.
                    add_p = UnityEngine.Random.Range(0, 100);
                    SceneAndIndex add_obj = default(SceneAndIndex);
                    // A rare box needs the RareBox function unlocked, a draw under proRareBox, and
                    // more than rareSpace seconds since the last one. With rareSpace 300 and
                    // rareCd 1000, a spawn at second 1301 qualifies but one at 1300 does not.
                    if (IsUnlockFunction(LevelUnlockMgr.UnlockFunction.RareBox) && add_p < rare_p && rareCd + rareSpace < UtilsTime.GetNowSecond())
                    {
                        add_obj = SingerObject<SceneThingManager>.inst.ProduceNewThing(bmt, SceneThingManager.rareIdOffset, false, false, false);
                        // Resetting the clock here keeps rare boxes at least rareSpace seconds
                        // apart.
                        rareCd = UtilsTime.GetNowSecond();
                    }
                    else if (SingerObject<SceneThingManager>.inst.GetBigMapMaxLvl(bmt) > 1 && add_p < SceneProjectEntry.gameSetting.P_freeRoleInc1)
                    {
                        // Once the map's highest level is above 1, a draw under P_freeRoleInc1
                        // spawns one level above the current produce level. The same draw is
                        // reused, so a draw that failed only the rare box timing or unlock check
                        // can still land here.
                        add_obj = SingerObject<SceneThingManager>.inst.ProduceNewThing(bmt, SingerObject<SceneThingManager>.inst.GetProduceLvl(bmt) + 1, true, false, false);

                    }
                    else
                    {
                        // Every other draw gets the default spawn.
                        add_obj = SingerObject<SceneThingManager>.inst.ProduceNewThing(bmt, true, false);
                    }
                    if (add_obj != null)
                    {
                        //创建成功
                        SingerObject<ObjectPoolMgr>.inst.ReturnPool(add_obj);
                    }
                };


                produceCdRandom[(SceneThingManager.BigMapType)i] = mScript;
                // Starts the new timer running right away.
                ResetProduceCD((SceneThingManager.BigMapType)i);
            }
            
        }
    }
}
