public class CombineThingData
{
    //合成物品的品级
    public TableThing tableData;
    //合成物品产出的收益
    public string moneyPerSec;
    //初始购买所需金币
    public string moneyBuyStart;
    //攻击速度加成 0.1为倍率产生的速度提升16%
    public float atkSpeedRate;
    //攻击倍率
    public float atkRate; 
}
