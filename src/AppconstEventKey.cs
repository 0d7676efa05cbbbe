/*
 * Static string fields, each holding its own field name, that name events for money and item-count
 * changes, item use, task checks and completion, prince level-up and spin hiding.
 */
using UnityEngine;

public class AppconstEventKey
{
    public AppconstEventKey()
    {
    }
    public static string OnMoneyChange = "OnMoneyChange";
    public static string OnItemCountChange = "OnItemCountChange";
    public static string OnUseItem = "OnUseItem";
    public static string CheckTaskCanComplete = "CheckTaskCanComplete";
    public static string NotifyTaskComplete = "NotifyTaskComplete";
    public static string LevelUpPrince = "LevelUpPrince";
    public static string OnSpinHide = "OnSpinHide";
}
