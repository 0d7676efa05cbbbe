using UnityEngine;

public static class StringExtention
{
    /// <summary>
    /// 逻辑替换字符的方法，其中的东西写入自己需要逻辑代码
    /// </summary>
    public static string Replace(this string s)
    {
        return s.Replace(@"http://", string.Empty)
                .Replace(@"https://", string.Empty)
                .Replace(@"/", @"_");
    }
}
