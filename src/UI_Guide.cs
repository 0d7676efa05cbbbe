/*
 * The tutorial's overlay: a pointer on the object to tap, a pointer moving from one object to
 * another for a drag, a pointer on the object to slide, and a text bubble whose tap (guideToken)
 * sends GuideTxtClickEvent. Each Show* shows the window with only its own element; HideElement
 * hides them all. onShowBg shows or hides the dark background.
 */
using UnityEngine;

public class UI_Guide : Window
{
    public static string GuideTxtClickEvent = "GuideTxtClickEvent";

    static UI_Guide _inst;
    static string UIPath { get { return "UI/UI_Guide"; } }

    public static UI_Guide inst
    {
        get
        {
            if (_inst == null)
            {
                var obj = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<UI_Guide>();
            }
            return _inst;
        }
    }

    public GameObject bg;
    public GameObject click;
    public GameObject drag;
    public GameObject slide;
    public GameObject guideTxt;
    public UILabel txt;
    public ButtonState guideToken;

    /// <summary>
    /// Seconds the drag pointer takes from the first object to the second, again and again.
    /// </summary>
    public float dragDuration = 1f;

    protected override void DoInit()
    {
        bg = transform.Find("bg").gameObject;
        click = transform.Find("click").gameObject;
        drag = transform.Find("drag").gameObject;
        slide = transform.Find("slide").gameObject;
        guideTxt = transform.Find("guideTxt").gameObject;
        txt = transform.Find("guideTxt/txt").GetComponent<UILabel>();
        guideToken = transform.Find("guideTxt/token").GetComponent<ButtonState>();

        guideToken.OnClick = (go) =>
        {
            SingerObject<EventDispatcher>.inst.DispatchEvent(GuideTxtClickEvent);
        };
        HideElement();
        onShowBg(false);
    }

    public void ShowClick(GameObject go)
    {
        Show();
        HideElement();
        if (go == null)
            return;
        SetActive(click, true);
        click.transform.position = go.transform.position;
    }

    public void ShowDrag(GameObject from, GameObject to, GameObject root)
    {
        Show();
        HideElement();
        if (from == null || to == null)
            return;
        SetActive(drag, true);
        drag.transform.position = from.transform.position;
        TweenPosition.Begin(drag, dragDuration, to.transform.position, true).style = UITweener.Style.Loop;
    }

    public void ShowSlide(GameObject go)
    {
        Show();
        HideElement();
        if (go == null)
            return;
        SetActive(slide, true);
        slide.transform.position = go.transform.position;
    }

    public void ShowGuideTxt(GameObject anchor, int x, int y, string content)
    {
        Show();
        HideElement();
        SetActive(guideTxt, true);
        guideTxt.transform.position = anchor.transform.position;
        guideTxt.transform.localPosition += new Vector3(x, y, 0);
        SetText(txt, content);
    }

    public void HideElement()
    {
        SetActive(click, false);
        SetActive(drag, false);
        SetActive(slide, false);
        SetActive(guideTxt, false);
    }

    public void onShowBg(bool flag)
    {
        SetActive(bg, flag);
    }

    public override void DoPauseKey()
    {
    }
}
