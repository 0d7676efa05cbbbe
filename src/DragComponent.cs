/*
 * Links one NGUI object to DragMgr. Start fires OnInit, then hooks drag start, drag and drag end.
 * Each hook checks DragMgr.CanDrag, and the drag and end hooks also require this component to be
 * DragMgr.curDrag, so only the object that started a drag receives its later events. The
 * component's own callbacks run before the manager's.
 */
using System;
using UnityEngine;

public class DragComponent : MonoBehaviour
{
    public Action<DragComponent> OnInit;
    public Action<DragComponent> OnStartDrag;
    public Action<DragComponent> OnEndDrag;
    public Action<DragComponent, Vector2> OnDrag;
    public Action<DragComponent> OnClickEvent;
    public object data;
    public int intData;
    public DragZone zone;
    public bool dragFollow = true;
    public Vector3 offsetDrag;
    /// <summary>
    /// OnInit is read here, so it must be set before Start runs; DragMgr.CreateDragComponent
    /// assigns it.
    /// </summary>
    private void Start()
    {
        if (OnInit != null)
        {
            OnInit(this);
        }
        UtilsNGUI.SetOnDragStart(gameObject, (go) =>
        {
            if (SingerObject<DragMgr>.inst.CanDrag(this))
            {
                BeStartDrag();
                SingerObject<DragMgr>.inst.StartDrag(this);
            }
        });

        UtilsNGUI.SetOnDragEnd(gameObject, (go) =>
        {
            if (SingerObject<DragMgr>.inst.curDrag == this
                && SingerObject<DragMgr>.inst.CanDrag(this))
            {
                BeEndDrag();
                SingerObject<DragMgr>.inst.EndDrag(this);
            }
        });
        UtilsNGUI.SetOnDrag(gameObject, (go, del) =>
        {
            if (SingerObject<DragMgr>.inst.curDrag == this
                    && SingerObject<DragMgr>.inst.CanDrag(this)
            )
            {
                BeDrag(del);
                SingerObject<DragMgr>.inst.Drag(this, del);
            }
        });
    }

    /// <summary>
    /// Start registers no click hook, so OnClickEvent fires only when a caller invokes BeClick.
    /// </summary>
    public void BeClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
    public void BeStartDrag()
    {
        if (OnStartDrag != null)
        {
            OnStartDrag(this);
        }
    }
    public void BeEndDrag()
    {
        if (OnEndDrag != null)
        {
            OnEndDrag(this);
        }
    }
    public void BeDrag(Vector2 delta)
    {
        if (dragFollow)
        {
            // Moves the object under the pointer in the current NGUI camera's world space before
            // any clamping.
            gameObject.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            if (zone != null)
            {
                var localPos = gameObject.transform.localPosition;
                // Clamps the local position into the zone on each axis: with left -100 and right
                // 100, an x of 130 becomes 100.
                if ((localPos.x - zone.left) < 0)
                {
                    localPos.x = zone.left;
                }
                else
                if ((localPos.x - zone.right) > 0)
                {
                    localPos.x = zone.right;
                }
                if ((localPos.y - zone.bottom) < 0)
                {
                    localPos.y = zone.bottom;
                }
                else
                if ((localPos.y - zone.top) > 0)
                {
                    localPos.y = zone.top;
                }
                // offsetDrag is added after clamping, so it can push the object past the zone. It
                // applies only when a zone is set.
                gameObject.transform.localPosition = localPos + offsetDrag;
            }
        }
        if (OnDrag != null)
        {
            OnDrag(this, delta);
        }
    }
}
