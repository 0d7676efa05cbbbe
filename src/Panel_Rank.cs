/*
 * Shows a leaderboard whose rows come from
 * Tools_JsonUtility.instance.GetRankingListInfo.rankingLists, with a footer for the player's own
 * rank. Like the other panels, it is a lazily created singleton attached to the Page_Rank prefab.
 * Panel_RankBase.DoInit finds the child objects before this class wires its handlers. The list
 * view holds only row indices: DoShow passes 0..Count-1, OnInitItemEvent caches each row's child
 * components under string keys, and OnDisplayItemEvent turns an index back into an entry through
 * InitPlayer. The ranking data must therefore be loaded before the panel is shown and stay
 * unchanged while rows are displayed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Panel_Rank : Panel_RankBase
{
    private static Panel_Rank _inst;
    private static string UIPath { get { return "Page_Rank"; } }

    public static Panel_Rank inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath);
                _inst = go.AddComponent<Panel_Rank>();
            }
            return _inst;
        }
    }
    protected override void DoInit()
    {
        // Must run first, because Close, listView and the other fields are found there.
        base.DoInit();

        Close.OnClick = go =>
        {
            Hide();
        };

        listView.OnInitItemEvent = it =>
        {
            // These keys are the ones InitPlayer reads back. Renaming a key here without changing
            // it there breaks row display.
            it.AddCustomObj("highRank", it.transform.Find("bg/Sprite").GetComponent<UISprite>());
            it.AddCustomObj("lowRank", it.transform.Find("bg/Label").GetComponent<UILabel>());
            it.AddCustomObj("name", it.transform.Find("name").GetComponent<UILabel>());
            it.AddCustomObj("money", it.transform.Find("money/money").GetComponent<UILabel>());
            it.AddCustomObj("role", it.transform.Find("role/Sprite").GetComponent<Transform>());
            it.AddCustomObj("diy", it.transform.Find("role/DIY").GetComponent<UITexture>());
        };

        listView.OnDisplayItemEvent = (it, obj) =>
        {
            // obj is one of the int indices from listValue, and the row is renamed to that index,
            // e.g. "4" for the fifth entry.
            var n = UtilsObjectTransform.TransformObj<object, int>(obj);
            it.name = n.ToString();
            InitPlayer(it, n);
        };
    }

    private List<int> listValue;
    private bool isClose;
    protected override void DoShow()
    {
        // Title and content text are looked up from each LanguageComponent's key through
        // LanguageManager.
        SetText(Title.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Title.key));
        SetText(Content.gameObject.GetComponent<UILabel>(), SingerObject<LanguageManager>.inst.GetTxt(Content.key));
        InitMe();

        // A fresh index list is built on each showing. With 5 entries it is [0,1,2,3,4]; an empty
        // ranking gives an empty list.
        listValue = new List<int>();
        for (int i = 0; i < Tools_JsonUtility.instance.GetRankingListInfo.rankingLists.Count; i++)
        {
            listValue.Add(i);
        }
        listView.SetData(listValue);
    }

    protected override void ReLoad()
    {
        SingerObject<ResourcesMgr>.inst.Load<GameObject>(UIPath, false);
    }

    /// <summary>
    /// Starts as an empty object and is replaced by the server data only when InitMe finds that
    /// data complete.
    /// </summary>
    private OwnRankingListInfo myRank = new OwnRankingListInfo();
    private string url = "https://avatar.example/user2.jpg";
    private void InitPlayer(ListItem it, int id)
    {
        it.GetCustomObj<Transform>("role").gameObject.SetActive(true);
        // The branch follows the row position, not the no field. Rows 0 to 2 show a sprite named
        // from no (no "2" gives "ui_rank_2"), while later rows show no as plain text.
        if (id <= 2)
        {
            it.GetCustomObj<UISprite>("highRank").gameObject.SetActive(true);
            it.GetCustomObj<UILabel>("lowRank").gameObject.SetActive(false);
            SetSprite(it.GetCustomObj<UISprite>("highRank"), "ui_rank_" + Tools_JsonUtility.instance.GetRankingListInfo.rankingLists[id].no);
        }
        else
        {
            it.GetCustomObj<UISprite>("highRank").gameObject.SetActive(false);
            it.GetCustomObj<UILabel>("lowRank").gameObject.SetActive(true);
            SetText(it.GetCustomObj<UILabel>("lowRank"), Tools_JsonUtility.instance.GetRankingListInfo.rankingLists[id].no);
        }
        // Name and score text are shown as received; scorestr is not reformatted.
        SetText(it.GetCustomObj<UILabel>("name"), Tools_JsonUtility.instance.GetRankingListInfo.rankingLists[id].username);
        SetText(it.GetCustomObj<UILabel>("money"), Tools_JsonUtility.instance.GetRankingListInfo.rankingLists[id].scorestr);

        // Every row shows the default role sprite and hides the custom texture.
        it.GetCustomObj<Transform>("role").gameObject.SetActive(true);
        it.GetCustomObj<UITexture>("diy").gameObject.SetActive(false);
    }

    private void InitMe()
    {
        // The server result is used only when the object, its Data, Rank and ScoreStr are all
        // present and non-empty. If anything is missing, the local fallback below is used.
        if ((Tools_JsonUtility.instance.GetOwnRankingListInfo != null) && (Tools_JsonUtility.instance.GetOwnRankingListInfo.Data != null) && (!string.IsNullOrEmpty(Tools_JsonUtility.instance.GetOwnRankingListInfo.Data.Rank)) && (!string.IsNullOrEmpty(Tools_JsonUtility.instance.GetOwnRankingListInfo.Data.ScoreStr)))
        {
            myRank = Tools_JsonUtility.instance.GetOwnRankingListInfo;
            // Ranks above 1000 are capped for display: "37" shows 37, and "1500" shows "1000+".
            // Rank must be numeric, because Convert.ToInt32 throws FormatException on other text.
            SetText(PlayerRank, System.Convert.ToInt32(myRank.Data.Rank) <= 1000 ? myRank.Data.Rank : "1000+");
            SetText(Rank, System.Convert.ToInt32(myRank.Data.Rank) <= 1000 ? myRank.Data.Rank : "1000+");
            SetText(Money, myRank.Data.ScoreStr);
            // The own-avatar texture is hidden and the default sprite is shown.
            DIY.gameObject.SetActive(false);
            NoDIY.SetActive(true);
        }
        else
        {
            // Without server data, the player is shown as 1000+ with the local Money1 balance,
            // formatted by SLongUnitTransform.
            SetText(PlayerRank, "1000+");
            SetText(Rank, "1000+");
            SetText(Money, SingerObject<SLongUnitTransform>.inst.Transform(SingerObject<SLongMoneyMgr>.inst.GetMoney(SLongMoneyMgr.MoneyType.Money1)));
        }
    }
    private List<string> testUrl = new List<string>()
    {
        "https://avatar.example/user1.jpg",
        "https://avatar.example/user2.jpg",
        "https://avatar.example/user3.jpg",
        "https://avatar.example/user4.jpg",
        "https://avatar.example/user5.jpg",
        "https://avatar.example/user6.jpg"
    };
    private void Test()
    {
        myRank = new OwnRankingListInfo();
        myRank.Data = new OwnData();
        myRank.Data.Rank = "1";
        myRank.Data.ScoreStr = "9999";
    }

    /// <summary>
    /// The pause key hides the panel the same way the Close button does.
    /// </summary>
    public override void DoPauseKey()
    {
        Hide();
    }

        IEnumerator WebRequestLoad(string _url,ListItem _item)
        {
            if(!string.IsNullOrEmpty(_url))
            {
                byte[] picture = SingerObject<PictureCache>.inst.GetPicture(_url);
                
                Texture2D texture = new Texture2D(64 , 60);
                if(picture == null){
                    UnityWebRequest www=null;
                    try
                    {
                        www = UnityWebRequest.Get(_url);
                    }
                    catch (System.Exception)
                    {
                        Debug.LogError("头像加载失败");
                        yield break;
                    }
                   
                    yield return www.SendWebRequest();
                    if(www != null && string.IsNullOrEmpty(www.error))
                    {
                        texture.LoadImage(www.downloadHandler.data);
                        
                        SingerObject<PictureCache>.inst.Add(_url , www.downloadHandler.data);
                    }
                    www.Dispose();
                }
                else
                {
                    texture.LoadImage(picture);
                }
                
                _item.GetCustomObj<Transform>("role").gameObject.SetActive(false);
                _item.GetCustomObj<UITexture>("diy").gameObject.SetActive(true);
                
                _item.GetCustomObj<UITexture>("diy").mainTexture = texture;
            }
        }
        IEnumerator WebRequestLoadPlayer(string _url,UITexture _item)
        {
            if(!string.IsNullOrEmpty(_url))
            {
                byte[] picture = SingerObject<PictureCache>.inst.GetPicture(_url);
                
                Texture2D texture = new Texture2D(64 , 60);
                if(picture == null){

                    UnityWebRequest www = null;
                    try
                    {
                        www = UnityWebRequest.Get(_url);
                    }
                    catch (System.Exception)
                    {
                        Debug.LogError("头像加载失败");
                        yield break;
                    }

                    yield return www.SendWebRequest();
                    if(www != null && string.IsNullOrEmpty(www.error))
                    {
                        texture.LoadImage(www.downloadHandler.data);
                        SingerObject<PictureCache>.inst.Add(_url , www.downloadHandler.data);
                    }
                    www.Dispose();
                }
                else
                {
                    texture.LoadImage(picture);
                }

                _item.gameObject.SetActive(true);
                NoDIY.SetActive(false);
                _item.mainTexture = texture;
            }
        }
    private void TestRank()
    {
        Tools_JsonUtility.instance.GetRankingListInfo = new RankingList();

        RankingList rank = new RankingList();

        List<RankingListInfo> list = new List<RankingListInfo>();
        for (int i = 1; i < 6; i++)
        {
            list.Add(new RankingListInfo
            {
                no = i.ToString(),
                scorevalue = i.ToString(),
                picture = testUrl[i - 1]
            });
        }
        rank.rankingLists = list;
        Tools_JsonUtility.instance.GetRankingListInfo = rank;
    }
}
