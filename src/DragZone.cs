/*
 * Local-space bounds that DragComponent.BeDrag clamps a dragged object into.
 */
using UnityEngine;

public class DragZone : MonoBehaviour
{
    public float left;
    public float right;
    public float top;
    public float bottom;
}
