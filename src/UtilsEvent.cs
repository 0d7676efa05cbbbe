/*
 * Invokes a delegate only when it is not null, for actions with zero to four arguments, so callers
 * can fire optional callbacks without their own null checks. Arguments are passed straight through
 * and nothing is returned.
 */
using System;
using UnityEngine;


public static class UtilsEvent
{
    /// <summary>
    /// 执行事件
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public static void Excute(this Action action)
    {
        if (action != null)
            action();
    }

    public static void Excute<T>(this Action<T> action, T param)
    {
        if (action != null)
            action(param);
    }

    public static void Excute<T1, T2>(Action<T1, T2> action, T1 param1, T2 param2)
    {
        if (action != null)
            action(param1, param2);
    }

    public static void Excute<T1, T2, T3>(Action<T1, T2, T3> action, T1 param1, T2 param2, T3 param3)
    {
        if (action != null)
            action(param1, param2, param3);
    }

    public static void Excute<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4)
    {
        if (action != null)
            action(param1, param2, param3, param4);
    }
}
