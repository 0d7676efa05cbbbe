/*
 * Looks up the rank panel's child objects by hierarchy path and stores them in public fields for
 * Panel_Rank, whose DoInit calls this first. Each path must match the prefab. Find returns null
 * for a missing child, and the following GetComponent or gameObject access then throws, stopping
 * initialisation.
 */
using UnityEngine;

public class Panel_RankBase : Window
{
    public GameObject Shadow2;
    public TweenPosition Tp;
    public LanguageComponent Title;
    public ButtonState Close;
    public UILabel PlayerRank;
    public LanguageComponent Content;
    public ListView listView;
    public UILabel Rank;
    public GameObject NoDIY;
    public UITexture DIY;
    public UILabel Money;

    protected override void DoInit()
    {
        Shadow2 = transform.Find("Shadow2").gameObject;
        Tp = transform.Find("GameObject").GetComponent<TweenPosition>();
        Title = transform.Find("GameObject/BG/Sprite/Title").GetComponent<LanguageComponent>();
        Close = transform.Find("GameObject/BG/Close").GetComponent<ButtonState>();
        PlayerRank = transform.Find("GameObject/BG/Sprite (2)/Sprite/Label").GetComponent<UILabel>();
        Content = transform.Find("GameObject/BG/Content").GetComponent<LanguageComponent>();
        listView = transform.Find("GameObject/listView").GetComponent<ListView>();
        Rank = transform.Find("GameObject/Player/rank").GetComponent<UILabel>();
        // NoDIY is the default role sprite and DIY the custom avatar texture; Panel_Rank.InitMe
        // shows one and hides the other.
        NoDIY = transform.Find("GameObject/Player/role/Sprite").gameObject;
        DIY = transform.Find("GameObject/Player/role/DIY").GetComponent<UITexture>();
        Money = transform.Find("GameObject/Player/money/money").GetComponent<UILabel>();
    }
}
