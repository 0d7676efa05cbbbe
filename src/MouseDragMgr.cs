/*
 * Lets the player click or drag a UI handle to raise OnTriggerEvent. A click on canClicker raises
 * it when CanClick is set, and the collision zone's own trigger is forwarded to it as well.
 * Dragging from canDragZone or canClicker shows drager and keeps it under the pointer, following
 * the touch that began the drag or, when there is none, the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseDragMgr : MonoBehaviour
{
    public System.Action OnTriggerEvent;

    public Camera cam;
    public GameObject canDragZone;
    public GameObject drager;
    public GameObject temp;
    public GameObject canClicker;

    public CollisionZone zone;
    void Awake()
    {
        if (cam == null)
        {
            // Without an assigned camera, the UI camera from UIManager is used for the
            // screen-to-world conversion.
            cam = SingerObject<UIManager>.inst.GetUICamera();
        }

        UtilsNGUI.SetOnClick(canClicker, (go) => {
            if (CanClick)
            {
                if (OnTriggerEvent != null)
                {
                    OnTriggerEvent();
                }
            }
        });

        SetDrag(canDragZone);
        SetDrag(canClicker);

        zone.OnTriggerEvent = () => {
            if (OnTriggerEvent != null)
            {
                OnTriggerEvent();
            }
        };
    }

    [Header("是否开启点击")]
    public bool CanClick = true;

    int touchCount;
    int fingerId;

    int touchIndex;
    Touch[] touches;
    Touch touch;
    bool findFingerFlag = false;
    /// <summary>
    /// Scans the current touches for the remembered fingerId and stores the match in touch, so the
    /// drag keeps following the same finger when other fingers touch the screen.
    /// </summary>
    private bool FindFinger()
    {
        touchCount = Input.touchCount;
        touchIndex = 0;
        touches = Input.touches;
        while (touchIndex < touchCount)
        {
            if (touches[touchIndex].fingerId == fingerId)
            {
                touch = touches[touchIndex];
                return true;
            }

            touchIndex++;
        }
        return false;
    }

    private Vector3 GetTouchPosition()
    {
        if (cam == null)
        {
            return Vector3.zero;
        }
        findFingerFlag = FindFinger();
        if (findFingerFlag)
        {
            return cam.ScreenToWorldPoint(touch.position);
        }

        return cam.ScreenToWorldPoint(Input.mousePosition);
    }

    void SetDrag(GameObject _go)
    {
        UtilsNGUI.SetOnDragStart(_go, (go) => {
            touchCount = Input.touchCount;
            if (touchCount > 0)
            {
                // The newest touch in the array is taken as the finger that started this drag.
                fingerId = Input.touches[touchCount - 1].fingerId;
            }
            
            UtilsGameObject.SetActive(drager, true);
            temp.transform.position = GetTouchPosition();
            drager.transform.position = temp.transform.position;
        });

        UtilsNGUI.SetOnDragEnd(_go, (go) => {
            UtilsGameObject.SetActive(drager, false);

        });

        UtilsNGUI.SetOnDrag(_go, (go, del) => {
            // temp is placed at the world point so that its localPosition gives that point in
            // temp's local space, which drager then takes.
            temp.transform.position = GetTouchPosition();
            if (isInCanDragZone(temp.transform.localPosition))
            {
                drager.transform.localPosition = temp.transform.localPosition;
            }
        });
    }

    private bool isInCanDragZone(Vector3 pos)
    {
        return true;
    }
}
