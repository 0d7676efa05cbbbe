/*
 * The loading screen of the game's start: a bar and a percent label that SetProgress fills. The
 * back key does not close it.
 */
using UnityEngine;

public class UI_LoadingWindow : Window
{
    static UI_LoadingWindow _inst;
    static string UIPath { get { return "UI/UI_LoadingWindow"; } }

    public static UI_LoadingWindow inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<UI_LoadingWindow>();
            }
            return _inst;
        }
    }

    public UISlider progress;
    public UILabel lab_progress;

    protected override void DoInit()
    {
        progress = transform.Find("progress").GetComponent<UISlider>();
        lab_progress = transform.Find("progress/lab_progress").GetComponent<UILabel>();
    }

    public void SetProgress(int percent)
    {
        progress.value = percent / 100f;
        SetText(lab_progress, percent + "%");
    }

    public override void DoPauseKey()
    {
    }
}
