/*
 * Builds per-id data for every TableThingList row: income per second, attack and attack-speed
 * ratios against game-setting display values, and a starting buy price. Init must run before
 * GetThingData or GetMoneyUnit are used.
 */
using System.Collections.Generic;

public class CombineThingDataManager : SingerObject<CombineThingDataManager>
{
    public Dictionary<int, CombineThingData> thingData = null;

    private Dictionary<int, string> moneyUnit = null;

    public void Init()
    {
        thingData = new Dictionary<int, CombineThingData>();
        this.moneyUnit = new Dictionary<int, string>();
        var list = TableThingList.inst.list;
        var maxAtk = SceneProjectEntry.gameSetting.displayMaxRoleAtk;
        var maxSpeed = SceneProjectEntry.gameSetting.displayMinRoleCd;
        UtilsCollections.ListDoSomething(list, (t, ind) =>
        {
            // Income grows geometrically with id: id 3 gives income_lv1 * incIncome^2. The same
            // value is kept in moneyUnit.
            var mu = SLongNumberCalculator.multiply(SceneProjectEntry.gameSetting.income_lv1, UnityEngine.Mathf.Pow(SceneProjectEntry.gameSetting.incIncome, t.id - 1));
            // A duplicate id overwrites the earlier row's data.
            thingData[t.id] = new CombineThingData()
            {
                tableData = t,
                moneyPerSec = mu,
                atkRate = (float)t.display_Atk / maxAtk,
                atkSpeedRate = (float)t.display_Speed / maxSpeed,
            };
            moneyUnit[t.id] = mu;
            // Id 1 has its own price. Later ids grow from expendCoins_lv2, so id 4 costs
            // expendCoins_lv2 * lv_IncCoins^2.
            if (t.id == 1)
            {
                thingData[t.id].moneyBuyStart = SceneProjectEntry.gameSetting.expendCoins_lv1;
            }
            else
            {
                thingData[t.id].moneyBuyStart = SLongNumberCalculator.multiply(SceneProjectEntry.gameSetting.expendCoins_lv2, UnityEngine.Mathf.Pow(SceneProjectEntry.gameSetting.lv_IncCoins, t.id - 2));
            }
        });
    }

    public CombineThingData GetThingData(int id)
    {
        return UtilsCollections.GetByKey(thingData, id);
    }

    public Dictionary<int, string> GetMoneyUnit() { return moneyUnit; }
}
