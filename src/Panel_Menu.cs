/*
 * Drives the bottom menu bar. Each of the task, speed, shop and upgrade buttons opens its panel,
 * switches its own sprite to the highlighted "02" image and turns the previous one back to "01".
 * The Buy button runs a quick buy and shows its cost. The current tab is held in type. Opening a
 * tab disables Buy through ChangeWindows, and CloseWindows restores the sprites, clears type to
 * none and re-enables Buy. Whenever another window becomes top, the panel is lifted to depth 9999
 * if the shop, task or buff panel is on top; otherwise it goes back to the depth saved when this
 * panel was last top.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Panel_Menu : Panel_MenuBase
{
    /// <summary>
    /// Order matters: task through upgrade are used as indexes into spriteList, so they must match
    /// the order the sprites are added in DoInit. UpdateSprite never indexes with none as the
    /// previous type.
    /// </summary>
    public enum Type
    {
        task,
        speed,
        buy,
        shop,
        upgrade,
        none,
    }
    private static string UIPath
    {
        get { return "Page_Menu"; }
    }

    private static Panel_Menu _inst;
    /// <summary>
    /// On first access, loads the Page_Menu prefab through ResourcesMgr and attaches this component
    /// to it; later calls return the same instance.
    /// </summary>
    public static Panel_Menu inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = ResourcesMgr.inst.Load<GameObject>(UIPath, true);
                _inst = obj.AddComponent<Panel_Menu>();
            }
            return _inst;
        }
    }

    /// <summary>
    /// Depth captured when this panel becomes the top window, put back by ResetDepth.
    /// </summary>
    private int curDepth;
    private string spriteNamePrefix = "ui_main_button_";
    private List<UISprite> spriteList = new List<UISprite>();
    public Type type = Type.none;

    private bool HasTabWindowTop()
    {
        return WindowManager.inst.IsWindowTop<Panel_Shop>() || WindowManager.inst.IsWindowTop<Panel_Task>() || WindowManager.inst.IsWindowTop<Panel_Buff>();
    }

    protected override void DoInit()
    {
        base.DoInit();
        QuickBuyMgr.inst.OnQuickBuyMoneyChange += UpdateMoney;
        // The handler stays subscribed for the life of the panel, and curDepth is refreshed only
        // when this panel itself becomes top.
        WindowManager.inst.OnTopWindowChange += (win) =>
        {
            if (win == this)
            {
                curDepth = contentPanel.depth;
            }
            else
            {
                if (HasTabWindowTop())
                {
                    SetTopDepth();
                }
                else
                {
                    ResetDepth();
                }
            }
            
        };
        spriteList.Add(TaskSprite);
        spriteList.Add(SpeedSprite);
        spriteList.Add(BuySprite);
        spriteList.Add(ShopSprite);
        spriteList.Add(UpgradeSprite);
        // Tab clicks are ignored when that tab is already current; Buy has no such check.
        Task.OnClick = (go) =>
        {
            if (type != Type.task)
            {
                ChangeWindows();
                UpdateSprite(Type.task);
                Panel_Task.inst.Show();
            }
        };
        Speed.OnClick = (go) =>
        {
            if (type != Type.speed)
            {
                ChangeWindows();
                UpdateSprite(Type.speed);
                Panel_Buff.inst.Show();
            }
        };
        Buy.OnClick = (go) =>
        {
            // UpdateSprite(buy) dims the current tab without highlighting Buy and sets type to
            // buy, so any tab click afterwards passes its type check.
            UpdateSprite(Type.buy);
            QuickBuyMgr.inst.QuickBuy();
        };
        Shop.OnClick = (go) =>
        {
            if (type != Type.shop)
            {
                ChangeWindows();
                UpdateSprite(Type.shop);
                Panel_Shop.inst.Show();
            }
        };
        Upgrade.OnClick = (go) =>
        {
            if (type != Type.upgrade)
            {
                ChangeWindows();
                UpdateSprite(Type.upgrade);
                Panel_Shop.inst.Show();
            }
        };
    }

    private void SetTopDepth()
    {
        contentPanel.depth = 9999;
    }

    public void ResetDepth()
    {
        contentPanel.depth = curDepth;
    }

    protected override void DoShow()
    {
        Init();
        UpdateMoney();
        AdsManager.Instance.onShowBanner();
    }

    protected override void ReLoad()
    {
        ResourcesMgr.inst.Load<GameObject>(UIPath, false);
    }

    public override void DoPauseKey()
    {

    }

    /// <summary>
    /// Example: with type shop, UpdateSprite(Type.speed) sets ShopSprite to ui_main_button_shop01
    /// and SpeedSprite to ui_main_button_speed02, then type becomes speed. The enum name is part of
    /// the sprite name, so renaming a member needs a matching sprite.
    /// </summary>
    private void UpdateSprite(Type _type)
    {
        if (type != Type.none && type != Type.buy)
        {
            SetSprite(spriteList[(int)type], spriteNamePrefix + type.ToString() + "01");
        }
        if(_type != Type.buy)
        {
            SetSprite(spriteList[(int)_type], spriteNamePrefix + _type.ToString() + "02");
        }
        type = _type;
    }
        
    private void Init()
    {
        // The Task button is enabled only when the Achievement unlock is reached at the highest
        // map level; UnLockTask can enable it later.
        bool unLock = LevelUnlockMgr.inst.IsUnlock(LevelUnlockMgr.UnlockFunction.Achievement, GameSceneMgr.inst.GetMapMaxLvl());
        Task.GetComponent<UIButton>().isEnabled = unLock;
        SetSprite(SpeedSprite, spriteNamePrefix + "speed01");
        SetSprite(BuySprite, spriteNamePrefix + "buy01");
        SetSprite(ShopSprite, spriteNamePrefix + "shop01");
        SetSprite(UpgradeSprite, spriteNamePrefix + "upgrade01");
    }

    public void CloseWindows(Type _type)
    {
        switch (_type)
        {
            case Type.task:
                SetSprite(TaskSprite, spriteNamePrefix + "task01");
                break;
            case Type.speed:
                SetSprite(SpeedSprite, spriteNamePrefix + "speed01");
                break;
            case Type.shop:
                // Closing the shop also resets the Upgrade sprite.
                SetSprite(ShopSprite, spriteNamePrefix + "shop01");
                SetSprite(UpgradeSprite, spriteNamePrefix + "upgrade01");
                break;
            case Type.upgrade:
                SetSprite(UpgradeSprite, spriteNamePrefix + "upgrade01");
                break;
        }
        type = Type.none;
        UnLockBuy(true);
        ResetDepth();
    }

    public void ChangeWindows()
    {
        UnLockBuy(false);
    }

    public void UnLockTask()
    {
        Task.GetComponent<UIButton>().isEnabled = true;
    }

    public void UpdateMoney()
    {
        // The quick-buy cost is converted by SLongUnitTransform before display; this also runs on
        // every OnQuickBuyMoneyChange event.
        SetText(Money, SLongUnitTransform.inst.Transform(QuickBuyMgr.inst.GetQuickBuyMoney()));
    }

    public void UnLockBuy(bool _unLock)
    {
        Buy.GetComponent<UIButton>().isEnabled = _unLock;
    }
    
}
