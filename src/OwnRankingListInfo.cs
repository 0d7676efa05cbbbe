/// <summary>
/// Serializable containers for a ranking reply: a status, a message, and one entry's rank, score
/// fields and picture, all as strings.
/// </summary>
[System.Serializable]
public class OwnRankingListInfo
{
    public string Status;
    public string Msg;
    public OwnData Data;
}

[System.Serializable]
public class OwnData
{
    public string Rank;
    public string ScoreWeight;
    public string ScoreValue;
    public string ScoreStr;
    public string Picture;
}
