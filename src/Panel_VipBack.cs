/*
 * Runs a lazily loaded singleton popup that hides itself 1.2 seconds after each enable by invoking
 * onHide.
 */
using UnityEngine;

public class Panel_VipBack : Panel_VipBackBase
{

    #region 单例

    /// <summary>
    /// 非动态创建
    /// </summary>
    private static Panel_VipBack _inst;

    /// <summary>
    /// UI路径
    /// </summary>
    private static string UIPath { get { return "Page_VipBack"; } }

    /// <summary>
    /// 动态调用，如果不存在，则动态创建加入场景
    /// </summary>
    public static Panel_VipBack inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = obj.AddComponent<Panel_VipBack>();
            }
            return _inst;
        }
    }

    #endregion


    #region Mono


    /// <summary>
    /// Runs on every activation, so each showing schedules its own hide.
    /// </summary>
    private void OnEnable()
    {
        Invoke("onHide", 1.2f);
    }

    void onHide()
    {
        Hide();
    }
    #endregion
}
