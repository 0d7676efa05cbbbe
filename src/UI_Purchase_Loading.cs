/*
 * The overlay shown while a purchase is in progress; the store's answer hides it. The back key
 * does not close it.
 */
using UnityEngine;

public class UI_Purchase_Loading : Window
{
    static UI_Purchase_Loading _inst;
    static string UIPath { get { return "UI/UI_Purchase_Loading"; } }

    public static UI_Purchase_Loading inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<UI_Purchase_Loading>();
            }
            return _inst;
        }
    }

    public override void DoPauseKey()
    {
    }
}
