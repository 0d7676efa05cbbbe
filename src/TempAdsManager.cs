/*
 * Reports whether a rewarded video ad is loaded by asking Admobs_Manager.
 */
using UnityEngine;

/// <summary>
/// 上线1.2.0的代替AD管理器
/// 现在仅仅保留调用视频的IsReady方法
/// </summary>
public class TempAdsManager : SingerObject<TempAdsManager> {

	public bool IsReadyVideo(){
		return Admobs_Manager.instance.RewardBasedVideoIsLoaded();
	}
}
