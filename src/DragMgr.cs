/*
 * Tracks the one DragComponent being dragged in curDrag and broadcasts each drag phase to global
 * listeners. StartDrag, Drag and Click set curDrag, and EndDrag clears it only for the matching
 * component. CanDrag lets a component drag when nothing else is being dragged, then applies the
 * optional CanDragLogic filter.
 */
using System;
using UnityEngine;

public class DragMgr : SingerObject<DragMgr>
{
    public Func<DragComponent, bool> CanDragLogic;
    public Action<DragComponent> OnInit;
    public Action<DragComponent> OnStartDrag;
    public Action<DragComponent> OnEndDrag;
    public Action<DragComponent> OnClickEvent;
    public Action<DragComponent, Vector2> OnDrag;
    public DragComponent curDrag;

    /// <summary>
    /// Converts the dragged component's data through UtilsObjectTransform, and returns default(T)
    /// when nothing is being dragged.
    /// </summary>
    public T GetDragingData<T>()
    {
        if (curDrag == null)
        {
            return default(T);
        }
        return UtilsObjectTransform.TransformObj<object, T>(curDrag.data);
    }
    public bool IsDraging()
    {
        return curDrag != null;
    }
    public bool IsDraging(DragComponent drag)
    {
        return drag != null && curDrag == drag;
    }
    public void Click(DragComponent drag)
    {
        curDrag = drag;
        if (drag != null)
        {
            UtilsEvent.Excute(OnClickEvent, drag);
        }
    }
    public void Drag(DragComponent drag, Vector2 delta)
    {
        curDrag = drag;
        if (drag != null)
        {
            UtilsEvent.Excute(OnDrag, drag, delta);
        }
    }
    public void StartDrag(DragComponent drag)
    {
        curDrag = drag;
        if (drag != null)
        {
            UtilsEvent.Excute(OnStartDrag, drag);
        }
    }
    public void EndDrag(DragComponent drag)
    {
        if (curDrag != null && drag == curDrag)
        {
            // Listeners run before curDrag is cleared, so they can still read it and
            // GetDragingData.
            UtilsEvent.Excute(OnEndDrag, curDrag);
            curDrag = null;
        }
    }
    public bool CanDrag(DragComponent drag)
    {
        bool suit = !IsDraging() || IsDraging(drag);
        if (CanDragLogic == null)
        {
            return suit;
        }
        else
        return suit && CanDragLogic(drag);
    }
    public DragComponent CreateDragComponent(GameObject go, Vector3 offsetDrag)
    {
        if (go == null)
        {
            return null;
        }
        // An existing component is reused, and offsetDrag is set only on a newly added one.
        DragComponent drag = go.GetComponent<DragComponent>();
        if (drag == null)
        {
            drag = go.AddComponent<DragComponent>();
            drag.offsetDrag = offsetDrag;
        }
        // Overwrites any earlier OnInit. If the component's Start has already run, this OnInit
        // never fires.
        drag.OnInit = OnInit;
        return drag;
    }
    public DragComponent CreateDragComponent(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        DragComponent drag = go.GetComponent<DragComponent>();
        if (drag == null)
        {
            drag = go.AddComponent<DragComponent>();
        }
        drag.OnInit = OnInit;
        return drag;
    }
}
