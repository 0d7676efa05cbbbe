/*
 * Keeps a table of item definitions keyed by id and the player's count for each id, saving the
 * counts to a cache and loading them back under a product-specific name. Ids fall into bands set
 * by ItemType: up to 10000 is normal, 10001–20000 is skin, and 20001–30000 is money. Init fills
 * both dictionaries and must run before any lookup. AddItem and UseItem change a count, then
 * report the change through the C# delegates and through the EventDispatcher. Counts are written
 * to the cache only when Save is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr:SingerObject<ItemMgr>
{
	

	//itemId@count
	public System.Action<int,int> OnItemCountChange;
	//useItemId@useItemCount
	public System.Action<int,int> OnUseItem;

	private Dictionary<int,ItemInfo> items = new Dictionary<int, ItemInfo>();
	private Dictionary<int,int> itemCounts = new Dictionary<int, int>();

	private string CacheName = Application.productName+"_Items";

	public enum ItemType{
		Normal = 10000,
		Skin = 20000,
		Money = 30000
	}

	public bool IsNormalItem(int id){
		// There is no lower bound, so zero and negative ids also count as normal items.
		return id<=((int)ItemType.Normal);
	}

	public bool IsSkin(int id){
		return id <= ((int)ItemType.Skin) && !IsNormalItem (id);
	}

	public bool IsMoney(int id){
		return id <= ((int)ItemType.Money) && id>((int)ItemType.Skin);
	}

	public List<int> GetItemIdsByType(ItemType type){
	
		List<int> list = new List<int>();
		int intType = (int)type;
	
		UtilsCollections.DicDoSomething<int,ItemInfo> (
			items,
			(int k,ItemInfo v)=>{
				// Each band covers the 10000 ids that end at the type's value. For Skin (20000),
				// keys 10001 through 20000 pass.
				if(k<=intType && k>intType-10000)
					list.Add(k);
			}
		);

		return list;
	}


	public void Init(){
	
		ReloadTable ();

		ReloadUserData ();
		
	}

	public int GetItemCount(int id){
	
		int count = 0;
		// If the id is missing, TryGetValue sets count to 0, so an unknown id reads as zero.
		itemCounts.TryGetValue (id,out count);

		return count;
	}

	public string GetItemName(int id){
		ItemInfo info = GetItem (id);
		if (info != null)
			return info.name;

		return string.Empty;
	}

	public string GetItemDesc(int id){
		ItemInfo info = GetItem (id);
		if (info != null)
			return info.desc;

		return string.Empty;
	}

	public ItemInfo GetItem(int id){
		if (items.ContainsKey (id))
			return items [id];

		return null;
	}

	public void AddItem(int id,int count){
	
		if (itemCounts.ContainsKey (id)) {
			itemCounts [id] += count;
		} else
			itemCounts [id] = count;

		// Listeners receive the amount added, not the new total.
		UtilsEvent.Excute(OnItemCountChange,id,count);
		SingerObject<EventDispatcher>.inst.DispatchEvent(
			AppconstEventKey.OnItemCountChange,
			new int[]{id,count}
		);

	}

	public void UseItem(int id,int count){
	
		// Only ids that already have a stored count are decremented. An unknown id changes nothing
		// and raises no event.
		if (itemCounts.ContainsKey (id)) {
			itemCounts [id] -= count;
			
			// The count-change event carries the negated amount, so listeners can treat adds and
			// uses the same way.
			UtilsEvent.Excute(OnItemCountChange,id,-count);
			SingerObject<EventDispatcher>.inst.DispatchEvent(
				AppconstEventKey.OnItemCountChange,
				new int[]{id,-count}
			);

			UtilsEvent.Excute(OnUseItem,id,count);
			SingerObject<EventDispatcher>.inst.DispatchEvent(
				AppconstEventKey.OnUseItem,
				new int[]{id,count}
			);
		}

	}

	public void Save(){
		UtilsTableData.SaveDatas<int,int> (CacheName, itemCounts);
	}

	public void ReloadTable(){
		
		items.Clear();
		
		if (ItemInfoList.inst != null) {
			UtilsCollections.ListDoSomething<ItemInfo>(ItemInfoList.inst.list,(ItemInfo it,int ind)=>{
				if(it!=null){
					items[it.id] = it;
				}
			});
		}

	}

	public void ReloadUserData(){
		// Replaces the whole dictionary with the cached one, so any count changed since the last
		// Save is dropped.
		itemCounts = UtilsTableData.GetIntIntDatasFromCache(CacheName);
	}
}
