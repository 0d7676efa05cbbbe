using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AwardMgr : SingerObject<AwardMgr> {
	
    public enum AwardType {
        None = 0,

        OneHourCoin = 1,
        GetPlane = 2,
        Diamond = 3,
        FiveRateCoin = 4,
        DoubleSpeed = 5,
        Three = 6,
        OneMinueCoin = 7,
        Sp = 8
    }

    private float effTime = 3;

    private List<AwardType> effs = new List<AwardType>();

    public void AddAward(AwardType type, int value, SceneThingManager.BigMapType bmt = SceneThingManager.BigMapType.Earth) {
        switch (type) {
            case AwardType.OneHourCoin:
                string val = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(bmt, true), (value * 60 * 60));
                SingerObject<SLongMoneyMgr>.inst.AddMoney(val, SLongMoneyMgr.MoneyType.Money1);
                break;
            case AwardType.GetPlane:
                SingerObject<AwardPlaneMgr>.inst.AddPlane(value);
                AddEffect(type);
                break;
            case AwardType.Diamond:
                SingerObject<SLongMoneyMgr>.inst.AddMoney("" + value, SLongMoneyMgr.MoneyType.Diamond);
                break;
            case AwardType.FiveRateCoin:
                SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.Five, value);
                AddEffect(type);
                break;
            case AwardType.DoubleSpeed:
                SingerObject<BuffMgr>.inst.AddBuff(BuffMgr.BuffType.AtkSpeed, value);
                AddEffect(type);
                break;
            case AwardType.OneMinueCoin:
                string val1 = SLongNumberCalculator.multiply(SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(bmt, true), (value * 60));
                SingerObject<SLongMoneyMgr>.inst.AddMoney(val1, SLongMoneyMgr.MoneyType.Money1);
                break;
            case AwardType.Sp:
                string val2 = string.Empty + value;
                SingerObject<SLongMoneyMgr>.inst.AddMoney(val2, SLongMoneyMgr.MoneyType.Sp);
                break;
        }
    }

    public void ShowEffect(AwardType at = AwardType.None, float sec = 0) {
        showEffect();
    }

    private void showEffect() {
        if (effs.Count > 0) {
            AwardType at = effs[0];
            Debug.LogError("增加奖励:" + at);
            effs.RemoveAt(0);
            switch (at) {
                case AwardType.GetPlane:
                    SingerObject<AwardPlaneMgr>.inst.CreateToGame();
                    break;
                case AwardType.FiveRateCoin:
                    BuffEffectDialog.inst.SetDataAndShow(BuffMgr.BuffType.Five);
                    break;
                case AwardType.DoubleSpeed:
                    BuffEffectDialog.inst.SetDataAndShow(BuffMgr.BuffType.AtkSpeed);
                    break;
                case AwardType.Three:
                    BuffEffectDialog.inst.SetDataAndShow(BuffMgr.BuffType.Three);
                    break;
                
            }
            ShowEffect(at, effTime);
        }
    }

    

    private IEnumerator waitToDo( AwardType at, Action func, float sec) {
        yield return new WaitForSeconds(sec);
        if (at == AwardType.GetPlane) {
            SingerObject<AwardPlaneMgr>.inst.CreateToGame();
        }
        UtilsEvent.Excute(func);
        yield break;
    }


    public void AddEffect(AwardType at) {
        if (!effs.Contains(at)) {
            effs.Add(at);
        }
    }
}
