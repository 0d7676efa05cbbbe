/*
 * Boots the game from a root MonoBehaviour. Awake sets the frame-rate cap, initialises the shared
 * managers in a fixed order, adds error catching and an FPS display in test mode, and then runs
 * the subclass hook DoInit. A per-product PlayerPrefs flag makes FirstInit run once, after DoInit.
 * While running, Escape is passed to the top window. On pause, the item, skin, task and money
 * managers are saved, followed by DoSave, unless the CanSave gate returns false.
 */
using UnityEngine;

/// <summary>
/// 项目启动管理器/固定最高层级
/// </summary>
public class ProjectEntry : MonoBehaviour
{
    [Header("是否测试模式")]
    public bool IsTest;

    [Header("目标帧数")]
    public int TargetFrame = 60;

    public virtual bool IsGuiding { get { return false; } }

    /// <summary>
    /// Deleting all prefs also clears the first-launch flag, so FirstInit runs again on the next
    /// Awake.
    /// </summary>
    [ContextMenu("清除缓存")]
    void ClearCache()
    {
        PlayerPrefs.DeleteAll();
    }

    private string BORN_FLAG_KEY => Application.productName + "BORN_FLAG_KEY";
    protected virtual void DoInit() { }
    protected virtual void DoSave() { }

    void Awake()
    {
        Application.targetFrameRate = TargetFrame;
        SingerObject<ItemMgr>.inst.Init();
        SingerObject<SkinMgr>.inst.Init();
        SingerObject<TaskManager>.inst.Init();
        SingerObject<MoneyMgr>.inst.Init();
        SingerMonoObject<ThreadAsynManager>.inst.Init();
        SingerObject<UIManager>.inst.Init();
        SingerObject<LoginMgr>.inst.Init();
        SingerMonoObject<SoundMgr>.inst.Init(false);
        PurchaseMgr.inst.Init();
        SingerObject<ShakeManager>.inst.Init();
        if (IsTest)
        {
            SingerMonoObject<ErrorCatch>.inst.Init();
            var fps = SingerMonoObject<ShowFPS>.inst;
        }
        DoInit();
        //新出生一些初始化操作
        if (PlayerPrefs.GetInt(BORN_FLAG_KEY) == 0)
        {
            FirstInit();
            PlayerPrefs.SetInt(BORN_FLAG_KEY, 1);
        }
    }

    protected virtual void FirstInit()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Window topWindow = SingerObject<WindowManager>.inst.topWindow;
            if (topWindow != null)
            {
                topWindow.DoPauseKey();
            }
        }
    }

    void OnApplicationPause(bool flag)
    {
        if (flag)
            Save();
    }
    protected System.Func<bool> CanSave;
    /// <summary>
    /// 存储数值
    /// </summary>
    void Save()
    {
        if (CanSave != null && !CanSave())//加载出来先存储会有bug 用这种情况来避免这种bug
            return;
        SingerObject<ItemMgr>.inst.Save();
        SingerObject<SkinMgr>.inst.Save();
        SingerObject<TaskManager>.inst.Save();
        SingerObject<MoneyMgr>.inst.Save();
        DoSave();
    }
}
