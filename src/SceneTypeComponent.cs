/*
 * Sets up one scene panel's art: it picks the level atlas for the background, cloud and land
 * sprites, switches the weather effects, and draws unlocked and locked grid cells with an add
 * button on the first locked one. ResetGrid reuses the atlas SetType loads, so SetType must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneTypeComponent : MonoBehaviour
{
    public int type;

    //========================================scene
    public UISprite sp_bg;
    [Header("背景数量")]
    public int bgCount = 10;
    public UISprite sp_cloud;
    public UISprite sp_land;

    public Transform go_add;
    [Header("加号位置修正值")]
    public Vector3 offset;


    public List<UISprite> sp_grids;

    #region 特效
    [Header("火盘特效")]
    public GameObject fireEff;
    [Header("没有火盘的场景")]
    public List<int> noFireScene;

    [Header("下雪特效")]
    public GameObject iceEff;
    [Header("有下雪特效的场景")]
    public List<int> iceScene;

    [Header("池塘特效")]
    public GameObject poolEff;
    [Header("有池塘特效的场景")]
    public List<int> poolScene;

    [Header("沙尘暴特效")]
    public GameObject stoneEff;
    [Header("有沙尘暴特效的场景")]
    public List<int> stoneScene;

    [Header("荧光特效")]
    public GameObject yingGuangEff;
    [Header("有荧光特效的场景")]
    public List<int> yingGuangScene;
    #endregion

    UIAtlas atlas;

    //========================================art name
    string nameBg = "background";
    string nameCloud = "cloud";
    string nameLand = "subject";

    string nameGrid = "open";
    string nameGridLock = "Close";
    //========================================art name

    //========================================art other
    string sceneAtlasPath = "Scene/Level{0}";
    //========================================art other


    /// <param name="_type">背景类型</param>
    /// <param name="gridLvl">格子解锁到的等级索引</param>
    public void SetType(int _type, int gridLvl)
    {
        // Folds any type into 1 to 10: 23 gives 3, and 20 gives 0, which becomes 10; the result
        // fills the Scene/Level path.
        _type = (_type) % 10;
        _type = _type != 0 ? _type : 10;
        atlas = SingerObject<ResourcesMgr>.inst.Load<UIAtlas>(string.Format(sceneAtlasPath, _type), false);
        sp_bg.atlas = atlas;
        sp_cloud.atlas = atlas;
        sp_land.atlas = atlas;

        // Fire is on unless the scene is listed; the other effects are switched off, then the
        // chain below turns on at most one.
        UtilsGameObject.SetActive(fireEff, noFireScene == null || !noFireScene.Contains(_type));
        UtilsGameObject.SetActive(iceEff, false);
        UtilsGameObject.SetActive(stoneEff, false);
        UtilsGameObject.SetActive(poolEff, false);
        UtilsGameObject.SetActive(yingGuangEff, false);

        if (iceScene != null && iceScene.Contains(_type))
        {
            UtilsGameObject.SetActive(iceEff, true);
        }
        else if (iceScene != null && iceScene.Contains(_type))
        {
            UtilsGameObject.SetActive(iceEff, true);
        }
        else if (poolScene != null && poolScene.Contains(_type))
        {
            UtilsGameObject.SetActive(poolEff, true);
        }
        else if (stoneScene != null && stoneScene.Contains(_type))
        {
            UtilsGameObject.SetActive(stoneEff, true);
        }
        else if (yingGuangScene != null && yingGuangScene.Contains(_type))
        {
            UtilsGameObject.SetActive(yingGuangEff, true);
        }

        ResetGrid(_type, gridLvl);
    }

    public void ResetGrid(int _type, int gridLvl)
    {
        // Turns the unlock level index into a cell count from the shared unlock table; cells at or
        // past it are drawn locked.
        int count = SceneThingManager.inst.unlockGridLvl.GetUnlockCountByGridLvlIndex(gridLvl);
        bool hasAddBtn = false;
        UtilsCollections.ListDoSomething(sp_grids, (g, ind) =>
        {
            g.atlas = atlas;
            if (ind < count)
            {
                UtilsNGUI.SetSprite(g, string.Format(nameGrid, _type));
            }
            else
            {
                // Only the first locked cell gets the add button, placed at its world position and
                // then shifted by offset in local space.
                if (!hasAddBtn)
                {
                    hasAddBtn = true;
                    UtilsGameObject.SetActive(go_add, true);
                    go_add.position = g.transform.position;

                    go_add.localPosition += offset;
                }

                UtilsNGUI.SetSprite(g, string.Format(nameGridLock, _type));
            }
        });

        // Every cell is unlocked, so the add button is hidden.
        if (!hasAddBtn)
        {
            UtilsGameObject.SetActive(go_add, false);
        }
    }
}
