/*
 * Reads the ranking service's answers: GetJsonInfo parses the ranking list into
 * GetRankingListInfo, which is never null and always holds a list (empty without an answer);
 * GetOwnJsonInfo parses the player's own entry into GetOwnRankingListInfo (null without an
 * answer).
 */
using System.Collections.Generic;
using UnityEngine;

public class Tools_JsonUtility
{
    static Tools_JsonUtility _instance;
    public static Tools_JsonUtility instance
    {
        get
        {
            if (_instance == null)
                _instance = new Tools_JsonUtility();
            return _instance;
        }
    }

    public RankingList GetRankingListInfo = new RankingList();
    public OwnRankingListInfo GetOwnRankingListInfo;

    public void GetJsonInfo()
    {
        RankingList list = null;
        if (!string.IsNullOrEmpty(RankingService.ListJson))
            list = JsonUtility.FromJson<RankingList>(RankingService.ListJson);
        if (list == null)
            list = new RankingList();
        if (list.rankingLists == null)
            list.rankingLists = new List<RankingListInfo>();
        GetRankingListInfo = list;
    }

    public void GetOwnJsonInfo()
    {
        GetOwnRankingListInfo = null;
        if (!string.IsNullOrEmpty(RankingService.OwnJson))
            GetOwnRankingListInfo = JsonUtility.FromJson<OwnRankingListInfo>(RankingService.OwnJson);
    }
}
