/*
 * Sets the current language's font on every UILabel under a GameObject, inactive ones included,
 * except labels listed in UnChangeLabs. Each GameObject is handled once and tracked in changeds,
 * so a later language change is not applied to it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FontMgr : SingerObject<FontMgr>
{
    public List<GameObject> changeds;
    public string[] fonts = { "FUTURAXK", "fzzyjw", "fzzyjw", "FUTURAXK", "FUTURAXK", "SourceHanSansCN-Heavy", "SourceHanSansCN-Heavy" };
    private bool isInit = false;

    void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        changeds = new List<GameObject>();
    }
    public void ChangeAllLabel(GameObject go, List<UILabel> UnChangeLabs = null)
    {
        Init();
        if (changeds.Contains(go))
        {
            return;
        }
        changeds.Add(go);
        var labs = go.GetComponentsInChildren<UILabel>(true);
        if (UnChangeLabs == null)
        {
            UtilsCollections.ListDoSomething(labs, (lab, ind) =>
            {
                // The font name comes from fonts indexed by the language type's number. A number
                // past the seven entries throws IndexOutOfRangeException.
                lab.trueTypeFont = SingerObject<ResourcesMgr>.inst.Load<Font>(fonts[(int)SingerObject<LanguageManager>.inst.languageType]);
            });
        }
        else
        {
            UtilsCollections.ListDoSomething(labs, (lab, ind) =>
            {
                if (!UnChangeLabs.Contains(lab))
                {
                    lab.trueTypeFont = SingerObject<ResourcesMgr>.inst.Load<Font>(fonts[(int)SingerObject<LanguageManager>.inst.languageType]);
                }
            });
        }
    }
    void Update()
    {
    }
}
