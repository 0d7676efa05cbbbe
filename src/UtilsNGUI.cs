/*
 * Null-tolerant wrappers over NGUI widgets, tweens and input events, so callers can pass missing
 * references without checking them first. Every click and drag hook installed here goes through
 * one shared gate. When CanControl is assigned, the callback runs only if CanControl returns true
 * for the touched object. Every click that passes the gate is also reported to OnClickGo, after
 * the click's own callback. The gate is read when the event fires, so assigning or clearing
 * CanControl later also changes hooks that were installed earlier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UtilsNGUI
{
    /// <summary>
    /// Optional input lock checked on every click and drag: null lets all input through, otherwise
    /// its result for the touched GameObject decides whether the callback runs.
    /// </summary>
    public static Func<GameObject, bool> CanControl;
    /// <summary>
    /// Global listener for every click that passes the lock, invoked after that click's own
    /// callback.
    /// </summary>
    public static Action<GameObject> OnClickGo;

    public static void SetDepth(UIWidget wid, int depth)
    {
        if (wid != null)
            wid.depth = depth;
    }

    public static void SetDepth(UIPanel panel, int depth)
    {
        if (panel != null)
            panel.depth = depth;
    }

    /// <summary>
    /// A null string is written as empty text.
    /// </summary>
    public static void SetText(UILabel lab, string txt)
    {
        if(lab != null)
            lab.text = txt == null ? string.Empty : txt;
    }

    public static void SetText(UILabel lab, int txt)
    {
        if(lab != null)
            lab.text = string.Format("{0}", txt);
    }

    /// <summary>
    /// A null sprite name leaves the current sprite in place.
    /// </summary>
    public static void SetSprite(UISprite sp, string spName)
    {
        if (sp != null)
            if (spName != null)
                sp.spriteName = spName;
    }

    /// <summary>
    /// Both references must be present; a null texture leaves the old texture showing.
    /// </summary>
    public static void SetTexture(UITexture ui_tex, Texture tex)
    {
        if (ui_tex != null && tex != null)
            ui_tex.mainTexture = tex;
    }

    public static void FreshScrollView(UIScrollView sv)
    {
        if (sv != null)
            sv.ResetPosition();
    }

    public static void FreshGrid(UIGrid grid)
    {
        if (grid != null)
            grid.Reposition();
    }

    public static void PlayAnimatiob(UISpriteAnimation ani)
    {
        if(ani != null)
        {
            // Rewinding first makes every call restart the animation from its first frame instead
            // of resuming it.
            ani.ResetToBeginning();
            ani.Play();
        }
    }

    public static void PlayTweens(List<UITweener> tws)
    {
        UtilsCollections.ListDoSomething<UITweener>(tws, (tw, ind)=>
        {
            PlayTween(tw);
        });
    }
    public static void DisabledTweens(List<UITweener> tws)
    {
        UtilsCollections.ListDoSomething<UITweener>(tws, (tw, ind) =>
        {
            tw.enabled = false;
        });
    }
    /// <summary>
    /// Re-enables and rewinds the tween before playing, so each call replays it from its start, in
    /// reverse when isBack is true, even if it was halfway through.
    /// </summary>
    public static void PlayTween(this UITweener tw,bool isBack = false)
    {
        if (tw == null) return;
        tw.enabled = true;
        tw.ResetToBeginning();
        if (isBack)
            tw.PlayReverse();
        else
            tw.PlayForward();
    }

    /// <summary>
    /// Appends a finish callback that receives the tween itself; earlier callbacks stay, so calling
    /// this on every replay stacks handlers.
    /// </summary>
    public static void AddTweenFinishEvent(UITweener tw, Action<UITweener> finish)
    {
        if (tw == null) return;
        tw.AddOnFinished(new EventDelegate.Callback(() => { finish(tw); }));
    }
    public static void AddTweenFinishEvent(UITweener tw, EventDelegate.Callback finish)
    {
        if (tw == null) return;
        tw.AddOnFinished(finish);
    }

    /// <summary>
    /// Replaces all finish callbacks with this one, unlike AddTweenFinishEvent, which keeps earlier
    /// ones.
    /// </summary>
    public static void SetTweenFinishEvent(this UITweener tw, EventDelegate.Callback finish)
    {
        if (tw == null) return;
        tw.SetOnFinished(finish);
    }
    public static void SetTweenFinishEvent(this UITweener tw, Action<UITweener> finish)
    {
        if (tw == null) return;
        tw.SetOnFinished(new EventDelegate.Callback(() => { finish(tw); }));
    }
    /// <summary>
    /// Shared do-nothing callback that SetTweenFinishNull installs to clear a tween's finish
    /// handlers by replacing them.
    /// </summary>
    static EventDelegate.Callback nullEvent = new EventDelegate.Callback(() => { });
    public static void SetTweenFinishNull(UITweener tw)
    {
        if (tw == null) return;
        tw.SetOnFinished(nullEvent);
    }

    /// <summary>
    /// Assigning onClick drops any earlier click handlers on this object; AddOnClick appends
    /// instead. Example: if CanControl returns false for the object, a tap runs neither the
    /// callback nor OnClickGo.
    /// </summary>
    public static void SetOnClick(GameObject go, UIEventListener.VoidDelegate callBack)
    {
        if (go != null)
            UIEventListener.Get(go).onClick = (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                    UtilsEvent.Excute(OnClickGo, _go);
                }
                else
                {
                    if (CanControl(_go))
                    {
                        if (callBack != null) callBack(_go);
                        UtilsEvent.Excute(OnClickGo, _go);
                    }      
                   
                }
            };
    }

    public static void SetOnClick(Component com, UIEventListener.VoidDelegate callBack)
    {
        if (com != null)
            UIEventListener.Get(com.gameObject).onClick = (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                    UtilsEvent.Excute(OnClickGo, _go);
                }
                else
                {
                    if (CanControl(_go))
                    {
                        if (callBack != null) callBack(_go);
                        UtilsEvent.Excute(OnClickGo, _go);
                    }
                }
            };
    }

    /// <summary>
    /// Adds to the existing click handlers, so calling it twice with the same callback runs it
    /// twice per tap, with each run gated separately.
    /// </summary>
    public static void AddOnClick(GameObject go, UIEventListener.VoidDelegate callBack)
    {
        if (go != null)
            UIEventListener.Get(go).onClick += (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                    UtilsEvent.Excute(OnClickGo, _go);
                }
                else
                {
                    if (CanControl(_go))
                    {
                        if (callBack != null) callBack(_go);
                        UtilsEvent.Excute(OnClickGo, _go);
                    }
                            
                }
            };
    }

    public static void AddOnClick(Component com, UIEventListener.VoidDelegate callBack)
    {
        if (com != null)
            UIEventListener.Get(com.gameObject).onClick += (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                    UtilsEvent.Excute(OnClickGo, _go);
                }
                else
                {
                    if (CanControl(_go))
                    {
                        if (callBack != null) callBack(_go);
                        UtilsEvent.Excute(OnClickGo, _go);
                    }                        
                          
                }
            };
    }

    /// <summary>
    /// Drag handlers are appended with +=, so repeated calls stack. Drags pass through CanControl
    /// but are not reported to OnClickGo.
    /// </summary>
    public static void SetOnDrag(GameObject go, UIEventListener.VectorDelegate callBack)
    {
        if (go != null)
            UIEventListener.Get(go).onDrag += (_go, _del) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go, _del);
                }
                else
                {
                    if (CanControl(_go))
                        if (callBack != null) callBack(_go, _del);
                }
            };
    }
    public static void SetOnDragStart(GameObject go, UIEventListener.VoidDelegate callBack)
    {
        if (go != null)
            UIEventListener.Get(go).onDragStart += (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                }
                else
                {
                    if (CanControl(_go))
                        if (callBack != null) callBack(_go);
                }
            };
    }

    public static void SetOnDragEnd(GameObject go, UIEventListener.VoidDelegate callBack)
    {
        if (go != null)
            UIEventListener.Get(go).onDragEnd += (_go) =>
            {
                if (CanControl == null)
                {
                    if (callBack != null) callBack(_go);
                }
                else
                {
                    if (CanControl(_go))
                        if (callBack != null) callBack(_go);
                }
            };
    }

}
