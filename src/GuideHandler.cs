/*
 * Runs one guide step at a time: HandleGuide reads the step's handle type and either shows a
 * prompt on a target object or advances or stops the guide through GuideMgr. The object the player
 * may touch is written into the manager's guildingGo, which GuideMgr's input filter checks.
 * Targets are found by window name plus a transform path, and actors live under "scene/actor/<id>"
 * in the "GameWindow" window. Types without their own case are passed to GuideExtendsWrap, which
 * is given this instance in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideHandler
{
    /// <summary>
    /// Owner of the guide state; every step reads and writes its guildingGo fields and calls back
    /// into it to advance or stop.
    /// </summary>
    GuideMgr manager;
    /// <summary>
    /// Cached enemy-zone object, filled on the first successful GetBattleZone call.
    /// </summary>
    GameObject battleZone;

    public GuideHandler(GuideMgr gm)
    {
        this.manager = gm;
        // Registers this instance so GuideExtendsWrap's handlers can reach the lookup helpers
        // below.
        GuideExtendsWrap.handle = this;
    }


    /// <summary>
    /// Runs a step; a null step does nothing beyond clearing the targets.
    /// </summary>
    public void HandleGuide(TableGuide gStep)
    {
        // Clearing both targets first means a step that fails to find its object leaves nothing
        // clickable, instead of the previous step's target staying active.
        manager.guildingGo = null;
        manager.guildingGo2 = null;

        if (gStep != null)
        {
            switch (gStep.handle_type)
            {
                case (int)GuideType.HandleType.None:
                    {
                        // A None step has no action, so it advances straight away.
                        manager.CheckToNext();
                        break;
                    }
                case (int)GuideType.HandleType.Talk:
                    {
                        manager.HideGuideWindow();

                        // handle_value2 is a language key; the talk background becomes the target,
                        // and hiding the talk window fires the event that advances the guide.
                        TalkWindow.inst.SetDataAndShow(LanguageManager.inst.GetTxt(gStep.handle_value2));
                        manager.guildingGo = TalkWindow.inst.bg;
                    }
                    break;
                case (int)GuideType.HandleType.Click:
                    {

                        // handle_value1 is the window name and handle_value2 the transform path
                        // inside it.
                        SetGuidingGo(gStep.handle_value1, gStep.handle_value2);
                        UI_Guide.inst.ShowClick(manager.guildingGo);
                    }
                    break;

                case (int)GuideType.HandleType.UIDrag:
                    {
                        GuideExtendsWrap.UIDrag(manager);                 
                        break;
                    }
                case (int)GuideType.HandleType.DragCombine:
                    {

                        // handle_value1 is the actor id to drag and handle_value2 the actor to
                        // drop on; for example "5" resolves to "scene/actor/5".
                        SetGuidingGo("GameWindow", GetActorPath(gStep.handle_value1));

                        UI_Guide.inst.ShowDrag(manager.guildingGo, GetActor(gStep.handle_value2), GetGameWindowGo());

                        break;
                    }
                case (int)GuideType.HandleType.DragToBattle:
                    {
                        GuideExtendsWrap.DrogToBattle(manager,gStep);

                        break;
                    }
                case (int)GuideType.HandleType.ReToHome:
                    {
                        GuideExtendsWrap.ReToHome(manager,gStep);
                        break;
                    }
                case (int)GuideType.HandleType.OpenEgg:
                    {

                        SetGuidingGo("GameWindow", GetActorPath(gStep.handle_value1));

                        UI_Guide.inst.ShowClick(manager.guildingGo);
                        break;
                    }
                case (int)GuideType.HandleType.DropEgg:
                    {
                        // The wrapper's result decides the outcome: true moves to the next step,
                        // false ends the whole guide.
                        bool r = GuideExtendsWrap.DropEgg(gStep);

                        if (r)
                        {
                            manager.CheckToNext();
                        }
                        else
                        {
                            manager.StopGuide();
                        }
                        break;
                    }
                case (int)GuideType.HandleType.Delay:
                    {
                        // The guide element is hidden for the wait; handle_value1 holds the delay
                        // in seconds as text.
                        UI_Guide.inst.HideElement();

                        StartWaitToDo(gStep.handle_value1, () =>
                        {
                            manager.CheckToNext();
                        });

                        break;
                    }

                case (int)GuideType.HandleType.AddMoney:
                    {
                        // handle_value1 is the money type as an integer and handle_value2 the
                        // amount; text that does not parse leaves 0, so "abc" as the amount adds
                        // nothing.
                        int mTypeInt = 0;
                        int.TryParse(gStep.handle_value1, out mTypeInt);
                        int mValue = 0;
                        int.TryParse(gStep.handle_value2, out mValue);
                        SingerObject<MoneyMgr>.inst.AddMoney(mValue, (MoneyMgr.MoneyType)mTypeInt);
                        manager.CheckToNext();
                        break;
                    }
                case (int)GuideType.HandleType.Slide:
                    {
                        GuideExtendsWrap.Slide(manager, gStep);                      
                        break;
                    }
                default:
                    {
                        // Any other handle type, such as Delete, GuideTxt or StopGame, is handled
                        // by the extension wrapper.
                        GuideExtendsWrap.Handle((GuideType.HandleType)gStep.handle_type, manager, gStep);
                        break;
                    }
            }
        }
    }

    void StartWaitToDo(string _sec, Action func)
    {
        // The coroutine runs on a MonoBehaviour singleton because this plain class cannot start
        // coroutines itself.
        SingerMonoObject<ThreadAsynManager>.inst.StartCoroutine(WaitToDo(_sec, func));
    }

    IEnumerator WaitToDo(string _sec, Action func)
    {
        float sec = 0;
        // A delay that does not parse becomes 0, so the callback runs after a zero-second wait.
        float.TryParse(_sec, out sec);
        yield return new WaitForSeconds(sec);
        if (func != null) func();
        yield break;
    }

    /// <summary>
    /// On a missing window or path it logs an error and leaves guildingGo unchanged, which inside
    /// HandleGuide means null.
    /// </summary>
    public void SetGuidingGo(string winName,string path)
    {
        Window win = manager.GetGuideWindow(winName);

        if (win == null)
        {
            Debug.LogError(string.Format("找不到窗口对象{0}", winName));
            return;
        }

        Transform tar = win.transform.Find(path);

        if (tar!= null)
        {
            manager.guildingGo = tar.gameObject;
        }
        else
        {
            Debug.LogError(string.Format("在窗口{0}中找不到路径{1}的对象", winName, path));
        }
    }

    public void SetGuidingGo(GameObject go)
    {
        manager.guildingGo = go;
    }

    /// <summary>
    /// Same lookup as SetGuidingGo, but returns the object instead of storing it, and null on
    /// failure.
    /// </summary>
    public GameObject GetWindowGo(string winName, string path)
    {
        Window win = manager.GetGuideWindow(winName);
        if (win == null)
        {
            Debug.LogError(string.Format("找不到窗口对象{0}", winName));
            return null;
        }

        Transform tar = win.transform.Find(path);

        if (tar != null)
        {
           return  tar.gameObject;
           
        }
        else
        {
            Debug.LogError(string.Format("在窗口{0}中找不到路径{1}的对象", winName, path));
        }

        return null;
    }

    /// <summary>
    /// Returns the root object of the game window, or null when the manager cannot provide it.
    /// </summary>
    public GameObject GetGameWindowGo() { 

        Window win = manager.GetGuideWindow("GameWindow");

        if (win != null)
        {
            return win.gameObject;
        }

        return null;

    }

    /// <summary>
    /// Returns null without logging when either the game window or the actor is missing.
    /// </summary>
    public GameObject GetActor(string id)
    {
        Window win = manager.GetGuideWindow("GameWindow");

        if (win != null)
        {
            string path = GetActorPath(id);

            Transform actor = win.transform.Find(path);

            if (actor != null)
            {
                return actor.gameObject;
            }
        }

        return null;
    }

    public string GetActorPath(string id)
    {       
            // Actor ids map directly to children of "scene/actor", so the id must match the
            // child's name.
            return "scene/actor/"+id;
    }


    public GameObject GetBattleZone() {

        // The lookup runs again on every call while the cache is null, including after a failed
        // search; with Unity's overloaded null check, a destroyed cached object also counts as
        // null.
        if (battleZone == null)
        {
            string path = "scene/platform/enemyZone";

            Window win = manager.GetGuideWindow("GameWindow");

            if (win != null)
            {
                Transform transform = win.transform.Find(path);

                if (transform != null)
                {
                    battleZone = transform.gameObject;                   
                }
                else
                {
                    Debug.LogError("找不到战场位置");
                }
            }
        }

        return battleZone;
    }
}
