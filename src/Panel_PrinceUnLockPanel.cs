/*
 * Shows an unlock sequence for a character after level 3 is won. The panel is a lazily created
 * singleton: the first read of inst loads the Page_PrinceUnLockPanel prefab through ResourcesMgr
 * and attaches this component to it. PlayPrinceUnLock shows the window and plays a one-shot attack
 * on two skeletons. When the first skeleton's animation completes, PlayEnd turns on two effects,
 * loops idle and starts ShowSkill, which reveals four skill objects half a second apart and then
 * the close button. DoShow hides all of these on each showing, so the sequence always starts from
 * an empty panel.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Panel_PrinceUnLockPanel : Window
{
    private static Panel_PrinceUnLockPanel _inst;
    private static string UIPath { get { return "Page_PrinceUnLockPanel"; } }

    public static Panel_PrinceUnLockPanel inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_PrinceUnLockPanel>();
            }
            return _inst;
        }
    }
    public GameObject shadow;

    public Spine.Unity.SkeletonAnimation princeUnLock;
    public Spine.Unity.SkeletonAnimation princeTeXiaoUnLock;
    public UIeff EFF;
    public GameObject EFF1;
    public ButtonState closeBtn;
    public GameObject skill1;
    public GameObject skill2;
    public GameObject skill3;
    public GameObject skill4;

    public TweenScale ts;
    public TweenAlpha ta1;
    public TweenAlpha ta2;
    public TweenAlpha ta3;
    public TweenAlpha ta4;
    public TweenScale ts1;
    public TweenScale ts2;
    public TweenScale ts3;
    public TweenScale ts4;
    public System.Action<GameObject> OnClosrClick;

    protected override void DoInit()
    {
        base.DoInit();
        init();
    }

    void init()
    {
        shadow = transform.Find("BG/Shadow").gameObject;
        princeUnLock = transform.Find("BG/LeaderSkeletonAnimation").GetComponent<SkeletonAnimation>();
        princeTeXiaoUnLock = transform.Find("BG/LeaderTeXiaoSkeletonAnimation").GetComponent<SkeletonAnimation>();

        EFF = transform.Find("BG/EFF").GetComponent<UIeff>();
        EFF1 = transform.Find("BG/EFF1").gameObject;

        closeBtn = transform.Find("BG/Close").GetComponent<ButtonState>();

        skill1 = transform.Find("BG/skill1").gameObject;
        skill2 = transform.Find("BG/skill2").gameObject;
        skill3 = transform.Find("BG/skill3").gameObject;
        skill4 = transform.Find("BG/skill4").gameObject;

        ta1 = skill1.transform.GetComponent<TweenAlpha>();
        ta2 = skill2.transform.GetComponent<TweenAlpha>();
        ta3 = skill3.transform.GetComponent<TweenAlpha>();
        ta4 = skill4.transform.GetComponent<TweenAlpha>();

        ts1 = skill1.transform.GetComponent<TweenScale>();
        ts2 = skill2.transform.GetComponent<TweenScale>();
        ts3 = skill3.transform.GetComponent<TweenScale>();
        ts4 = skill4.transform.GetComponent<TweenScale>();

        ts = transform.Find("BG/title").GetComponent<TweenScale>();

        // Closing runs UIUtils.CloseWindows with the title scale tween and the shadow.
        closeBtn.OnClick = go =>
        {
            UIUtils.CloseWindows(ts, this, shadow);
        };
    }

    protected override void DoShow()
    {
        base.DoShow();

        // Everything the sequence reveals is hidden again here, so a second showing replays the
        // reveal instead of showing the previous skills. The close button stays hidden until
        // ShowSkill finishes.
        skill1.SetActive(false);
        skill2.SetActive(false);
        skill3.SetActive(false);
        skill4.SetActive(false);
        EFF1.gameObject.SetActive(false);
        EFF.gameObject.SetActive(false);

        closeBtn.gameObject.SetActive(false);

        UIUtils.OpenWindows(ts, this, shadow);
    }

    protected override void DoHide()
    {
        base.DoHide();
        // The listener receives null rather than the clicked button.
        if (OnClosrClick != null)
        {
            OnClosrClick(null);
        }
        UIUtils.CloseWindows(ts, this, shadow);
    }
    public void PlayPrinceUnLock(int level , bool isWin)
    {
        // Any other level, or a loss, leaves the panel hidden and plays nothing.
        if (level.Equals(3) && isWin)
        {
            Show();
            princeUnLock.state.SetAnimation(0, "attack", false);
            // PlayEnd is attached only to the first skeleton; the effect skeleton plays the same
            // attack without a completion handler.
            princeUnLock.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(PlayEnd);

            princeTeXiaoUnLock.state.SetAnimation(0, "attack", false);
        }
    }

    void PlayEnd(Spine.TrackEntry trackEntry)
    {
        EFF.gameObject.SetActive(true);
        EFF.Init();

        EFF1.gameObject.SetActive(true);

        // Idle goes on track 1 and loops. A looping animation raises Complete at the end of each
        // loop, so the handler is removed below to keep PlayEnd to one run per unlock.
        princeUnLock.state.SetAnimation(1, "idle", true);

        StartCoroutine(ShowSkill());

        princeUnLock.AnimationState.Complete -= new Spine.AnimationState.TrackEntryDelegate(PlayEnd);
    }
    /// <summary>
    /// Timeline after PlayEnd: skill1 at 0 s, skill2 at 0.5 s, skill3 at 1.0 s, skill4 at 1.5 s and
    /// the close button at 2.0 s. Each skill fades and scales in through its own tweens.
    /// WaitForSeconds uses scaled time, so a time scale of zero stalls the reveal.
    /// </summary>
    IEnumerator ShowSkill()
    {
        skill1.gameObject.SetActive(true);

        UtilsNGUI.PlayTween(ta1);
        UtilsNGUI.PlayTween(ts1);

        yield return new WaitForSeconds(0.5f);

        skill2.gameObject.SetActive(true);
        UtilsNGUI.PlayTween(ta2);
        UtilsNGUI.PlayTween(ts2);

        yield return new WaitForSeconds(0.5f);

        skill3.gameObject.SetActive(true);
        UtilsNGUI.PlayTween(ta3);
        UtilsNGUI.PlayTween(ts3);

        yield return new WaitForSeconds(0.5f);

        skill4.gameObject.SetActive(true);
        UtilsNGUI.PlayTween(ta4);
        UtilsNGUI.PlayTween(ts4);

        yield return new WaitForSeconds(0.5f);

        closeBtn.gameObject.SetActive(true);
    }
}
