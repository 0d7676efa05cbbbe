/*
 * Slides a tween between the local positions of two objects, using the origin for a missing
 * object.
 */
using UnityEngine;

public class DragFinger : MonoBehaviour
{
    public TweenPosition tween;

    // Use this for initialization
    void Awake()
    {
    }
    public void Play(GameObject start, GameObject end)
    {
        tween.enabled = false;
        tween.from = GetPos(start);
        tween.to = GetPos(end);
        UtilsNGUI.PlayTween(tween, false);
    }
    private Vector3 GetPos(GameObject go)
    {
        if (go == null)
        {
            return Vector3.zero;
        }
        return go.transform.localPosition;
    }
}
