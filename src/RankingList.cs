/*
 * Serializable containers for a ranking list: a wrapper holding a list of entries, with every
 * field, scores and flags included, kept as a string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RankingList
{
    public List<RankingListInfo> rankingLists = new List<RankingListInfo>();
}

[Serializable]
public class RankingListInfo
{
    public string UID;
    public string no;
    public string username;
    public string picture;
    public string fbuid;
    public string scorestr;
    public string scorevalue;
    public string scoreweight;
    public string isself;
    public string iscurrent;
}
