/*
 * Keeps the open windows in a list whose last entry is on top, and gives each window a band of
 * drawing depths in list order. Adding a window moves it to the end, re-parents it under parent
 * and renumbers depths before announcing the new top. Removing a window only announces the new top
 * and leaves the existing depths as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WindowManager : SingerObject<WindowManager>
{
    List<Window> windows = new List<Window>();
    public GameObject parent;
    public Action<Window> OnTopWindowChange;
    public int StartDepth = 10;

    public bool IsWindowShowing<T>() where T : Window
    {
        for (int i = 0; i < windows.Count; i++)
        {
            if (windows[i] != null && windows[i].isShowing && windows[i].GetType() == typeof(T))
                return true;
        }
        return false;
    }

    public bool IsWindowTop<T>() where T : Window
    {
        return topWindow != null && topWindow.GetType() == typeof(T);
    }

    public void AddWindow(Window win)
    {
        if (win == null) return;

        // Removing first keeps one entry per window, so re-adding an open window just raises it to
        // the top.
        if(windows.Contains(win)) windows.Remove(win);
        windows.Add(win);

        UtilsGameObject.SetParent(win.gameObject, parent, true);
        Fresh();
        win.NotifyOnTop();
        UtilsEvent.Excute(OnTopWindowChange, win);
    }

    /// <summary>
    /// Same reordering as AddWindow, but without NotifyOnTop or OnTopWindowChange, so windows can
    /// be placed during a transition.
    /// </summary>
    public void SetTopUnExcuteShowTop(Window win)
    {
        if (win == null) return;
        if (windows.Contains(win)) windows.Remove(win);
        windows.Add(win);
        UtilsGameObject.SetParent(win.gameObject, parent, true);
        Fresh();
    }

    public void RemoveWindow(Window win)
    {
        if (win == null) return;
        if (windows.Contains(win))
            windows.Remove(win);
        win = topWindow;
        if (win != null)
            win.NotifyOnTop();
        // Fires even when the stack is now empty, passing null.
        UtilsEvent.Excute(OnTopWindowChange, win);
    }

    public Window topWindow {
        get
        {
            if (windows.Count > 0)
                return windows[windows.Count - 1];
            return null;
        }
    }

    public int WindowCount { get { return windows.Count; }}
    public Window GetWindow(int index)
    {
        return windows.GetByIndex(index);
    }

    void Fresh()
    {
        // Example: with StartDepth 10, a window with two extra panels takes depths 10 to 12, and
        // the next window starts at 13.
        var curDepth = StartDepth;
        UtilsCollections.ListDoSomething(windows, (win, ind) =>
        {
            if (win != null)
            {
                win.depth = curDepth;
                win.FreshDepth();
                curDepth = win.depth + win.GetPanelsCount();
            }
        });
    }

    public void ShowOneWindow(Window window)
    {
        for (int i = 0; i < windows.Count; i++)
        {
            var w = windows[i];
            if ( w != null && w != window && w != GameWindow.inst)
            {
                // Reaching one of these types stops the sweep, so that window and those after it
                // in the list are not hidden here.
                if (w.GetType() == typeof(UI_Guide) 
                    || w.GetType() == typeof(TalkWindow) 
                    || w.GetType() == typeof(UI_GetMoney)
                    || w.GetType() == typeof(UI_Purchase_Loading))
                    break;
                w.Hide();
            }
        }
    }
}
