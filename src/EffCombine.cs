using UnityEngine;

/// <summary>
/// 合成特效管理
/// </summary>
public class EffCombine : MonoBehaviour {

    /// <summary>
    /// 单例
    /// </summary>
    public static EffCombine instance;

    /// <summary>
    /// 合成的特效
    /// </summary>
    public GameObject goHecheng;
    
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 播放合成特效
    /// </summary>
    public void onPlayEffHeCheng()
    {
        goHecheng.SetActive(true);
    }
}
