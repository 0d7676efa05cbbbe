/*
 * A rectangle in its parent's local space, bounded like DragZone; IsInZone tells whether a local
 * position lies inside it, edges included.
 */
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
    public float left;
    public float right;
    public float top;
    public float bottom;

    public bool IsInZone(Vector3 localPos)
    {
        return localPos.x >= left && localPos.x <= right && localPos.y >= bottom && localPos.y <= top;
    }
}
