/*
 * Scene singleton that passes ad requests to its assigned Admob_Main, and for rewarded video to
 * Vungle_Main as well. RewardBasedVideoIsLoaded always reports true.
 */
using UnityEngine;
using System;
public class Admobs_Manager : MonoBehaviour
{
    public static Admobs_Manager instance;

    public Admob_Main admob_Main;
    public Vungle_Main vungle_Main;

    void Awake()
    {
        instance = this;
    }



    public bool RewardBasedVideoIsLoaded()
    {
        return true;
    }

    public void RequestRewardBasedVideo()
    {
        admob_Main.RequestRewardBasedVideo();
        vungle_Main.onLoadPlacement3();

    }
    int count=0;
    public static bool IsOdd(int n)
    {
        // Tests the lowest bit: 3 & 1 is 1, which gives true, and 4 & 1 is 0, which gives false.
        // In two's complement, negative odd numbers also give true.
        return Convert.ToBoolean(n & 1);
    }

    public void ShowRewardBasedVideo()
    {
        // Only counts the calls.
        count++;
    }

    public void RequestInterstitial()
    {
        admob_Main.RequestInterstitial();
    }
    public void ShowInterstitial()
    {
        admob_Main.ShowInterstitial();
    }
}
