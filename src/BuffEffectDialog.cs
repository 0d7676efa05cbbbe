/*
 * Shows an announcement for each newly gained buff, one after another from a queue. The first
 * SetDataAndShow starts the queue and shows that buff. Calls made while the queue is non-empty
 * only append types not already queued. When the coin effect's end fires, toNext moves on to the
 * next queued type, or hides the dialog and empties the queue. Types other than AtkSpeed, Three
 * and Five are skipped. Three and Five also spawn a separate coin-rain copy that is destroyed
 * after 120 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuffEffectDialog : BuffEffectDialogBase
{

    public System.Action OnEnd;
    private GameObject goEff_jinbuyu;
    private static BuffEffectDialog _inst;
    /// <summary>
    /// Position in curBuffType of the announcement now on screen.
    /// </summary>
    int curIndex = 0;
    List<BuffMgr.BuffType> curBuffType = new List<BuffMgr.BuffType>();

    private static string UIPath
    {
        get
        {
            return "BuffEffectWindow";
        }
    }

    public static BuffEffectDialog inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                UtilsGameObject.SetParent(obj, SingerObject<UIManager>.inst.messageParent, true);
                _inst = obj.AddComponent<BuffEffectDialog>();
                // init finds the coin-rain template and runs DoInit before wiring
                // eff_buff_jinbi_1.OnEnd, since DoInit is what fills that field.
                _inst.init();
            }
            return _inst;
        }
    }
    private void init()
    {
        goEff_jinbuyu = transform.Find("eff_jinbuyu_1").gameObject;
        DoInit();
        eff_buff_jinbi_1.OnEnd = () =>
        {
            toNext();
        };
    }
    void toNext()
    {
        curIndex++;
        // For example, with the queue [AtkSpeed, Five], the first end moves to index 1 and shows
        // Five; the second end makes the index 2, equal to Count, so the dialog hides.
        if(curIndex >= curBuffType.Count)
        {
            Hide();
        }
        else
        {
            Show(curBuffType[curIndex]);
        }
    }

    public void SetDataAndShow(BuffMgr.BuffType buffType)
    {
        // A non-empty queue means an announcement is in progress, so the new type waits its turn
        // unless it is already queued.
        if(curBuffType.Count !=0)
        {
            if(!curBuffType.Contains(buffType))
            {
                curBuffType.Add(buffType);
            }
            return;
        }
        curBuffType.Add(buffType);
        curIndex = 0;
        Show(buffType);
    }

    void Show(BuffMgr.BuffType buffType)
    {
        string str;
        if (buffType == BuffMgr.BuffType.AtkSpeed)
        {
            str = SingerObject<LanguageManager>.inst.GetTxt("speed x2");
        }
        else if (buffType == BuffMgr.BuffType.Three)
        {
            str = SingerObject<LanguageManager>.inst.GetTxt("coins x3");
            GameObject go1 = Instantiate(goEff_jinbuyu);
            // The copy is parented beside the dialog, not under it, so hiding the dialog does not
            // hide the coin rain.
            go1.transform.SetParent(transform.parent);
            go1.transform.localScale = Vector3.one;
            go1.SetActive(true);
            int time = SceneProjectEntry.gameSetting.inc_buff2_Time;
            Destroy(go1, 120);
        }
        else if (buffType == BuffMgr.BuffType.Five)
        {
            str = SingerObject<LanguageManager>.inst.GetTxt("coins x5");
            GameObject go2 = Instantiate(goEff_jinbuyu);
            go2.transform.SetParent(transform.parent);
            go2.transform.localScale = Vector3.one;
            go2.SetActive(true);
            Destroy(go2, 120);
        }
        else
        {
            // An unsupported type moves straight on; if it was the last in the queue, the dialog
            // hides.
            toNext();
            return;
        }

        if (!string.IsNullOrEmpty(str))
        {
            txt.text = str;
        }

        UtilsGameObject.SetActive(this.gameObject, true);
        UtilsGameObject.SetActive(eff_buff_jinbi_1, true);

        UtilsNGUI.PlayTween(tp_icon);
        UtilsNGUI.PlayTween(ta_icon);

        SingerMonoObject<SoundMgr>.inst.PlaySe(SoundClassify.SeType.GetBuffNew);
    }

    void Hide()
    {
        if (gameObject.activeSelf)
        {
            UtilsGameObject.SetActive(this.gameObject, false);
        }
        // Clearing lets the next SetDataAndShow start a fresh queue at index 0.
        curBuffType.Clear();
    }
}
