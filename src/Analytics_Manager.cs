/*
 * Singleton listing analytics event kinds; SendAnalytics takes an event type and an integer value.
 */
using UnityEngine;
public class Analytics_Manager : SingerObject<Analytics_Manager>
{
	public enum AnalyticsType
	{
		Install, 
		EnterApp, 
		ClickBanner,
		ClickVideo, 
		Score, 
		GameTime, 
		GameTimes,
		StopTimes,
	}

	public void SendAnalytics(AnalyticsType type, int value)
	{
	}
}
