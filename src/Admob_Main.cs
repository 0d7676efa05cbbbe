/*
 * Provides the banner, interstitial and rewarded-video request and show entry points that
 * Admobs_Manager calls. It also reaches other code through a static instance reference, and it
 * logs an error when an ad leaves the application.
 */
using UnityEngine;
using System;

public class Admob_Main : MonoBehaviour
{

    public static Admob_Main instance;
    public static string OutputMessage { set { outputMessage = value; } }
    static string outputMessage = string.Empty;

    float deltaTime = 0.0f;
    public void Start()
    {
        // instance is set in Start, so code that runs in an earlier Awake sees it as null.
        instance = this;
    }
    public void RequestBanner()
    {

    }


    public void RequestInterstitial()
    {

    }


    public void RequestRewardBasedVideo()
    {

    }


    public void ShowInterstitial()
    {

    }
    public void ShowRewardBasedVideo()
    {

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        UnityEngine.Debug.LogError("HandleRewardBasedVideoLeftApplication event received");
    }
}
