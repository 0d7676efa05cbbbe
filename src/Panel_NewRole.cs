/*
 * Shows the popup for a newly reached role level. SetDataAndShow stores the level and the list of
 * unlocked-function icons, then DoShow opens the window with a scale tween and shows two copies of
 * the previous level's role sprite. InitFirst plays their position tweens. When Role1's tween
 * ends, InitNext hides them, plays the role scale tween and fills in the new role, its attack and
 * speed bars and up to two icons. Closing is allowed once the role scale tween ends or Update's
 * two-second timer fires, and isClose makes each close path act once. Each close path dispatches
 * OnShowUnlockFunc for Rank and LuckSpin icons, and DoHide dispatches OnClosePage_NewRole with the
 * level and icon list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class Panel_NewRole : Panel_NewRoleBase
{
    /// <summary>
    /// Event names passed to EventDispatcher; listeners subscribe by these strings.
    /// </summary>
    public const string OnShowUnlockFunc = "OnShowUnlockFunc";
    public const string OnClosePage_NewRole = "OnClosePage_NewRole";


    private static string UIPath
    {
        get { return "Page_NewRole"; }
    }

    private static Panel_NewRole _inst;
    public static Panel_NewRole inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = ResourcesMgr.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<Panel_NewRole>();
            }
            return _inst;
        }
    }
    /// <summary>
    /// Local x positions for two icons, or oneIcon's 0 for a single icon, both at y -350.
    /// </summary>
    int[] twoIcon = new int[] { -105, 105 };
    int oneIcon = 0;
    int y = -350;
    int _level = 1;
    private List<IconDto> _iconList;
    /// <summary>
    /// isClose blocks a second close; canClose stays false until the window may be dismissed.
    /// </summary>
    bool isClose;
    bool canClose;
    /// <summary>
    /// Seconds counted by Update since DoShow or the last timer reset.
    /// </summary>
    float cd;
    protected override void DoInit()
    {
        base.DoInit();
        // The Shadow click is wired only when UIUtils.CanClose is true at init time.
        if (UIUtils.CanClose) Shadow.OnClick = (go) =>
        {
            if (canClose && !isClose)
            {
                ExcuteUnlockAction();
                isClose = true;
                UIUtils.CloseWindows(Ts, this, Shadow2);
            }
        };
        Close.OnClick = (go) =>
        {
            if (canClose && !isClose)
            {
                ExcuteUnlockAction();
                isClose = true;
                // After the close tween, puts Role1 and Role2 back at fixed local positions and
                // hides RoleGO and every effect.
                UIUtils.CloseWindows(Ts, this, Shadow2, () =>
                {
                    RoleGO.SetActive(false);
                    Role1.transform.localPosition = new Vector3(-206f, 80f, 0);
                    Role2.transform.localPosition = new Vector3(248f, 80f, 0);
                    EFF1.Hide();
                    EFF2.Hide();
                    EFF3.Hide();
                    Role1.gameObject.GetComponent<UIeff>().Hide();
                    Role2.gameObject.GetComponent<UIeff>().Hide();
                });
            }
        };
        // Only Role1's position tween triggers InitNext, although InitFirst starts both tweens
        // together.
        UtilsNGUI.SetTweenFinishEvent(Role1.transform.GetComponent<TweenPosition>(), () =>
        {
            InitNext();
        });
       
        // canClose can also be set earlier by the timer in Update.
        UtilsNGUI.SetTweenFinishEvent(Role.gameObject.GetComponent<TweenScale>(), () =>
        {
            canClose = true;
        });
    }

    /// <summary>
    /// The lambda gets each icon with its index. Index 0 takes Icon1's world position and any other
    /// index takes Icon2's, matching the order InitNext lays them out. Only Rank and LuckSpin
    /// unlocks dispatch OnShowUnlockFunc, and null entries are skipped.
    /// </summary>
    private void ExcuteUnlockAction()
    {
        _iconList.ListDoSomething((icon,ind)=> {

            if (icon == null) return;
            if (icon.UnlockId == (int)LevelUnlockMgr.UnlockFunction.Rank || icon.UnlockId == (int)LevelUnlockMgr.UnlockFunction.LuckSpin)
            {
                var posi = new Vector3();
                if (ind == 0)
                {
                    posi = Icon1.transform.position;
                }
                else
                {
                    posi = Icon2.transform.position;
                }
                EventDispatcher.inst.DispatchEvent(OnShowUnlockFunc, icon.UnlockId, posi);
            }
        });
    }

    protected override void DoShow()
    {
        AdsManager.Instance.onShowBanner();
        SetText(Title.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(Title.key));
        canClose = false;
        isClose = false;
        RoleGO.SetActive(false);
        Role1.gameObject.SetActive(true);
        Role2.gameObject.SetActive(true);
        Role1.gameObject.GetComponent<UIeff>().Init();
        Role2.gameObject.GetComponent<UIeff>().Init();
        EFF3.Init();
        // Both sprites show the previous level's image: for level 4 they show role_3 here, and
        // InitNext then puts role_4 on Role.
        SetSprite(Role1, "role_" + (_level - 1));
        SetSprite(Role2, "role_" + (_level - 1));
        // InitFirst is passed to OpenWindows as its callback.
        UIUtils.OpenWindows(Ts, this, Shadow2, InitFirst);
        // Reset last so the two-second timer in Update counts from this show.
        cd = 0;
    }

    /// <summary>
    /// Runs each frame while the component is enabled. Once cd passes 2 seconds, canClose becomes
    /// true and cd restarts, so closing unlocks about two seconds after DoShow even if the role
    /// tween has not ended.
    /// </summary>
    void Update()
    {
        cd += Time.deltaTime;
        if (cd > 2)
        {
            canClose = true;
            cd = 0;
        }
    }

    public void InitFirst()
    {
        List<UITweener> list = new List<UITweener>();
        list.Add(Role1.transform.GetComponent<TweenPosition>());
        list.Add(Role2.transform.GetComponent<TweenPosition>());
        UtilsNGUI.PlayTweens(list);
    }

    public void InitNext()
    {
        if (SoundMgr.inst.IsOpenSe)
        {
            Sound.Play();
        }
        Role1.gameObject.SetActive(false);
        Role2.gameObject.SetActive(false);
        List<UITweener> list = new List<UITweener>();
        list.Add(Role1.transform.GetComponent<TweenPosition>());
        list.Add(Role2.transform.GetComponent<TweenPosition>());
        UtilsNGUI.DisabledTweens(list);
        UtilsNGUI.PlayTween(Role.gameObject.GetComponent<TweenScale>(), false);
        EFF1.Init();
        EFF2.Init();
        RoleGO.SetActive(true);
        SetSprite(Role, "role_" + _level);
        SetText(Level, _level);
        // The attack and speed bars take the atkRate and atkSpeedRate of this level's thingData
        // entry directly as fillAmount.
        Atk.fillAmount = CombineThingDataManager.inst.thingData[_level].atkRate;
        Speed.fillAmount = CombineThingDataManager.inst.thingData[_level].atkSpeedRate;
        SetText(ATKLan.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(ATKLan.key));
        SetText(SPEEDLan.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(SPEEDLan.key));
        // A null or empty list shows the Nolock message instead of icons; with more than two
        // entries, only the first two are shown.
        if (_iconList != null && _iconList.Count > 0)
        {
            Unlock.SetActive(true);
            Nolock.SetActive(false);
            if (_iconList.Count > 1)
            {
                Icon1.SetActive(true);
                Icon2.SetActive(true);
                ShowData(_iconList[0], Icon1);
                ShowData(_iconList[1], Icon2);
                Icon1.transform.localPosition = new Vector3(twoIcon[0], y, 0);
                Icon2.transform.localPosition = new Vector3(twoIcon[1], y, 0);
                UtilsNGUI.PlayTween(Icon1.gameObject.GetComponent<TweenScale>(), false);
                UtilsNGUI.PlayTween(Icon2.gameObject.GetComponent<TweenScale>(), false);
            }
            else
            {
                Icon1.SetActive(true);
                Icon2.SetActive(false);
                ShowData(_iconList[0], Icon1);
                Icon1.transform.localPosition = new Vector3(oneIcon, y, 0);
                UtilsNGUI.PlayTween(Icon1.gameObject.GetComponent<TweenScale>(), false);
            }
        }
        else
        {
            Unlock.SetActive(false);
            Nolock.SetActive(true);
            SetText(NolockLan.gameObject.GetComponent<UILabel>(), LanguageManager.inst.GetTxt(NolockLan.key));
        }
    }

    protected override void DoHide()
    {
        // Fires on every hide, whichever path closed the window.
        EventDispatcher.inst.DispatchEvent(OnClosePage_NewRole, _level, _iconList);
        SDKManager.Instance.Banner(false);
    }

    protected override void ReLoad()
    {
        ResourcesMgr.inst.Load<GameObject>(UIPath, false);
    }



    /// <summary>
    /// The level is stored before Show so DoShow and InitNext read it.
    /// </summary>
    public void SetDataAndShow(List<IconDto> list, int level)
    {
        _iconList = list;
        _level = level;
        Show();
    }

    private void ShowData(IconDto dto, GameObject go)
    {
        // The Type sprite is named after the icon Id, and MakePixelPerfect resizes it to that
        // sprite's size.
        SetSprite(go.transform.Find("Type").GetComponent<UISprite>(), dto.Id.ToString());
        go.transform.Find("Type").GetComponent<UISprite>().MakePixelPerfect();
        SetText(go.transform.Find("Desc/Label").GetComponent<UILabel>(), LanguageManager.inst.GetTxt(dto.Title));
        // A positive Level shows, for example, +3 for Level 3; zero or less shows the localized
        // NoLevel text instead.
        if (dto.Level > 0)
        {
            go.transform.Find("Level").gameObject.SetActive(true);
            go.transform.Find("NoLevel").gameObject.SetActive(false);
            SetText(go.transform.Find("Level/Label").gameObject.GetComponent<UILabel>(), "+" + dto.Level);
        }
        else
        {
            go.transform.Find("Level").gameObject.SetActive(false);
            go.transform.Find("NoLevel").gameObject.SetActive(true);
            SetText(go.transform.Find("NoLevel/Label").GetComponent<UILabel>(), LanguageManager.inst.GetTxt(go.transform.Find("NoLevel/Label").GetComponent<LanguageComponent>().key));
        }
    }

    public override void DoPauseKey()
    {
        // The pause key does nothing while a guide runs.
        if (SceneProjectEntry.inst.IsGuiding)
        {
            return;
        }
        if (canClose && !isClose)
        {
            ExcuteUnlockAction();
            isClose = true;
            UIUtils.CloseWindows(Ts, this, Shadow2);
        }
    }
}
