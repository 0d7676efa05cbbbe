/*
 * Loads task and task-category tables from JSON resources and tracks each task's progress in a
 * cached status map, where CompleteTask sets 1 (reached, unclaimed) and GetTaskAward sets 2
 * (claimed). Init has to run first so the tables and cached maps are loaded and the check event is
 * subscribed. Progress arrives as a type/value pair, either from the event dispatcher or from
 * NotifyCheckCanComplete. Every task of that type whose target is at or below the value is
 * completed, and when AutoGetAward is set its reward is paid at once. The highest value reported
 * per type is also kept, and Save writes both maps back to the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskManagerDriver
{
	public enum TaskType{
		LoginDay,
		C2,
		C3,
		C4,
		C5,
		C6,
		C7,
		C8,
		C9,
		C10,
		C11,
		C15,
		C19,
		C22,
		C25,
		C28,
		C31,
		C34,
		C47,
		C40,
		C43,
		C46,
		PassLvl,
		C49,
		GameTimes,
	}
}

/// <summary>
/// One table row: type links to a TaskClassify id, and value is the threshold a reported progress
/// value must reach, which is also inserted into the description. rewardId and rewardCount describe
/// the payout.
/// </summary>
[Serializable]
public class Task{
	public int id;
	public int type;
	public int value;
	public int rewardId;
	public int rewardCount;
	public int value2;
}

// 任务类型
[Serializable]
public class TaskClassify{
	public int id;
	/// <summary>
	/// desc is a language key whose text is used as a format string with the task's value as {0};
	/// see GetDesc.
	/// </summary>
	public string desc;
	public string desc2;
}

[Serializable]
public class TaskClassifyList{
	public List<TaskClassify> list;

	private static TaskClassifyList _inst;
    /// <summary>
    /// Parses table/TaskClassify from Resources on first access and caches the result; a missing or
    /// empty asset yields an empty list, so callers can iterate without a null check.
    /// </summary>
    public static TaskClassifyList inst{
        get{
            if(_inst == null){
                TextAsset ta = Resources.Load<TextAsset>("table/TaskClassify");
                if(ta != null && !string.IsNullOrEmpty(ta.text)){
                    _inst = JsonUtility.FromJson<TaskClassifyList>(ta.text);
                }else{
                    _inst = new TaskClassifyList();
                    _inst.list = new List<TaskClassify>();
                }
            }
            return _inst;
        }
    }
}

[Serializable]
public class TaskList{
	public List<Task> list;

	private static TaskList _inst;
    /// <summary>
    /// Same lazy, cached load as TaskClassifyList, for table/Task.
    /// </summary>
    public static TaskList inst{
        get{
            if(_inst == null){
                TextAsset ta = Resources.Load<TextAsset>("table/Task");
                if(ta != null && !string.IsNullOrEmpty(ta.text)){
                    _inst = JsonUtility.FromJson<TaskList>(ta.text);
                }else{
                    _inst = new TaskList();
                    _inst.list = new List<Task>();
                }
            }
            return _inst;
        }
    }
}

public class TaskManager : SingerObject<TaskManager>
{
	/// <summary>
	/// Event name dispatched when a reward is claimed; AppconstEventKey.NotifyTaskComplete is the
	/// separate event that fires on completion.
	/// </summary>
	public const string NotifyTaskComplete = "NotifyTaskGetAward";
	public Dictionary<int, Task> tasks = new Dictionary<int, Task>();
	private Dictionary<int, int> taskStatus = new Dictionary<int, int>();
    private Dictionary<int, TaskClassify> taskTypes = new Dictionary<int, TaskClassify>();
    private Dictionary<int, int> taskTypeValue = new Dictionary<int, int>();
    /// <summary>
    /// Both cache keys are prefixed with the product name; ReloadFromTable reads and Save writes
    /// under these same keys.
    /// </summary>
    private string CacheStatusName = Application.productName + "_TaskStatus";
    private string CacheMaxValueName = Application.productName + "_TaskRecordValue";
	// 是否自动领取基
	public bool AutoGetAward = true;

	/// <summary>
	/// Tables and cached status are loaded before the listener is added, because the handler reads
	/// tasks and taskStatus.
	/// </summary>
	public void Init(){
		ReloadFromTable();
		SingerObject<EventDispatcher>.inst.AddEvent(AppconstEventKey.CheckTaskCanComplete, CheckTaskCanComplete);
	}

	public Task GetTask(int id){
		Task task = null;
		tasks.TryGetValue(id, out task);
		return task;
	}

	/// <summary>
	/// Looks up the category by the task's type and formats its translated text with the task
	/// value; for example, a text of 'Reach level {0}' and a value of 5 give 'Reach level 5'.
	/// Returns empty for a null task or when the lookup yields null.
	/// </summary>
	public string GetDesc(Task task){
		if(task == null)
			return string.Empty;
		var c = taskTypes.GetByKey(task.type);
		if(c == null)
			return string.Empty;
		return string.Format(SingerObject<LanguageManager>.inst.GetTxt(c.desc), task.value);
	}

	// 所有任务中是否有，可以点击领取的
	public bool HasCanGetAwardTask(){
		// Looks for any status of exactly 1; with AutoGetAward on, completion moves the status
		// straight to 2, so tasks completed in that mode never make this true.
		foreach(var pair in taskStatus){
			if(pair.Value == 1)
				return true;
		}
		return false;
	}

	// 根据保存的任务状态，判断是否达成
	public bool IsCompleted(Task task){
		if(task == null)
			return false;
		int status = taskStatus.GetByKey(task.id);
		return status >= 1;
	}

	public bool CanGetAward(Task task){
		if(task == null)
			return false;
		int status = taskStatus.GetByKey(task.id);
		return status == 1;
	}

	/// <summary>
	/// With AutoGetAward on, any reached task counts as claimed even if its stored status is still
	/// 1, for example a status saved while auto-claim was off.
	/// </summary>
	public bool IsGetAward(Task task){
		if(task == null)
			return false;
		// 如果上面已经达成了没领取，但是要做成自动领取
		if(AutoGetAward){
			return IsCompleted(task);
		}
		int status = taskStatus.GetByKey(task.id);
		return status > 1;
	}

	// 检测某类型的任务是否达成
	public void NotifyCheckCanComplete(int type, int val){
		// Packs the pair into the same int[] {type, value} shape the dispatcher event carries, so
		// direct calls and events share one path.
		CheckTaskCanComplete(new int[]{type, val});
	}
	// 检测某类型的任务是否达成
	private void CheckTaskCanComplete(object obj){
		// A null payload or an array shorter than two entries is ignored; the cast requires the
		// payload to be an int[].
		if(obj != null){
			int[] typeAndValue = (int[])obj;
			if(typeAndValue != null && typeAndValue.Length >= 2)
			{
				int type = typeAndValue[0];
				int val = typeAndValue[1];
				var ls = inst.GetTypeAllTask(type);
				// For example, tasks of this type with values 10, 20 and 30 and a reported 25
				// complete the first two; reporting 25 again completes nothing, because
				// IsCompleted filters them out.
				ls.ListDoSomething((t, ind) =>{
					if(t.value <= val && !IsCompleted(t))
						CompleteTask(t);
				});
				// 记录最大值
				RecordType(type, val);
			}
		}
	}

	public int GetTypeValue(int type){
		return taskTypeValue.GetByKey(type);
	}

	/// <summary>
	/// Sets status 1 and dispatches the completion event before the optional auto-claim raises the
	/// status to 2.
	/// </summary>
	public void CompleteTask(Task t){
		taskStatus[t.id] = 1;
		SingerObject<EventDispatcher>.inst.DispatchEvent(AppconstEventKey.NotifyTaskComplete, t);

		if(AutoGetAward)
			GetTaskAward(t);
	}

	/// <summary>
	/// Marks the task claimed, dispatches the claim event, then pays out. Money rewards go through
	/// the money popup with the currency taken as rewardId minus 20000, so rewardId 20001 gives
	/// currency value 1. Any other id is added as an item.
	/// </summary>
	public void GetTaskAward(Task t){
		taskStatus[t.id] = 2;
		SingerObject<EventDispatcher>.inst.DispatchEvent(NotifyTaskComplete, t);
		if(SingerObject<ItemMgr>.inst.IsMoney(t.rewardId))
			UI_GetMoney.inst.SetDataAndShow(t.rewardCount.ToString(), (SLongMoneyMgr.MoneyType)(t.rewardId - 20000));
		else
			SingerObject<ItemMgr>.inst.AddItem(t.rewardId, t.rewardCount);
	}

	/// <summary>
	/// Linear scan over all loaded tasks that returns a fresh list on each call.
	/// </summary>
	private List<Task> GetTypeAllTask(int type){
		List<Task> _tasks = new List<Task>();
		tasks.DicDoSomething((k, v)=>{
			if(v != null && v.type == type)
				_tasks.Add(v);
		});
		return _tasks;
	}

	/// <summary>
	/// Rebuilds both lookups from the tables keyed by id, so a duplicate id keeps the last row. It
	/// then replaces the status and max-value maps with the cached copies.
	/// </summary>
	private void ReloadFromTable(){
		tasks.Clear();
        taskTypes.Clear();

        var l = TaskList.inst;
        if(l != null){
            l.list.ListDoSomething((t, ind)=>{
                if(t != null){
                    tasks[t.id] = t;
                }
            });
        }

        var tl = TaskClassifyList.inst;
        if(tl != null){
            tl.list.ListDoSomething((t, ind)=>{
                if(t != null){
                    taskTypes[t.id] = t;
                }
            });
        }

        taskStatus = UtilsTableData.GetIntIntDatasFromCache(CacheStatusName);
        taskTypeValue = UtilsTableData.GetIntIntDatasFromCache(CacheMaxValueName);
	}

	// 根据传入的类型的检测值大小不同，删除老的
	private void RecordType(int type, int value){
		// Keeps only the largest value ever reported per type: with an old value of 30, a new 25
		// leaves 30, while a new 40 replaces it.
		int oldValue = GetTypeValue(type);
		// 如果不大于老的，则不处理
		if(oldValue >= value)
			return;
		taskTypeValue[type] = value;
	}

	/// <summary>
	/// Progress changes live only in memory until this writes both maps under the keys
	/// ReloadFromTable reads.
	/// </summary>
	public void Save(){
		UtilsTableData.SaveDatas<int, int>(CacheStatusName, taskStatus);
		UtilsTableData.SaveDatas<int, int>(CacheMaxValueName, taskTypeValue);
	}
}
