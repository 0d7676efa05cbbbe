/*
 * Each time the object is enabled, its TweenPosition walks it through the local positions of
 * tf_Root's children in order. Each leg is started from the previous leg's finish callback, and
 * the object deactivates itself once it reaches the last child.
 */
using UnityEngine;

public class MoneyBirdAnima : MonoBehaviour
{
    public Transform tf_Root;
    int index;

    void OnEnable()
    {
        index = 0;
        OnTweenStart();
    }

    void OnTweenStart()
    {
        var tpRoot = GetComponent<TweenPosition>();
        tpRoot.enabled = true;

        if (index == tf_Root.childCount - 1)
        {
            gameObject.SetActive(false);
        }

        if (index < tf_Root.childCount - 1)
        {
            tpRoot.from = tf_Root.GetChild(index).localPosition;
            tpRoot.to = tf_Root.GetChild(index + 1).localPosition;

            tpRoot.ResetToBeginning();

            tpRoot.AddOnFinished(() =>
            {
                index += 1;
                OnTweenStart();
            });
        }

    }
}
