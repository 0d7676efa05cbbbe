/*
 * Base MonoBehaviour for a game session that moves through UnStart, Gaming, Stop and Over. Each
 * public transition checks or sets status, runs a virtual Do hook for subclasses, then raises the
 * matching event. The per-frame hooks run only while Gaming. Starting a game also resets the
 * score, records the start time and reports to analytics and the task system.
 */
using UnityEngine;
using System;

public class GameState : MonoBehaviour
   {

    /// <summary>
    /// 游戏事件
    /// </summary>
    public Action OnStop;
    public Action OnStart;
    public Action OnContinue;
    public Action OnOver;

    public Action OnReset;

    public long gameStartTime;

    public enum GameStatus
    {
        UnStart,//未启动
        Gaming,//游戏中
        Stop,//暂停
        Over,//游戏结束
    }

    public GameStatus status = GameStatus.UnStart;

    /// <summary>
    /// 游戏得分
    /// </summary>
    /// <value>The score.</value>
    public int score = 0;
    /// <summary>
    /// 游戏结束,不释放资源
    /// </summary>
    protected virtual void DoOver()
    {


    }
    /// <summary>
    /// 重新开始
    /// </summary>
    protected virtual void DoResetGame()
    {
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    protected virtual void DoStartGame()
    {
    }
    /// <summary>
    /// 继续
    /// </summary>
    protected virtual void DoConinue()
    {

    }
    /// <summary>
    /// 暂停
    /// </summary>
    protected virtual void DoStop()
    {

    }
    /// <summary>
    /// 未启动
    /// </summary>
    protected virtual void DoUnStart()
    {

    }

    protected virtual void DoUpdate()
    {
     

    }

    protected virtual void DoFixedUpdate()
    {
    

    }

    public void Stop()
    {
        // Pausing works only from Gaming; in any other state the call does nothing.
        if (status == GameStatus.Gaming)
        {
            status = GameStatus.Stop;
            DoStop();
            OnStop.Excute();
            SendStatistics(Analytics_Manager.AnalyticsType.StopTimes,1);
        }
    }
    public void Over()
    {
        // Over takes effect from any state, without checking the current one.
        status = GameStatus.Over;
        DoOver();
        OnOver.Excute();
    }
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void RestartGame()
    {
        // Setting UnStart first lets the StartGame guard pass even from Gaming or Stop.
        status = GameStatus.UnStart;

        DoResetGame();
        OnReset.Excute();
        StartGame();
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Starting is allowed only from UnStart or Over, so calling StartGame while playing or
        // paused does not reset the score.
        if (status == GameStatus.UnStart || status == GameStatus.Over)
        {
            status = GameStatus.Gaming;
            gameStartTime = UtilsTime.GetNowSecond();
            score = 0;
            DoStartGame();
            OnStart.Excute();
            SendStatistics(Analytics_Manager.AnalyticsType.GameTimes, 1);
            // The GameTimes task is reported as its stored value plus one, which counts this
            // start.
            SingerObject<TaskManager>.inst.NotifyCheckCanComplete((int)TaskManagerDriver.TaskType.GameTimes, SingerObject<TaskManager>.inst.GetTypeValue((int)TaskManagerDriver.TaskType.GameTimes) + 1);
        }
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void Continue()
    {
        // Resuming works only from Stop.
        if (status == GameStatus.Stop)
        {
            status = GameStatus.Gaming;
            DoConinue();
            OnContinue.Excute();
        }
    }

    public void UnStart()
    {
        status = GameStatus.UnStart;
        DoUnStart();
    }

    public bool isStop { get { return status == GameStatus.Stop; } }
    public bool isGaming { get { return status == GameStatus.Gaming; } }

    /// <summary>
    /// Unity calls this every frame, but DoUpdate is skipped unless status is Gaming; FixedUpdate
    /// below applies the same check to DoFixedUpdate.
    /// </summary>
    void Update()
    {
        if (status != GameStatus.Gaming)
        {
            return;
        }

        DoUpdate();
    }


    void FixedUpdate()
    {
        if (status != GameStatus.Gaming)
        {
            return;
        }

        DoFixedUpdate();
    }




  

    protected  void SendStatistics(Analytics_Manager.AnalyticsType type,int value)
    {
        SingerObject<Analytics_Manager>.inst.SendAnalytics(type, value);
    }
}
