/*
 * Stores, for each UnlockFunction, the player level at which it unlocks, filled from the
 * TableLevelUnlock rows in Init. IsUnlock treats a function with no row, or a call made before
 * Init, as unlocked. UnlockNewFunction returns the functions whose unlock level equals the given
 * level exactly.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUnlockMgr:SingerObject<LevelUnlockMgr>
{

	public enum UnlockFunction{
		None = 0,
		InsertAds = 1,
		UFO,
		Rank,
		Achievement,
		LuckSpin,
		TimeTool,
		RareBox,
		Spree,
		VIPAutoShow,
		ShopUpgradeAds,
		ShopBuyAds,
		Max
	}

	private Dictionary<UnlockFunction,int> dic;

	public void Init(){
	
		dic = new Dictionary<UnlockFunction, int> ();

		List<TableLevelUnlock> list = TableLevelUnlockList.inst.list;
		
		UtilsCollections.ListDoSomething<TableLevelUnlock> (list, (TableLevelUnlock func,int ind) => {
			// Each row id is cast straight to the enum. A repeated id overwrites the earlier
			// value.
			dic[(UnlockFunction)func.id] = func.value;
		});

	}

	public bool IsUnlock(UnlockFunction func,int lvl){
		// Example: with an unlock value of 5, level 4 is locked while levels 5 and 6 are unlocked.
		return dic == null || !dic.ContainsKey (func) || dic [func] <= lvl;
	}

	public List<UnlockFunction> UnlockNewFunction(int lvl){
	
		List<UnlockFunction> unlockList = null;

		UtilsCollections.DicDoSomething<UnlockFunction,int> (
			dic,
			(UnlockFunction k,int v)=>{
				if(v == lvl){
					if(unlockList == null){
						unlockList = new List<UnlockFunction>();
					}
					unlockList.Add(k);
				}
			}
		);

		// Returns null, not an empty list, when no function unlocks at this level.
		return unlockList;
	
	}

	/// <summary>
	/// Of the named members, only Rank, Achievement, LuckSpin and TimeTool pass.
	/// </summary>
	public bool CanShowFunction(UnlockFunction fun){
		return fun != UnlockFunction.UFO
			&& fun != UnlockFunction.Max 
			&& fun != UnlockFunction.None 
			&& fun != UnlockFunction.InsertAds 
			&& fun != UnlockFunction.RareBox 
			&& fun != UnlockFunction.Spree 
			&& fun != UnlockFunction.VIPAutoShow 
			&& fun != UnlockFunction.ShopBuyAds 
			&& fun != UnlockFunction.ShopUpgradeAds;
	}

}
