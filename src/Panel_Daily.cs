/*
 * Shows a three-row daily task panel that is loaded lazily as a singleton. DoShow opens the panel
 * with a scale tween, fills the localized static labels, and calls Init. Init fills each row from
 * a task definition list and the progress values held in Cache. Each claim button records
 * completion in Cache and calls Init again, so the row display changes at once. isClose is shared
 * by the close button and the pause key so the panel closes only once per showing.
 */
using UnityEngine;

public class Panel_Daily : Panel_DailyBase
{
    private static Panel_Daily _inst;
    static string UIPath { get { return "Page_Daily"; } }
    /// <summary>
    /// The first access loads the "Page_Daily" prefab and adds this component to it, and later
    /// accesses return the cached instance. If that object is destroyed, Unity's overloaded null
    /// check makes _inst compare equal to null, so the next access loads it again.
    /// </summary>
    public static Panel_Daily inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Daily>();
            }
            return _inst;
        }
    }
	protected override void DoInit()
    {
        base.DoInit();
        Close.OnClick = delegate (GameObject go)
        {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, null);
        };
        // The task passed here must be the one shown in this row. InitDaily looks up completion by
        // casting the row index to Cache.DailyTask, so the two must agree.
        claim1.OnClick = delegate (GameObject go) 
        {
            Cache.instance.Completed(Cache.DailyTask.Synthesis);
            Init();
        };
        claim2.OnClick = delegate (GameObject go)
        {
            Cache.instance.Completed(Cache.DailyTask.Ads);
            Init();
        };
        claim3.OnClick = delegate (GameObject go)
        {
            Cache.instance.Completed(Cache.DailyTask.Sign);
            Init();
        };
    }

    private bool isClose = false;

    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        UIUtils.OpenWindows(Ts, this, Shadow2, null, true);

        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(Claim1.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Claim1.key));
        SetText(Claim2.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Claim2.key));
        SetText(Claim3.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Claim3.key));
        Init();
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    /// <summary>
    /// The fixed indices 0 to 2 index both DailyTaskInfoList.inst.list and
    /// Cache.instance.dailyList, so each list needs at least three entries.
    /// </summary>
    void Init()
    {
        InitDaily(daily1, 0);
        InitDaily(daily2, 1);
        InitDaily(daily3, 2);
    }

    private void InitDaily(Transform it, int index)
    {
        it.Find("desc").GetComponent<LanguageComponent>().key = DailyTaskInfoList.inst.list[index].desc1;
        SetText(it.Find("desc").GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(it.Find("desc").GetComponent<LanguageComponent>().key));

        SetSprite(it.Find("type").GetComponent<UISprite>(), DailyTaskInfoList.inst.list[index].moneyType.ToString());
        SetText(it.Find("award").GetComponent<UILabel>(), "x" +DailyTaskInfoList.inst.list[index].bonusValue);

        SetText(it.Find("total/Label").GetComponent<UILabel>(), Cache.instance.dailyList[index] + "/" + DailyTaskInfoList.inst.list[index].value);
        // Both operands are cast to float to avoid integer division, which would show an empty bar
        // until the task is done. For example, progress 3 against a target of 5 gives a fill of
        // 0.6.
        it.Find("total/bg").GetComponent<UISprite>().fillAmount = (float)Cache.instance.dailyList[index] / (float)DailyTaskInfoList.inst.list[index].value;

        // A row has three states. A completed row shows "get" and hides "claim". An uncompleted
        // row that has reached its target, such as 5 of 5, shows "claim". Any other row hides
        // both.
        if (!Cache.instance.IsCompleted((Cache.DailyTask)index))
        {
            it.Find("get").GetComponent<Transform>().gameObject.SetActive(false);
            if (Cache.instance.dailyList[index] >= DailyTaskInfoList.inst.list[index].value)
            {
                it.Find("claim").GetComponent<Transform>().gameObject.SetActive(true);
            }
            else
            {
                it.Find("claim").GetComponent<Transform>().gameObject.SetActive(false);
            }
        }
        else
        {
            it.Find("get").GetComponent<Transform>().gameObject.SetActive(true);
            it.Find("claim").GetComponent<Transform>().gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This only closes the panel if it is not already closing, so repeated key presses do not
    /// start the close tween twice.
    /// </summary>
    public override void DoPauseKey()
    {
        if (isClose == false)
        {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, null);
        }
    }

    /// <summary>
    /// base.DoHide runs first, then the banner is turned off. This undoes the banner shown in
    /// DoShow.
    /// </summary>
    protected override void DoHide()
    {
        base.DoHide();
        SDKManager.Instance.Banner(false);
    }
}
