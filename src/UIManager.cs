/*
 * Sets up the interface root once and records the screen size in design units. Init loads the root
 * object, keeps it across scene loads, gives the windows and message containers to the window
 * manager, then derives ScreenWidth and ScreenHeight from the root's fixed design size and passes
 * the root to the transform manager. GetUICamera and the size helpers read root, so Init must run
 * first.
 */
using System;
using UnityEngine;
public class UIManager : SingerObject<UIManager>
{

    public enum DepthType
    {
        // 场景
        Scenes = 0, 
        // 窗口起始层级
        Windows = 100,
        // Loading 唯一
        Loading = 100000,
        // 消息
        Message = 200000,
        // 顶级层级
        Top = 300000
    }

    private UIRoot root;
    private Camera cam;

    public int ScreenWidth;
    public int ScreenHeight;
    public GameObject messageParent;

    public UIManager() { }

    public void Init()
    {
        // Repeated calls return here, so the root is loaded only once.
        if (root != null)
            return;
        
        root = ResourcesMgr.inst.Load<UIRoot>("UI/UIEngine");
        UnityEngine.Object.DontDestroyOnLoad(root);
        WindowManager.inst.StartDepth = (int)DepthType.Windows;
        WindowManager.inst.parent = root.transform.Find("windows").gameObject;
        messageParent = root.transform.Find("message").gameObject;
        UnityEngine.Object.DontDestroyOnLoad(root);

        ScreenWidth = GetScreenWidth();
        ScreenHeight = GetScreenHeight();

        WindowTransformManager.inst.Init(root);
       
        
    }

    public Camera GetUICamera()
    {
        if (cam == null)
        {
            cam = root.GetComponentInChildren<Camera>();
        }

        return cam;
    }
    private int GetScreenWidth()
    {
        // A screen wider than the design aspect keeps the design height and scales the width:
        // design 720x1280 on a 1440x1920 screen gives 1280*1440/1920 = 960.
        if (((float)Screen.width) / Screen.height > ((float)root.manualWidth) / root.manualHeight)
        {
            return (int)(((float)(root.manualHeight * Screen.width) )/ Screen.height);
        }
        else
        {
            return root.manualWidth;
        }
    }

    private int GetScreenHeight()
    {
        if (((float)Screen.width) / Screen.height > ((float)root.manualWidth) / root.manualHeight)
        {
            return root.manualHeight;
        }
        else
        {
            return (int)(root.manualWidth / (((float)Screen.width) / Screen.height));
        }
    }
}
