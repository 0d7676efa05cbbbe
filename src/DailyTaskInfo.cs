/*
 * Loads the daily task table from the Resources JSON asset table/DailyTask on the first access to
 * inst and keeps it for later calls. JsonUtility fills DailyTaskInfo fields by matching field
 * names.
 */
using System.Collections.Generic;
using UnityEngine;

 
[System.Serializable]
public class DailyTaskInfoList
{
	public List<DailyTaskInfo> list = null;

	static  DailyTaskInfoList _inst = null;
	public static DailyTaskInfoList inst
	{
		get
		{
			if(_inst == null)
			{
				var txt = Resources.Load<TextAsset>("table/DailyTask");
				if(txt != null && !string.IsNullOrEmpty(txt.text))
				{
					_inst = JsonUtility.FromJson<DailyTaskInfoList>(txt.text);
				}
				else
				{
					// A missing or empty asset yields an empty list, so callers can iterate
					// without a null check.
					_inst = new DailyTaskInfoList();
						
					_inst.list = new List<DailyTaskInfo>();
				}
			}
			return _inst;
		}
	}
}

[System.Serializable]
public class DailyTaskInfo
{
        public int id;

        public  string desc1;
       

      	public  string desc2;
		

		public int moneyType;

    	public int bonusValue;
		
		public int value;
}
