/*
 * Window base for the VIP back popup, with no widgets to bind.
 */
using UnityEngine;

public class Panel_VipBackBase : Window
{

    #region 自动生成代码

    protected override void DoInit()
    {
    }

    #endregion

}
