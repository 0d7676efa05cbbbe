/*
 * Turns a map's Discount skill value into a percentage and a price multiplier.
 */
using UnityEngine;

public class DiscountManager : SingerObject<DiscountManager>
{
    public int GetDiscount(SceneThingManager.BigMapType bmt)
    {
        var sk = SingerObject<SceneThingManager>.inst.skillManagers[(int)bmt].GetSkill(SkillMgr.SkillType.Discount);
        if (sk == null)
        {
            return 0;
        }
        return sk.GetCurAddValue();
    }
    public float GetSale(SceneThingManager.BigMapType bmt)
    {
        // A discount of 20 gives (100 - 20) / 100 = 0.8. No skill gives 1.
        return (100 - GetDiscount(bmt)) / 100f;
    }
}
