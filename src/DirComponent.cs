using UnityEngine;

public class DirComponent : MonoBehaviour
{
    public enum DirType
    {
        Left,//向左
        Right,//向右
        Top,//向上
        Bottom //向下

    }
    public DirType dir = DirType.Left;
}
