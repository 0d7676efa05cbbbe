/*
 * Builds the list of icons announcing what a level unlocks, in a fixed order: new grid cells, then
 * a new scene, then each unlocked function that may be shown. The level is first converted to a
 * scene level, and every check below uses that converted value.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewLevelDataMgr : SingerObject<NewLevelDataMgr>
{
    public List<IconDto> GetNewLevelIconData(List<LevelUnlockMgr.UnlockFunction> func, int lvl)
    {
        List<IconDto> icons = new List<IconDto>();

        lvl = SingerObject<SceneThingManager>.inst.LvlToSceneLvl(lvl);

        int newCount = 0;

        // VIP players and scene level 1 get no grid icon. The icon's Level field carries the
        // number of newly unlocked cells.
        if (!SingerObject<PlayerInfo>.inst.IsVip && lvl > 1)
        {
            if(SingerObject<SceneThingManager>.inst.unlockGridLvl.HasNewUnlock(lvl))
            {
                int index = SingerObject<SceneThingManager>.inst.unlockGridLvl.GetUnlockLvlIndex(lvl);
                newCount = SingerObject<SceneThingManager>.inst.unlockGridLvl.GetNewUnlockCountByGridLvlIndex(index);
            }
        }

        if (newCount > 0)
        {
            IconDto grid = new IconDto();
            grid.Id = 1;
            grid.Level = newCount;
            grid.Title = "New Grid";
            icons.Add(grid);
        }

        if (lvl == 1)
        {
            IconDto scene = new IconDto();
            scene.Id = 10;
            scene.Level = 0;
            scene.Title = "New Scene";
            icons.Add(scene);
        }

        UtilsCollections.ListDoSomething(func, (fun, ind) => {
            if (SingerObject<LevelUnlockMgr>.inst.CanShowFunction(fun))
            {
                // Table rows are zero-based while function values start at 1, so function 3 reads
                // row 2; rows that come back null are skipped.
                TableLevelUnlock unlockData = UtilsCollections.GetByIndex(TableLevelUnlockList.inst.list, (int)fun - 1);
                if (unlockData != null)
                {
                    IconDto icon = new IconDto();
                    icon.Title = unlockData.desc;
                    icon.Level = 0;
                    icon.Id = unlockData.icon;
                    icon.UnlockId = unlockData.id;
                    icons.Add(icon);
                }
            }
        });

        return icons;
    }
}
