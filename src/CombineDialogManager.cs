/*
 * Maps item levels to tasks for merge-count tracking. Init keeps each task whose type is not
 * LoginDay, GameTimes or PassLvl, keyed by its value2. UpdateTimes looks up the task for a merged
 * level and reports that task type's current value plus one to TaskManager.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class CombineDialogManager : SingerObject<CombineDialogManager>
{
    public Dictionary<int, Task> combineTasks;
    public void Init()
    {
        combineTasks = new Dictionary<int, Task>();
        List<Task> list = TaskList.inst.list;

        UtilsCollections.ListDoSomething(list, (t, ind) =>
        {
            if (t.type != (int)TaskManagerDriver.TaskType.LoginDay && t.type != (int)TaskManagerDriver.TaskType.GameTimes && t.type != (int)TaskManagerDriver.TaskType.PassLvl)
            {
                // Tasks that share a value2 overwrite each other, so the last one in the list
                // wins.
                combineTasks[t.value2] = t;
            }
        });

    }

    public bool IsComplected(Task t)
    {
        return SingerObject<TaskManager>.inst.IsCompleted(t);
    }

   

    public int GetTaskIdByLvl(int lvl)
    {
        // The map is built on first lookup if Init has not been called.
        if (combineTasks == null)
        {
            Init();
        }

        if (combineTasks.ContainsKey(lvl))
        {
            return combineTasks[lvl].id;
        }
        // -1 means no tracked task exists for this level.
        return -1;
    }

    public void UpdateTimes(int lvl)
    {
        int tid = GetTaskIdByLvl(lvl);

        if (tid != -1)
        {
           var t = SingerObject<TaskManager>.inst.GetTask(tid);

            if(t != null)
            {
                // The level only selects which type is raised; the value sent is the type's
                // current value plus one, so 7 becomes 8.
                SingerObject<TaskManager>.inst.NotifyCheckCanComplete(t.type, SingerObject<TaskManager>.inst.GetTypeValue(t.type) + 1);
            }
        }
    }
}
