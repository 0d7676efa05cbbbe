/*
 * Downcasts to a derived type, returning the default value when the input is null or the cast
 * throws.
 */
using UnityEngine;

public static class UtilsObjectTransform
{
    public static T TransformObj<T>(this object obj)
    {
        return TransformObj<object, T>(obj);
    }

    public static T2 TransformObj<T1, T2>(T1 obj) where T2 : T1
    {
        if (obj != null)
            try
            {
                return (T2)obj;
            }
            catch (System.Exception)
            {
            }
        return default(T2);
    }
}
