using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击战斗事件
/// </summary>
public class BattleClickEvent {

    public Func<bool> CanTrigger;

    public float atkAddSpeedTime;

    public float atkSpeedRate;

    public float atkSpeedSlideRate;

    AttackSpeedManager asm;

    MouseDragMgr mdm;

    public BattleClickEvent() {
    }

    public void init(MouseDragMgr _mdm, int bmt = 0) {
        atkAddSpeedTime = 0.5f;
        atkSpeedRate = 2;
        atkSpeedSlideRate = (SceneProjectEntry.gameSetting.slideIncSpeed + 100) / 100f;
        mdm = _mdm;
        asm = SingerObject<AttackSpeedManager>.inst;
        ResetBigMap(bmt);
        mdm.OnTriggerEvent = () => {
            if (CanTrigger != null && !CanTrigger()) {
                return;
            }
            SingerMonoObject<BattleMgr>.inst.ClickAttack();
            BuffMgr bmm = SingerObject<BuffMgr>.inst;
            if (bmm.HasBuff(BuffMgr.BuffType.AtkSpeedClick) ||
                bmm.HasBuff(BuffMgr.BuffType.AtkSpeedEnterClick)) {
                bmm.ResetBuff(BuffMgr.BuffType.AtkSpeedClick, atkAddSpeedTime);
            } else {
                bmm.ResetBuff(BuffMgr.BuffType.AtkSpeedEnterClick, atkAddSpeedTime);
            }
        };
    }

    public void ResetBigMap(int bmt) {
        asm.Init(bmt);
    }

    /// <summary>
    /// 开始点击Buff
    /// </summary>
    public void OnStartBuff(BuffMgr.BuffType buffType) {
        switch (buffType) {
            case BuffMgr.BuffType.AtkSpeedClick:
                if (!SingerObject<BuffMgr>.inst.HasBuff(BuffMgr.BuffType.AtkSpeed)) {
                    asm.OnAtkSpeedChange(atkSpeedSlideRate);
                }
                break;
            case BuffMgr.BuffType.AtkSpeed:
                asm.OnAtkSpeedChange(atkSpeedRate);
                break;;
        }
    }

    /// <summary>
    /// 结束点击Buff
    /// </summary>
    public void OnEndBuff(BuffMgr.BuffType buffType) {
        switch (buffType) {
            case BuffMgr.BuffType.AtkSpeedClick:
                if (SingerObject<BuffMgr>.inst.HasBuff(BuffMgr.BuffType.AtkSpeed)) {
                    asm.OnAtkSpeedChange(atkSpeedRate);
                } else {
                    asm.OnAtkSpeedChange(1);
                }
                break;
            case BuffMgr.BuffType.AtkSpeed:
                if (SingerObject<BuffMgr>.inst.HasBuff(BuffMgr.BuffType.AtkSpeedClick)) {
                    asm.OnAtkSpeedChange(atkSpeedSlideRate);
                } else {
                    asm.OnAtkSpeedChange(1);
                }
                break;
        }
    }
}
