/*
 * Shows a reward popup in one of two layouts. An item award (type 1) shows an icon, a localized
 * description and an optional box level. A role award (type 2) shows a level, a role sprite and
 * attack and speed bars. Callers pick the layout with one of the two SetDataAndShow overloads,
 * which store the data and then call Show, so DoShow reads fields set just before. Each close
 * handler sets isClose and closes through UIUtils.CloseWindows. For type 1 with a non-empty money
 * string, it then opens UI_GetMoney with Money1 or Money2 according to ismoney.
 */
using UnityEngine;

public class Panel_Award : Panel_AwardBase {
    /// <summary>
    /// Backing field for the lazily created singleton returned by inst.
    /// </summary>
    private static Panel_Award _inst;

    private int id;
    private int type;
    private string desc;
    private int level;
    /// <summary>
    /// Set by every close request and cleared in DoShow; DoPauseKey checks it so a second back
    /// press during the close animation does not start another close.
    /// </summary>
    private bool isClose;

    /// <summary>
    /// Amount handed to UI_GetMoney after closing; an empty string means no money panel follows.
    /// </summary>
    private string money;
    /// <summary>
    /// True selects Money1 for the follow-up money panel, false selects Money2.
    /// </summary>
    private bool ismoney;
    private static string UIPath {
        get {
            return "Page_Award";
        }
    }

    /// <summary>
    /// On first access loads the Page_Award prefab through ResourcesMgr and adds this component to
    /// it; later accesses return the same instance.
    /// </summary>
    public static Panel_Award inst {
        get {
            if (_inst == null) {
                var go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Award>();
            }
            return _inst;
        }
    }



    protected override void DoInit() {
        base.DoInit();
        // The shadow only gets a click handler if UIUtils.CanClose is true when DoInit runs;
        // otherwise tapping outside does nothing.
        if (UIUtils.CanClose) {
            Shadow.OnClick = (go) => {
                isClose = true;
                // The money panel opens in the completion callback, so it appears after this
                // popup's close animation rather than on top of it.
                UIUtils.CloseWindows(Ts, this, Shadow2, () => {
                if (type == 1 && !string.IsNullOrEmpty(money)) {
                        UI_GetMoney.inst.SetDataAndShow(money, ismoney ? SLongMoneyMgr.MoneyType.Money1 : SLongMoneyMgr.MoneyType.Money2);
                    }
                });
            };
        }

        Confirm.OnClick = (fo) => {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, () => {
                if (type == 1 && !string.IsNullOrEmpty(money)) {
                     UI_GetMoney.inst.SetDataAndShow(money, ismoney ? SLongMoneyMgr.MoneyType.Money1 : SLongMoneyMgr.MoneyType.Money2);
                }
            });
        };

        Close.OnClick = (fo) => {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, () => {
                if (type == 1 && !string.IsNullOrEmpty(money)) {
                    UI_GetMoney.inst.SetDataAndShow(money, ismoney ? SLongMoneyMgr.MoneyType.Money1 : SLongMoneyMgr.MoneyType.Money2);
                }
            });
        };
    }

    protected override void DoShow () {
        AdsManager.Instance.onShowBanner();
        isClose = false;
        Sound.Play();
        UIUtils.OpenWindows(Ts, this, Shadow2);
        SetText (Title.gameObject.GetComponent<UILabel> (), SingerObject<LanguageManager>.inst.GetTxt (Title.key));
        SetText (OK.gameObject.GetComponent<UILabel> (), SingerObject<LanguageManager>.inst.GetTxt (OK.key));

        if (type == 1) {
            Award1.gameObject.SetActive (true);
            Award2.gameObject.SetActive (false);
            // The icon sprite name is the award id as text, e.g. id 3 selects sprite "3".
            SetSprite (AwardIcon, id.ToString ());
            SetText (AwardLabel, SingerObject<LanguageManager>.inst.GetTxt (desc));

            // id is 1-based: id 1 reads TableLuckSpinList row 0. If that row's award is the box
            // award from game settings, the level label shows the current map's produce level plus
            // box_IncLv, e.g. level 5 and box_IncLv 2 show 7.
            if (TableLuckSpinList.inst.list [id-1].award_id == GameSettingInfoList.inst.list[0].box_award_id) {
                AwardLevel.gameObject.SetActive (true);
                SetText (AwardLevel, SingerObject<SceneThingManager>.inst.GetProduceLvl (SingerObject<GameSceneMgr>.inst.curMap)
                    + GameSettingInfoList.inst.list [0].box_IncLv);
            } else {
                AwardLevel.gameObject.SetActive (false);
            }
        } else if (type == 2) {
            Award1.gameObject.SetActive (false);
            Award2.gameObject.SetActive (true);
            SetText (Level, level);
            // Sprite name is "role_" plus the level, e.g. level 4 gives "role_4"; thingData is
            // indexed directly by level for both bar fill ratios.
            SetSprite (Role, "role_" + level);
            Atk.fillAmount = SingerObject<CombineThingDataManager>.inst.thingData [level].atkRate;
            Speed.fillAmount = SingerObject<CombineThingDataManager>.inst.thingData [level].atkSpeedRate;

            SetText (ATKLan.gameObject.GetComponent<UILabel> (), SingerObject<LanguageManager>.inst.GetTxt (ATKLan.key));
            SetText (SPEEDLan.gameObject.GetComponent<UILabel> (), SingerObject<LanguageManager>.inst.GetTxt (SPEEDLan.key));
        }
    }

    protected override void DoHide() {
        base.DoHide();
        // Turns off the banner that DoShow requested.
        SDKManager.Instance.Banner(false);
    }

    protected override void ReLoad () {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    /// <summary>
    /// Item award entry. money defaults to empty, so no money panel follows the close; _ismoney
    /// defaults to true, which means Money1.
    /// </summary>
    public void SetDataAndShow (int _id, string _desc, string _money = "", bool _ismoney = true) {
        type = 1;
        id = _id;
        desc = _desc;
        ismoney = _ismoney;
        money = _money;
        Show ();
    }

    /// <summary>
    /// Role award entry; only the level is stored, the rest is looked up in DoShow.
    /// </summary>
    public void SetDataAndShow (int _level) {
        type = 2;
        level = _level;
        Show ();
    }

    /// <summary>
    /// Back or pause key runs the same close as the buttons, but only if no close is already under
    /// way.
    /// </summary>
    public override void DoPauseKey () {
        if (!isClose) {
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2, () => {
                if (type == 1 && !string.IsNullOrEmpty(money)) {
                    UI_GetMoney.inst.SetDataAndShow(money, ismoney ? SLongMoneyMgr.MoneyType.Money1 : SLongMoneyMgr.MoneyType.Money2);
                }
            });
        }
    }
}
