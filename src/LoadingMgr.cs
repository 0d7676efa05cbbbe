/*
 * Drives the loading screen. StartLoading shows the window at 0% and starts the LoadEvent
 * coroutine, which must be assigned first. The loading code reports progress through
 * SetLoadingProgress and finishes by calling DoComplected. That raises OnComplected with the type
 * passed to StartLoading and, when autoCloseUI is set, hides the window one frame later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingMgr:SingerObject<LoadingMgr>
{
	
	public enum LoadType{
		EnterGame
	}
	
	public System.Action<LoadType> OnComplected;

	/// <summary>
	/// 自动关闭Loading 界面
	/// </summary>
	public bool autoCloseUI = true;

	public System.Collections.IEnumerator LoadEvent;
		
	private LoadType curType;
	
	public void StartLoading(LoadType _type){
		
		UI_LoadingWindow.inst.Show ();
		
		SetLoadingProgress(0);
		
		curType = _type;
		
		SingerMonoObject<ThreadAsynManager>.inst.StartCoroutine(LoadEvent);
	}
	
	public void SetLoadingProgress(int percent){
		UI_LoadingWindow.inst.SetProgress (percent);
	}

	public void DoComplected(){
		
		UtilsEvent.Excute <LoadType>(OnComplected, curType);

		if (autoCloseUI) {
			SingerMonoObject<ThreadAsynManager>.inst.StartCoroutine (waitToHide ());
		}

	}

	private System.Collections.IEnumerator waitToHide(){
		
		yield return null;
		
		UI_LoadingWindow.inst.Hide ();

	}
}
