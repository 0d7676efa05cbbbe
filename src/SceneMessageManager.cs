/*
 * Shows a tip either as a styled message, when tipsId is 0 (a tipsBg of 1 selects the first style
 * name), or through the tips panel. The overload without text passes desc through LanguageManager
 * only on the message path; the panel receives desc as it is.
 */
using System;

public class SceneMessageManager : SingerObject<SceneMessageManager>
{
    public void Init()
    {
    }

    public void ShowTip(string txt, TableDescription tip, Action callBack = null)
    {
        if (tip.tipsId == 0)
        {
            string sS = tip.tipsBg ==1 ? "Warning" : "Warning_2";
            MessageTip.inst.Show(txt, sS, callBack);
        }
        else
        {
            Panel_Tips.inst.SetDataAndShow(txt);
        }
    }

    public void ShowTip(TableDescription tip, Action callBack = null)
    {
        if (tip.tipsId == 0)
        {
            string sS = tip.tipsBg == 1 ? "Warning" : "Warning_2";
            MessageTip.inst.Show(SingerObject<LanguageManager>.inst.GetTxt(tip.desc), sS, callBack);
        }
        else
        {
            Panel_Tips.inst.SetDataAndShow(tip.desc);

        }
    }

}
