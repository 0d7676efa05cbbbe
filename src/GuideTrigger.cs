/*
 * Decides when guides start or move on. A game event's trigger type and two values are compared
 * with the first step of each guide while none is running, or with the next step of the running
 * guide. After a click on the current target, the step's handle type decides whether to advance at
 * once or hide the talk window, whose hide event advances the guide.
 */
using UnityEngine;

public class GuideTrigger
{
    GuideMgr manager;

    public GuideTrigger(GuideMgr gm)
    {
        manager = gm;
    }

    public void CheckTriggerGuide(GuideType.TriggerType triggerType, string trigger1 = "", string trigger2 = "")
    {
        int tt = (int)triggerType;

        if (manager.IsGuiding)
        {
            TableGuide tg = manager.GetNext();

            if (tg != null)
            {

                // All three fields must match exactly; for example, CombineSuccess with "3"
                // advances only when the next step has trigger type 3, value1 "3" and an empty
                // value2.
                if (tg.trigger_type == tt && tg.trigger_value1 == trigger1 && tg.trigger_value2 == trigger2)
                {
                    manager.CheckToNext();
                }
            }
        }
        else {

            // Each guide whose first step matches and that has not started yet closes all windows,
            // starts at step 0 and is marked as started.
            manager.guides.DicDoSomething((k, v) => {

                if (v != null && v.steps.Count > 0 && v.steps[0].trigger_type == tt
                && v.steps[0].trigger_value1 == trigger1 && v.steps[0].trigger_value2 == trigger2
                && (!manager.IsTrigged(k)))
                {
                    GuideExtendsWrap.CloseAllWindow();

                    manager.StartGuide(k, 0);

                    manager.TokenTrigged(k);
                }
            });          
        }
    }

    public void HandleTrigger(GuideType.HandleType ht)
    {
        switch (ht)
        {
            case GuideType.HandleType.Talk:
                {
                    TableGuide tg = manager.GetNext();

                    if (tg != null)
                    {
                        // Two talk steps in a row advance directly; otherwise the talk window is
                        // hidden, and its hide event advances the guide.
                        if (tg.handle_type != (int)GuideType.HandleType.Talk)
                        {
                            TalkWindow.inst.BeHide();
                        }
                        else {
                            manager.CheckToNext();
                        }
                    }
                    else {
                        TalkWindow.inst.BeHide();
                    }
                }
                break;
            // Click, ReToHome and OpenEgg advance on a target click; other handle types ignore
            // clicks here.
            case GuideType.HandleType.Click:
                {
                    manager.CheckToNext();
                }       
                break;

            case GuideType.HandleType.ReToHome:
                {
                    manager.CheckToNext();
                }
                break;
            case GuideType.HandleType.OpenEgg:
                {
                    manager.CheckToNext();
                }
                break;
        }
    }
}
