/// <summary>
/// 类单利基类
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingerObject<T> where T : new()
{
    /// <summary>
    /// 单利实例
    /// </summary>
    private static T _inst;
    public static T inst
    {
        get
        {
            if(_inst == null)
            {
                _inst = new T();
            }
            return _inst;
        }
    }
}
