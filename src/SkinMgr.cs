/*
 * Tracks the selected skin for each SkinClassify.SkinType in a list indexed by the type number,
 * persisted under a product-name cache key. Skin item ids encode both values as 10000 + 1000*type
 * + skin number. Init lists the skin numbers available per type from ItemMgr's skin items. Skin 0
 * counts as always unlocked; any other skin needs a positive item count.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 皮肤管理
/// </summary>
public class SkinMgr : SingerObject<SkinMgr>
{
    public List<int> curSkins;
    //存储每箱子类型的SKINID
    public Dictionary<SkinClassify.SkinType, List<int>> skins;
    string CacheName = Application.productName + "_CurSkins";
    public void Init()
    {
        List<int> allSkins = SingerObject<ItemMgr>.inst.GetItemIdsByType(ItemMgr.ItemType.Skin);
        skins = new Dictionary<SkinClassify.SkinType, List<int>>();
        curSkins = UtilsTableData.GetIntListFromCache(CacheName);
        // On first run each type from 0 to Max-1 gets skin 0, so GetCurSkinId can index by type
        // number.
        if (curSkins.Count == 0)
        {
            for (int i = 0; i < (int)SkinClassify.SkinType.Max; i++)
            {
                curSkins.Add(0); 
            }
        }
        int skinItemIdBase = 10000;
        UtilsCollections.ListDoSomething(allSkins, (int id, int ind) =>
        {
            SkinClassify.SkinType st = GetItemSkinType(id);
            if (!skins.ContainsKey(st))
            {
                skins[st] = new List<int>();
            }
            // skinItemIdBase/10 is 1000, so this keeps the skin number: item 11005 is type
            // (11005-10000)/1000 = 1 (Theme) and skin 5.
            skins[st].Add(id % (skinItemIdBase / 10));
        });
    }
    public int GetCurSkinId(SkinClassify.SkinType type)
    {
        return UtilsCollections.GetByIndex(curSkins,(int)type);
    }
    public bool IsUnlock(SkinClassify.SkinType type,int id)
    {
        return id == 0 || SingerObject<ItemMgr>.inst.GetItemCount(GetSkinItemId(type, id)) > 0;
    }

    public int GetSkinItemId(SkinClassify.SkinType type,int id)
    {
        int skinItemIdBase = 10000;
        // Example: Theme (1) with skin 5 gives 10000 + 1000*1 + 5 = 11005, which GetItemSkinType
        // and GetItemSkinId split back into 1 and 5.
        return skinItemIdBase + ((skinItemIdBase / 10) * (int)type)+ id;
    }
    public SkinClassify.SkinType GetItemSkinType(int itemId)
    {
        itemId = (itemId - 10000) / 1000;
        return (SkinClassify.SkinType)itemId;
    }
    public int GetItemSkinId(int itemId)
    {
        return itemId % 1000;
    }
    public void Save()
    {
        UtilsTableData.SaveDatas(CacheName,curSkins);
    }
}
