/*
 * Shows its object and plays its alpha and position tweens from the start.
 */
using UnityEngine;


public class HelpTween : MonoBehaviour
{
    public TweenAlpha ta;
    public TweenPosition tp;

    private void Start()
    {
        // Overwrites any references set in the inspector with the components on this object.
        ta = GetComponent<TweenAlpha>();

        tp = GetComponent<TweenPosition>();
    }

    void Update()
    {

    }

    public void PlayTween()
    {
        // An inactive object is turned on first so its tweens can run.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        UtilsNGUI.PlayTween(ta, false);

        UtilsNGUI.PlayTween(tp, false);
    }

}
