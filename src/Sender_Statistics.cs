using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 联盟 数据处理
/// </summary>
public class Sender_Statistics : MonoBehaviour {
    public static Sender_Statistics instance;
    string AppsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
    Dictionary<string, string> CustomEvent = new Dictionary<string, string>();
    void Start () {
        instance = this;
#if UNITY_EDITOR
#else
        AppsFlyerInitialize();
#endif
    }
    public void RecordCustomEvent(string Event, float Times)
    {
        AppsFlyerRecordCustomEvent(Event, Times);
    }
    void AppsFlyerInitialize()
    {
    }

    public void AppsFlyerRecordCustomEvent(string Event, float Times)
    {
        CustomEvent[Event] = Times.ToString ();
    }


}
