/*
 * Shows a dialogue popup built from a prefab and runs its enter and exit animations as a chain of
 * tween-finish callbacks. inst loads the prefab and attaches this component on first use.
 * SetDataAndShow sets the text and shows the window, or only refreshes it while it is open.
 * Showing plays the icon tweens, and their end reveals the speech bubble. BeHide runs the reverse
 * chain, which ends by sending TalkWindowHideEvent and hiding the window.
 */
using UnityEngine;

public class TalkWindow : TalkWindowAutoProduce
{
    /// <summary>
    /// Event names sent through EventDispatcher: one for a click on bg, one for the end of the hide
    /// animation.
    /// </summary>
    public static string TalkWindowClickEvent = "TalkWindowClickEvent";
    public static string TalkWindowHideEvent = "TalkWindowHideEvent";

    static TalkWindow _inst;
    static string UIPath { get { return "TalkWindow"; } }

    public static TalkWindow inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject g = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = g.AddComponent<TalkWindow>();
            }
            return _inst;
        }
    }

    UITweener tw_talkBg1;//右边缩小
    UITweener tw_talkBg2;//右边缩小
    UITweener tw_icon1;  //icon飞出屏幕
    UITweener tw_icon2;  //icon飞回屏幕
    UITweener tw_enterScale;
    public void SetDataAndShow(string _content)
    {
        // While the window is open, only the text changes and the bubble tween replays; the icon
        // entrance does not run again.
        if (this.isShowing)
        {
            UtilsNGUI.SetText(content, _content);
            UtilsNGUI.PlayTween(tw_talkBg1, false);
        }
        else
        {
            UtilsNGUI.SetText(content, _content);
            Show();
        }
    }
    protected override void DoInit()
    {
        base.DoInit();
        // These indices pick tweens held by coms_icon and coms_talkBg, so they must match the
        // order in which those objects hold their tweens.
        tw_icon1 = coms_icon.GetComponent<TweenPosition>(0);
        tw_icon2 = coms_icon.GetComponent<TweenPosition>(1);
        tw_enterScale = coms_icon.GetComponent<TweenScale>(2);
        tw_talkBg1 = coms_talkBg.GetComponent<TweenScale>(0);
        tw_talkBg2 = coms_talkBg.GetComponent<TweenScale>(1);

        //设置tween_enterScale结束时回调
        UtilsNGUI.AddTweenFinishEvent(tw_enterScale, (_tw) =>
        {
            UtilsGameObject.SetActive(coms_talkBg, true);
            UtilsNGUI.PlayTween(tw_talkBg1, false);
        });
        //设置tw_talkBg1的finish事件
        UtilsNGUI.AddTweenFinishEvent(tw_talkBg1, (_tw) =>
        {
            UtilsGameObject.SetActive(forward, false);
        });

        //设置tw_talkbg2 finish 时响应
        UtilsNGUI.AddTweenFinishEvent(tw_talkBg2, (_tw) =>
        {
            UtilsGameObject.SetActive(coms_talkBg, false);

            //从两边逃离
            UtilsNGUI.PlayTween(tw_icon2, false);
        });
        //设置tw_icon2 finish 时响应
        UtilsNGUI.AddTweenFinishEvent(tw_icon2, (_tw) =>
        {
            // The event fires before Hide, so listeners run while the window is still open.
            SingerObject<EventDispatcher>.inst.DispatchEvent(TalkWindowHideEvent);
            Hide();
        });

        SetOnClick(bg, (_go) => { SingerObject<EventDispatcher>.inst.DispatchEvent(TalkWindowClickEvent); });


    }
    protected override void DoShow()
    {

        UtilsGameObject.SetActive(forward, true);
        UtilsGameObject.SetActive(coms_talkBg, false);

        //从两边涌入
        UtilsNGUI.PlayTween(tw_icon1, false);
        //出icon的scale
        UtilsNGUI.PlayTween(tw_enterScale, false);

    }
    public void BeHide()
    {
        UtilsGameObject.SetActive(forward, true);

        UtilsNGUI.PlayTween(tw_talkBg2, false);
    }
    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }
    public override void DoPauseKey() { }
}
