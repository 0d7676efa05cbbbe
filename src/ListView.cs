/*
 * Fills an NGUI grid from a data list by cloning a template ListItem, and reuses hidden rows from
 * a pool on later fills. SetData sends every current row back to the pool, then takes a pooled or
 * new row for each element and shows the element in it. It then repositions the grid and the
 * scroll view. Clicks return through ClickItem, which marks the clicked row selected and reports
 * its index. Awake must run before SetData: it finds the scroll view, grid and template, hides the
 * template, and picks the parent for new rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListView:MonoBehaviour
{

	public UIScrollView sv;
	public UIGrid grid;
	public ListItem itemSources;

	/// <summary>
	/// int 传出选中项目的index
	/// </summary>
	public System.Action<int> OnClickEvent;
	/// <summary>
	/// ListItem.DoInit 中使用(只一次执行)
	/// </summary>
	public System.Action<ListItem> OnInitItemEvent;
	/// <summary>
	/// ListItem.OnDisplay 中使用(执行多次)
	/// </summary>
	public System.Action<ListItem,object> OnDisplayItemEvent;

	/// <summary>
	/// -1 means no row is selected. SetSelected with an index outside the rows clears every mark.
	/// </summary>
	public int curIndex = -1;

	private List<ListItem> items = new List<ListItem>();
	private List<ListItem> pools = new List<ListItem>();

	private Transform itemParent;

	public void SetData<T>(List<T> list){	
		// Pooled rows stay children of the parent and are only deactivated.
		ReturnPools ();

		UtilsCollections.ListDoSomething (list, (T d,int ind) => {
			ListItem it = GetNewItem ();
			// The row is activated before it receives data. Fresh runs once after all rows are
			// added, not once per row.
			AddItem(it,false);
			it.OnDisplay(d);
		});
		
		Fresh ();
		
	}

	/// <summary>
	/// Items当前数据(如果item中调用了GetData()则获得数据,然后刷新)
	/// </summary>
	public void RefreshData(){
		UtilsCollections.ListDoSomething (items, (ListItem li,int ind) => {
			// Rebinding the same data lets rows redraw after outside state changes.
			li.OnDisplay(li.data);
		});
	}

	public void SetSelected(int index){
		
		curIndex = index;
		
		UtilsCollections.ListDoSomething (items, (ListItem it,int ind) => {
			if (it != null) {
				it.SetBeSelected(curIndex == ind);
			}
		});
	}

	public int GetItemIndex(ListItem item){
		if (item == null)
			return -1;

		return items.IndexOf (item);
	}

	public ListItem GetListItem(int index){
		return UtilsCollections.GetByIndex (items, index);
	}

	public void Fresh(){
		
		UtilsNGUI.FreshGrid (grid);
		UtilsNGUI.FreshScrollView (sv);
	}

	private void AddItem(ListItem item,bool needFresh = false){
		
		if (item != null) {
			items.Add (item);
			UtilsGameObject.SetActive (item, true);

			if(itemParent!=null)
				item.transform.SetSiblingIndex(itemParent.childCount-1);
		}
		
		if (needFresh)			
			Fresh ();
		
		
	}

	private void RemoveItem(ListItem item,bool needFresh = false){

		ReturnPool (item);

		if (needFresh)
			Fresh ();
		
	}

	private void ReturnPools(){
		
		int count = items.Count;
		
		for (int i = 0; i<count; i++) {
			// The Contains check stops a row from being pooled twice.
			if (!pools.Contains (items [i])) {
				UtilsGameObject.SetActive (items [i], false);
				pools.Add (items [i]);
			}
		}

		items.Clear ();
	}
	
	private void ReturnPool(ListItem item){
		
		if (item != null) {
			if(!pools.Contains(item))
				pools.Add(item);
			if(items.Contains(item))
				items.Remove(item);
			UtilsGameObject.SetActive(item,false);
		}
	}

	private ListItem GetNewItem(){
		
		ListItem it = null;
		if (itemSources == null) {
			return it;
		}
		
		if (pools.Count == 0) {
			// Only new clones are parented and get DoInit. Pooled rows keep the binding they
			// received when first created.
			it = UtilsGameObject.Clone (itemSources.gameObject).GetComponent<ListItem>();
			UtilsGameObject.SetParent (it.gameObject, itemParent.gameObject);
			it.DoInit(this);
		} else {
			// Rows leave the pool in the order they entered it.
			it = pools [0];
			pools.RemoveAt (0);
		}
		
		
		return it;
	}

	public void ClickItem(ListItem item){
		int index = GetItemIndex (item);
		// A row that is not in items gives index -1, which clears every selection mark.
		SetSelected (index);
		UtilsEvent.Excute (OnClickEvent, index);
	}


	void Awake() {
		
		if (sv == null) {
			sv = gameObject.GetComponentInChildren<UIScrollView>(true);
		}
		
		if (grid == null) {
			grid = gameObject.GetComponentInChildren<UIGrid>(true);
		}
		
		if (itemSources == null) {
			itemSources = gameObject.GetComponentInChildren<ListItem>(true);
		}
		if (itemSources != null)
			itemSources.gameObject.SetActive (false);
		
		if (grid != null) {
			
			itemParent = grid.transform;
			
		} else if (itemSources != null) {
			
			itemParent = itemSources.transform.parent;
			
		}
		
	}

	public List<ListItem> GetLitems(){
		return items;
	}

}
