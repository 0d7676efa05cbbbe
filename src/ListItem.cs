/*
 * Base behaviour for one row of a ListView. DoInit binds the row to its view once: it routes
 * clicks to ClickItem and forwards display calls to the view's OnDisplayItemEvent. OnDisplay
 * stores the row's data and raises that forwarding delegate. A bag of custom objects keyed by
 * string lets setup code cache components for each row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ListItem:MonoBehaviour
{

	public System.Action<ListItem,object> OnDisplayEvent;
	public System.Action<ListItem> OnInitEvent;

	public GameObject beSelected;

	private Dictionary<string,object> customObjs = new Dictionary<string, object> ();

	private ListView view;

	public object data{
		get;protected set;
	}

	public void AddCustomObj(string key,object obj){
		if (key == null)
			return;
		customObjs [key] = obj;
	}
	public void RemoveCustomObj(string key){
		if (key == null)
			return;

		if(customObjs.ContainsKey(key))
			customObjs.Remove (key);
	}
	public T GetCustomObj<T>(string key){	
		
		return UtilsObjectTransform.TransformObj<object, T> (UtilsCollections.GetByKey<string,object> (customObjs, key));
	}

	public T GetData<T>(){
		if (data == null)
			return default(T);

		// Null data gives default(T), for example 0 for int. Otherwise this is a direct cast,
		// which throws if the stored data is not a T.
		return (T)data;
	}

	public virtual void OnDisplay(object _data){
		data = _data;

		UtilsEvent.Excute (OnDisplayEvent, this, _data);
	}

	/// <summary>
	/// 手动设置beSelected物体是否显示
	/// </summary>
	public void SetBeSelected(bool flag){

		UtilsGameObject.SetActive (beSelected, flag);

	}

	public virtual void DoInit(ListView _view){
		view = _view;

		UtilsGameObject.SetActive (beSelected,false);

		UtilsNGUI.SetOnClick (
			gameObject,
			(go)=>{
				if(view!=null){
					view.ClickItem(this);
				}
			});

		// OnDisplayEvent reads view.OnDisplayItemEvent on every call, so later changes to it take
		// effect. OnInitEvent below is copied once, so later changes to the view's init handler
		// never reach this row.
		OnDisplayEvent = (ListItem it,object obj)=>{
			UtilsEvent.Excute(view.OnDisplayItemEvent,it,obj);
		};

		OnInitEvent = view.OnInitItemEvent;

		UtilsEvent.Excute (OnInitEvent, this);

	}

}
