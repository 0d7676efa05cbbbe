/*
 * Counts login days. Login compares today's date string with the one saved in PlayerPrefs; on a
 * new date it raises the LoginDay task value by one and saves today's date.
 */
using System;
using UnityEngine;

public class LoginMgr:SingerObject<LoginMgr>
{

	private string prevTimeStr;
	private string nowStr;

	private string CacheName = Application.productName+"_Login";

	public void Init(){
		prevTimeStr = PlayerPrefs.GetString (CacheName);
	}

	public void Login(){

		if (Check ()) {
			prevTimeStr = nowStr;
			SingerObject<TaskManager>.inst.NotifyCheckCanComplete((int)TaskManagerDriver.TaskType.LoginDay,SingerObject<TaskManager>.inst.GetTypeValue((int)TaskManagerDriver.TaskType.LoginDay)+1);
			Save();
		}

	}

	private bool Check(){

		// Dates are compared as short date strings, so any number of logins on one day count only
		// once.
		nowStr = System.DateTime.Now.ToString ("d");

		return nowStr != prevTimeStr;
	}

	private void Save(){
		PlayerPrefs.SetString (CacheName, prevTimeStr);
	}

}
