/*
 * A UI effect: the sprite animations under its object. Init replays them from their first frame;
 * Hide stops them. The objects themselves stay as they are.
 */
using UnityEngine;

public class UIeff : MonoBehaviour
{
    public void Init()
    {
        foreach (var ani in GetComponentsInChildren<UISpriteAnimation>(true))
        {
            ani.enabled = true;
            UtilsNGUI.PlayAnimatiob(ani);
        }
    }

    public void Hide()
    {
        foreach (var ani in GetComponentsInChildren<UISpriteAnimation>(true))
            ani.enabled = false;
    }
}
