/*
 * Connects Unity code to static methods of the Android Activity's Java class for ads, payment,
 * exit and toasts. One persistent "sdkManager" GameObject holds the component. InitSDk creates it
 * at startup and caches the current Activity in the static ao, which every later call goes
 * through. Video and Pay store the caller's success and failure actions. The matching CallBack
 * methods are public and take one string, the shape Unity uses for messages sent from Java, and
 * they run whichever actions were stored last. Exceptions from the ad, pay and exit calls are
 * caught, so a failing Java call does not stop the game.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SDKManager : MonoBehaviour
{

    private static SDKManager instance;
    private static object _lock = new object();

    public static SDKManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops a thread that waited on the lock from creating a second
            // manager.
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        // An existing object with this name is reused before a new one is made;
                        // only a newly created object is marked to survive scene loads.
                        GameObject temp = GameObject.Find("sdkManager");
                        if (temp == null)
                        {
                            temp = new GameObject("sdkManager");
                            instance = temp.AddComponent<SDKManager>();
                            DontDestroyOnLoad(temp);
                        }
                        else
                        {
                            instance = temp.GetComponent<SDKManager>();
                        }
                    }
                }
            }
            return instance;
        }
    }
    protected static AndroidJavaObject ao;
    private Action VideoSuccessAction = null;
    private Action VideoFailourAction = null;
    private Action PaySuccessAction = null;
    private Action PayFailourAction = null;
    /// <summary>
    /// Unity runs this static method once at startup without any scene object; reading Instance
    /// here creates the manager before ao is cached.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void InitSDk()
    {
        Debug.Log("初始化SDK成功");
        var temp = Instance;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // ao is the current Activity, so each ao.CallStatic below invokes a static method on
            // that Activity's Java class.
            ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    private bool IsShowBanner = true;

    internal bool CanShowVideoAd = true;
    public void LateUpdate()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
        {
            // In Unity on Android, the back key arrives as KeyCode.Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                try
                {
                    ao.CallStatic("exitMyGame");
                }
                catch (Exception e)
                {

                }
            }
        }
        // While the banner is meant to be hidden, the hide request is sent again every frame until
        // Banner(true) clears the flag.
        if (IsShowBanner == false)
        {
            Banner(false);
        }
    }
    public void VideoSuccessCallBack(string msg)
    {
        if (VideoSuccessAction != null)
        {
            VideoSuccessAction();
        }
    }
    public void VideoFailourCallBack(string msg)
    {
        if (VideoFailourAction != null)
        {
            VideoFailourAction();
        }
    }
    public void PaySuccessCallBack(string msg)
    {
        if (PaySuccessAction != null)
        {
            PaySuccessAction();
        }
    }
    public void PayFailourCallBack(string msg)
    {
        // The purchase loading UI is hidden on failure even when no failure action is stored; the
        // success path does not hide it.
        UI_Purchase_Loading.inst.Hide();
        if (PayFailourAction != null)
        {
            PayFailourAction();
        }
    }
    public void QuitCallBack(string msg)
    {
        UnityEngine.Application.Quit();
    }

    bool IsDoubleClick = false;
    void ResetDoubleClick()
    {
        IsDoubleClick = false;
    }

    /// <summary>
    /// 首页下方的条形广告
    /// </summary>
    public void Banner(bool active)
    {
        // The flag is set before the Java call, so LateUpdate follows the requested state even if
        // the call throws.
        IsShowBanner = active;
        try
        {
            ao.CallStatic("showBannerAd", active);
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// 下面切换场景的时候调用插屏
    /// </summary>
    public void Inter()
    {
        try
        {
            ao.CallStatic("showInterAd");
        }
        catch (Exception e)
        {
        }
    }
    /// <summary>
    /// 传入一个参数 不穿参数默认1
    /// 0：商店最下方的
    /// 1：商店最上方的
    /// 2: 游戏左下角的
    /// 3: 游戏右下角的
    /// </summary>
    public void Native(int index = 1)
    {
        try
        {
            ao.CallStatic("showNativeAd", index);
        }
        catch (Exception e)
        {
        }
    }
    public void Video(Action Success, Action Failour)
    {
        // Each request replaces the previous pair of actions, so only the latest request's
        // callbacks run.
        VideoSuccessAction = null;
        VideoSuccessAction = Success;
        VideoFailourAction = null;
        VideoFailourAction = Failour;
        try
        {
            ao.CallStatic("showVideoAd");
        }
        catch (Exception e)
        {
            // If the Java call throws, the toast is shown and the failure action runs at once,
            // receiving the exception message.
            showAsToast("暂无视频广告");
            VideoFailourCallBack(e.Message);
        }
    }

    public void Pay(Action Success, Action Failour)
    {
        PaySuccessAction = null;
        PaySuccessAction = Success;
        PayFailourAction = null;
        PayFailourAction = Failour;
        try
        {
            ao.CallStatic("doPay");
        }
        catch (Exception e)
        {
            // Unlike Video, a throwing pay call only shows the toast and does not run the stored
            // failure action.
            showAsToast("购买功能未完成，暂时无法支付");
        }
    }
    /// <summary>
    /// 主线程弹出提示
    /// </summary>
    public void showAsToast(string text, AndroidJavaObject activity = null)
    {

        // With no activity passed, the current Activity is looked up again instead of using the
        // cached ao.
        if (activity == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }


        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
        // Android toasts must be created on the UI thread, so runOnUiThread posts this lambda
        // there; the text is wrapped in a java.lang.String to match makeText's CharSequence
        // parameter.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", text);
            Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }
}
