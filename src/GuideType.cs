/// <summary>
/// 指导系统相关的枚举
/// </summary>
public class GuideType
{
    /// <summary>
    /// 处理类型
    /// </summary>
    public enum HandleType
    {
        /// <summary>
        /// 什么都不做
        /// </summary>
        None = 0,

        /// <summary>
        /// 对话，需要配置语言包
        /// </summary>
        Talk = 1,

        /// <summary>
        /// 点击对象
        /// </summary>
        Click = 2,

        /// <summary>
        /// 点击UI拖动操作
        /// </summary>
        UIDrag = 3,

        /// <summary>
        /// 拖动合成操作，发生在对象上
        /// </summary>
        DragCombine = 4,

        /// <summary>
        /// 拖动到战场
        /// </summary>
        DragToBattle = 5,

        /// <summary>
        /// 返回大本营
        /// </summary>
        ReToHome = 6,

        /// <summary>
        /// 打开蛋-配合drop使用
        /// </summary>
        OpenEgg = 7,

        /// <summary>
        /// 扔蛋
        /// </summary>
        DropEgg = 8,


        /// <summary>
        /// 延迟
        /// </summary>
        Delay = 9,

        /// <summary>
        /// 删除对象
        /// </summary>
        Delete = 10,

        /// <summary>
        /// 加钻石和金币，和文字处理共用
        /// </summary>
        AddMoney = 11,

        /// <summary>
        /// 滑动操作，发生在ui上
        /// </summary>
        Slide = 12,

        /// <summary>
        /// 引导文本，和对话的区别是不提供会自动关闭的
        /// </summary>
        GuideTxt = 13,

        /// <summary>
        /// 停止引导
        /// </summary>
        StopGame=14,
    }

    /// <summary>
    /// 触发类型
    /// </summary>
    public enum TriggerType
    {
        /// <summary>
        /// 没有触发
        /// </summary>
        None=0,

        /// <summary>
        /// 第一次进入游戏
        /// </summary>
        FirstEnterGame = 1,

        /// <summary>
        /// 提升等级
        /// </summary>
        UpgradeLvl = 2,

        /// <summary>
        /// 合成成功
        /// </summary>
        CombineSuccess = 3,

        /// <summary>
        /// 进入战斗
        /// </summary>
        EnterBattle = 4,

        /// <summary>
        /// 打开蛋
        /// </summary>
        OpenEgg = 5,

        /// <summary>
        /// 打开某个窗口
        /// </summary>
        OpenWindow = 6,

        /// <summary>
        /// 进入Boss战
        /// </summary>
        EnterBossBattle = 7,

        /// <summary>
        /// 通过Boss战
        /// </summary>
        CrossBossBattle = 8,

        /// <summary>
        /// 滑动结束
        /// </summary>
        SliderEnd = 9,
    }
}
