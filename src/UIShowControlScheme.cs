/*
 * Shows or hides target by the input scheme that UICamera reports, with one flag per scheme. It
 * subscribes on enable and applies the current scheme at once, and unsubscribes on disable.
 */
using UnityEngine;

public class UIShowControlScheme : MonoBehaviour
{
    public GameObject target;
    public bool mouse;
    public bool touch;
    public bool controller = true;

    void OnEnable()
    {
        UICamera.onSchemeChange += OnScheme;
        OnScheme();
    }

    void OnDisable()
    {
        UICamera.onSchemeChange -= OnScheme;
    }

    void OnScheme()
    {
        // With no target nothing happens, and any other scheme leaves the target as it is.
        if (target != null)
        {
            UICamera.ControlScheme scheme = UICamera.currentScheme;

            if (scheme == UICamera.ControlScheme.Mouse)
            {
                target.SetActive(mouse);
            }
            else if (scheme == UICamera.ControlScheme.Touch)
            {
                target.SetActive(touch);
            }
            else if (scheme == UICamera.ControlScheme.Controller)
            {
                target.SetActive(controller);
            }
        }
    }
}
