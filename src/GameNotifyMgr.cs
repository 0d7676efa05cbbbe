/*
 * Notify picks a random row of the notice table and reads its cooldown and content.
 */
using UnityEngine;
public class GameNotifyMgr : SingerObject<GameNotifyMgr>
{
    public void Init()
    {
        var list = TableNoticeList.inst.list;
    }


    public void Notify()
    {
        int count = TableNoticeList.inst.list.Count;
        // The int Range excludes count, so any row can be picked, but an empty table makes the
        // lookup throw.
        int ind = Random.Range(0, count);
        int cd = TableNoticeList.inst.list[ind].noticeCd;
        string content = TableNoticeList.inst.list[ind].content;
        if (TableNoticeList.inst.list[ind].id == 1)
        {
            string show = SingerObject<GetMoneyMgr>.inst.GetMoneyPerSecond(false);

        }
    }
}
