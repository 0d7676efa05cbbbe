/*
 * Base component for a UI screen. On wake it finds its own UIPanel and every child panel, and
 * later gives them consecutive drawing depths starting from the depth the window manager assigns.
 * Show and Hide toggle the object and add it to or remove it from the manager's stack. The manager
 * then calls NotifyOnTop on whichever window ends up on top. Subclasses react through the DoInit,
 * DoShow, DoHide and DoTop overrides, and the transform methods hand slide effects to the
 * transform manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Window : MonoBehaviour
{
    /// <summary>
    /// Child panels other than contentPanel, kept in the order FreshDepth numbers them.
    /// </summary>
    List<UIPanel> panels = new List<UIPanel>();
    private Action OnShow;
    private Action OnHide;
    private Action OnTop;

    public bool isTop { get {
            return SingerObject<WindowManager>.inst.topWindow == this;
        }}

    public UIPanel contentPanel;
    public int depth;
    public bool isShowing;

    protected virtual void DoInit()
    {

    }
    protected virtual void DoShow()
    {
    }

    protected virtual void DoHide()
    {

    }
    protected virtual void DoTop()
    {

    }

    #region WindowMove

    public void ShowByTransform(Action _OnEnd = null, WindowTransformManager.TransformType tfType = WindowTransformManager.TransformType.LeftToRight)
    {
        SingerObject<WindowTransformManager>.inst.PlayTransform(this, _OnEnd, tfType);
    }
    public void HideByTransform(Action _OnEnd = null, WindowTransformManager.TransformType tfType = WindowTransformManager.TransformType.LeftToRight)
    {
        if (SingerObject<WindowManager>.inst.topWindow == this)
        {
            // WindowCount - 2 is the window directly beneath this one, because the top window sits
            // at WindowCount - 1.
            var pre = SingerObject<WindowManager>.inst.GetWindow(SingerObject<WindowManager>.inst.WindowCount - 2);
            if (pre == null)
            {
                Hide();
                UtilsEvent.Excute(_OnEnd);
                return;
            }
            else
            {
                // Showing pre through the transform brings it back to the top with a slide, and
                // this window is hidden only once that slide ends.
                SingerObject<WindowTransformManager>.inst.PlayTransform(pre, () =>
                {
                    Hide();
                    UtilsEvent.Excute(_OnEnd);
                }, tfType);
            }
        }
        else
        {
            Hide();
            UtilsEvent.Excute(_OnEnd);
        }

    }

    #endregion

    public void Show()
    {
        isShowing = true;
        SetActive(gameObject, true);
        // AddWindow renumbers depths and calls NotifyOnTop, so DoTop runs before OnShow and
        // DoShow.
        SingerObject<WindowManager>.inst.AddWindow(this);
        UtilsEvent.Excute(OnShow);
        DoShow();
    }

    public void Hide()
    {
        isShowing = false;
        SetActive(gameObject, false);
        // Removal makes the manager notify the window that is now on top, before this window's
        // DoHide runs.
        SingerObject<WindowManager>.inst.RemoveWindow(this);
        DoHide();
        UtilsEvent.Excute(OnHide);
    }

    public void NotifyOnTop()
    {
        DoTop();
        UtilsEvent.Excute(OnTop);
    }

    public void AddPanel(UIPanel pan, bool needSort = true)
    {
        // contentPanel is excluded because FreshDepth sets it separately. Without the sort, the
        // new panel stays last until SortPanels runs.
        if (pan != null && pan != contentPanel)
            panels.Add(pan);
        if (needSort)
            SortPanels();
    }

    public void SortPanels()
    {
        // Orders the panels by ascending depth, so FreshDepth keeps their existing back-to-front
        // order while packing them into consecutive numbers.
        panels.Sort((a, b) =>
        {
            if (a == null || b == null)
                return (b == null ? 1 : 0) - (a == null ? 1 : 0);
            if (a.depth > b.depth)
                return 1;
            else if (a.depth == b.depth)
                return 0;
            else
                return -1;
        });
    }

    public void FreshDepth()
    {
        contentPanel.depth = depth;
        UtilsCollections.ListDoSomething(panels, (p, ind) =>
        {
            // Example: with depth 10 and two panels, contentPanel gets 10 and the panels get 11
            // and 12.
            p.depth = depth + ind + 1;
        });
    }

    public int GetPanelsCount()
    {
        // Counts contentPanel as well; the manager starts the next window this many depths higher.
        return panels.Count + 1;
    }

    public virtual void DoPauseKey()
    {
        Hide();
    }

    #region 常用功能

    public void SetActive(GameObject go, bool isActive)
    {
        UtilsGameObject.SetActive(go, isActive);
    }

    public void SetOnClick(GameObject go, UIEventListener.VoidDelegate callBack)
    {
        UtilsNGUI.SetOnClick(go, callBack);
    }

    public void SetOnClick(Component com, UIEventListener.VoidDelegate callBack)
    {
        UtilsNGUI.SetOnClick(com, callBack);
    }

    public void SetSprite(UISprite sp, string spName)
    {
        UtilsNGUI.SetSprite(sp, spName);
    }

    public void SetText(UILabel lab, string txt)
    {
        UtilsNGUI.SetText(lab, txt);
    }
    public void SetText(UILabel lab, int txt)
    {
        UtilsNGUI.SetText(lab, txt);
    }
    public void SetTexture(UITexture ui_tex, Texture tex)
    {
        UtilsNGUI.SetTexture(ui_tex, tex);
    }

    #endregion

    void Awake()
    {
        contentPanel = gameObject.GetComponent<UIPanel>();
        CollectPanels();
        DoInit();
        // The name check matches the "(Clone)" suffix Unity gives instantiated copies, so only
        // that one window keeps its original z.
        if (!name.Equals("GameWindow(Clone)"))
        {
            var p = transform.position;
            p.z = -300;
            transform.position = p;
        }
    }

    void CollectPanels()
    {
        // Passing true includes inactive children, so panels that are hidden at start still get
        // depths.
        UIPanel[] pans = gameObject.GetComponentsInChildren<UIPanel>(true);
        UtilsCollections.ListDoSomething(pans, (p, ind) =>
        {
            if (p != null && p != contentPanel)
            {
                panels.Add(p);
            }
        });
    }

    protected virtual void ReLoad()
    {

    }
}
