using UnityEngine;
/// <summary>
/// 棋盘皮肤管理
/// </summary>
public class SkinClassify {

    public enum SkinType
    {
        None,
        //主题
        Theme,
        Max,
    }
}
