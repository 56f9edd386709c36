/*
 * Lazy singleton that bridges Unity to two Android Java classes, one for ads and sharing and one
 * for payment, through static calls that mostly pass the current Unity activity. Constructing it
 * looks up both classes and the activity and initialises the native side. It also creates the
 * AdVedioCallBack and PayCallback GameObjects, whose names are registered with Java so results can
 * reach their handleResult methods. Ad methods skip the native call when the ad class is null;
 * full-screen ads are also skipped once ad-free is stored in PlayerPrefs. Video-icon visibility is
 * mirrored in isShowVideoIcon so per-frame touch checks can avoid native calls.
 */
using UnityEngine;
public class Adunion4Unity
{
    #region  字段
    readonly string AndroidAdClassName = "com.oldsdkcallnov.UnityCallOldNov";
    readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    readonly string AndroidPayClassName = "paycom.paynovold.PayCallOldNov";

    private static Adunion4Unity mInstance;
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    /// <summary>
    /// In debug mode ShowVideoAd returns without a native call, and both callback classes run a
    /// newly set callback at once.
    /// </summary>
    internal bool isDebug;


    /// <summary>
    /// The last payStr sent by Pay(int, string); AdPayCallback replays it in debug mode.
    /// </summary>
    internal string debugPayStr = "";
    /// <summary>
    /// Image name of the shown video icon, empty while hidden; the unlock handlers pass their
    /// progress step here through ShowVideoIcon.
    /// </summary>
    public string curIconName ="";
    #endregion
    #region 属性
    public static Adunion4Unity Instance
    {
        get
        {
            // Created on first access, which runs Init once and adds the two callback GameObjects.
            if (mInstance == null)
                mInstance = new Adunion4Unity();

            return mInstance;
        }
    }
    #endregion

    #region 方法
    public Adunion4Unity()
    {
        Init();
    }

    AndroidJavaObject mActivity;
    AndroidJavaObject mWindow;
    private void Init()
    {
        if (mAndroidAdClass == null)
        {
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName); 

        }

        if(mAndroidPayClass ==null)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);

        }
        if (mActivity == null)
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass(UnityPlayerName))
            {
                // currentActivity is the static activity field of Unity's player class, passed to
                // most ad calls.
                mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        // The ad SDK gets init and the pay SDK gets onCreate with the activity before any callback
        // GameObject is registered.
        if ((mAndroidAdClass != null) && (mActivity != null))
            mAndroidAdClass.CallStatic("init", mActivity);

        if((mAndroidPayClass != null) && (mActivity != null))
            mAndroidPayClass.CallStatic("onCreate", mActivity);

        //反射获取当前窗口或者Activity
        if (mWindow == null)
        {
            if (mActivity != null)
                mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }





        //声明 CallbackGameObject  这些脚本用于获取安卓端返回的数据。
        GameObject CallbackGameObject = new GameObject();
        // Java targets this GameObject name, so it must match the name given to setHandleName.
        // AddComponent runs Awake at once, which sets AdVedioCallBack.Instance.
        CallbackGameObject.name = "AdVedioCallBack";
        SetHandleName(CallbackGameObject.name);
        CallbackGameObject.AddComponent<AdVedioCallBack>();

        GameObject payCallbackGameObject = new GameObject();
        payCallbackGameObject.name = "PayCallback";
        if(mAndroidPayClass!=null)
        mAndroidPayClass.CallStatic("setHandleName", payCallbackGameObject.name);
        payCallbackGameObject.AddComponent<AdPayCallback>();

    }

    private void SetHandleName(string name)
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
        }
    }

    /// <summary>
    /// 【4.0足够强大，不再需要使用banner】
    /// </summary>
    public void ShowBanner(string position)
    {
    
    }

    /// <summary>
    /// 【4.0足够强大，不再需要使用banner】
    /// </summary>
    public void CloseBanner()
    {
        Debug.Log("+++ Close banner For init");
    }

    public void FbShare()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("+++ Share To Fb");
            mAndroidAdClass.CallStatic("shareFb",mActivity);
        }
    }
    public void SetAdFree()
    {
        Debug.Log("+++ Ads is free now");
        PlayerPrefs.SetInt("IS_ADS_FREE",1);
    }
    public void AndroidFullAd(string type)
    {
        // SetAdFree stores this flag in PlayerPrefs, so once it is 1, full-screen ads stay off
        // across sessions.
        if (PlayerPrefs.GetInt("IS_ADS_FREE", 0) ==1)
        {
            Debug.Log("+++ FullAd: " + type + " is Free");
            return;
        }
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd",mActivity,type);
        }

    }
    /// <summary>
    /// 全屏
    /// </summary>
    public void ShowFullScreenAd(string type)
    {
        // Routed through the persistent AdVedioCallBack so that a coroutine can wait 0.3 s before
        // AndroidFullAd runs.
        AdVedioCallBack.Instance.showDelayFull(type);
    }

    /// <summary>
    /// 视频广告
    /// </summary>
    public void ShowVideoAd(string type)
    {
        // Debug mode returns without showing anything; AdVedioCallBack.SetCallback then grants the
        // reward itself.
        if(isDebug)
        {
            Debug.Log("+++ [Debug]ShowVideoAd");

            return;
        }
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("+++ ShowVideoAd: " + type);


            mAndroidAdClass.CallStatic("showVideo", mActivity, type);
        }

    }

    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity,"Are you sure exit game?");
        }
    }





    public void Pay(int payid)
    {

        if (mAndroidPayClass != null)
        {
            
            Debug.Log("+++ pay id: " + payid);
            // This overload calls doCharge with just the id and leaves debugPayStr unchanged.
            mAndroidPayClass.CallStatic("doCharge",payid);
        }

    }

    public void Pay(int payid,string payStr)
    {

        if (mAndroidPayClass != null)
        {
        
            Debug.Log("+++ pay id: " + payid);

            debugPayStr = payStr;
            mAndroidPayClass.CallStatic("doCharge",payid,payStr);
        }

    }

    /// <summary>
    /// 展示一个轻量级的消息提示框
    /// </summary>
    /// <param name="s"></param>
    public void ShowToast(string s)
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("+++Show Tosat："+s);
            // Native "toast" takes no activity, unlike Toast below, which calls showAlertDialog.
            mAndroidAdClass.CallStatic("toast", s);
        }
    }


    public long getFakeServerTime()
    {
        System.DateTime defTime = new System.DateTime(1970, 1, 1);
        // DateTime.Now is local time and the epoch has unspecified kind, so the count includes the
        // local UTC offset, e.g. 3600 seconds more than Unix time at UTC+1.
        return (long)(System.DateTime.Now - defTime).TotalSeconds;
    }
    /// <summary>
    /// 直接调用提示框
    /// </summary>
    /// <param name="msg"></param>
    public void Toast(string msg)
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("+++ Show Toast:" + msg);
            mAndroidAdClass.CallStatic("showAlertDialog", msg);
        }
    }


    public void ShowVideoRewardDlg(int gold)
    {
        // For example, gold 50 gives "Congratulations! Get a double rewards, Gold: 50" through the
        // alert dialog.
        string msg = string.Format("Congratulations! Get a double rewards, Gold: {0}", gold);
        Toast(msg);
    }

    #region  showVideoIcon---声明了一个接口

    /// <summary>
    /// 在指定的位置显示视频广告图标---不好用
    /// </summary>
    /// <param name="imgName">原生播放的图片名称</param>
    /// <param name="position">显示位置</param>
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("++++ShowVideoIcon___");

            // The flag and the name are set only when the native call is made.
            isShowVideoIcon = true;
            curIconName = imgName;
            mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
        }
    }

    /// <summary>
    /// 隐藏视频广告图标
    /// </summary>
    public void HiddenVideoIcon()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("AndroidAdClass不为空");
            Debug.Log("++++++++++++++++HiddenVideoIcon");
            isShowVideoIcon = false;
            curIconName = "";
            mAndroidAdClass.CallStatic("hiddenVideoIcon");
        }
    }
    /// <summary>
    /// 显示视频广告点击Icon
    /// </summary>
    public void ShowVideoIcon()
    {
        // Default double-reward icon: image doublereward_icon, position "14", 226 by 165 at (70,
        // 30), animated.
        ShowVideoIcon("doublereward_icon", "14", 70, 30, 226, 165, true);
    }


    #region 在一个FrameTime检测 是否在Icon区域 --用于避免整个应用性能的消耗 【用于MainMenuViewController】
    bool isShowVideoIcon = false;

    /// <summary>
    /// 检测本帧第一次触摸是否落在视频广告图标区域
    /// </summary>
    /// <returns></returns>
    public bool CheckInVideoIconArea()
    {
        // Early exit while no icon is shown, so callers can run this every frame without a native
        // call.
        if (!isShowVideoIcon)
            return false;

        if (Input.touchCount > 0)
        {
            // Only the first touch is tested, and only in the frame it begins, so a held finger
            // counts once.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float x = Input.GetTouch(0).position.x;
                float y = Input.GetTouch(0).position.y;
                bool isInArea = false;


                if (mAndroidAdClass != null)
                {
                    Debug.Log("AndroidAdClass不为空");
                    // The position is in Unity screen pixels with the origin at bottom-left; Java
                    // decides whether it hits the icon.
                    isInArea = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
                }

                Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + isInArea);
                return isInArea;


            }
            return false;
        }
        return false;

    }
    #endregion


    #endregion
    /// <summary>
    /// 设置无任何实际意义，预留接口处理字符串
    /// </summary>
    /// <param name="stringIn"></param>
    /// <returns></returns>
    public string dealText(string stringIn)
    {
        Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringIn);

        // Returns the input unchanged and only logs it.
        return stringIn;
    }

    public void ShareFB()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ShareFB");
            mAndroidAdClass.CallStatic("shareFb"
                , mActivity);
        }
    }

    public void LogGOsChildsName(GameObject go)
    {
        Transform[] ts = go.GetComponentsInChildren<Transform>();
        string log = "+++ GameObject " + go.gameObject.name + " has childs as follow: ";
        foreach (Transform t in ts)
        {
            log+="\n"+ t.gameObject.name;

        }
        Debug.Log(log);
    }
    public void HideChildeByName(GameObject go, string[] names)
    {
        // GetComponentsInChildren includes go itself and, by default, only active objects, so go
        // can be deactivated too if its name is in names.
        Transform[] ts = go.GetComponentsInChildren<Transform>();
        string log = "+++ GameObject " + go.gameObject.name + " has childs as follow: ";
        foreach (Transform t in ts)
        {
        for(int i=0;i<names.Length;i++)
            if(names[i]==t.gameObject.name)
            {
                t.gameObject.SetActive(false);
                Debug.Log("+++ child ["+t.gameObject.name+"] has been deactivated");
            }
            // Every visited name is logged, deactivated or not. Children of a deactivated object
            // are still in ts and are still checked.
            log += "\n" + t.gameObject.name;

        }
        Debug.Log(log);
    }
    public void LogComponetsName(GameObject go)
    {
        // GetComponents<Component> also returns the Transform, so the list is never empty.
        Component[] ts = go.GetComponents<Component>();
        string log = "+++ GameObject " + go.gameObject.name + " has components as follow: ";
        foreach (Component t in ts)
        {
            log += "\n" + t.GetType();

        }

        Debug.Log(log);
    }

    public void plusLog(object obj)
    {
        Debug.Log("+++ "+ obj);
    }
    #endregion

}
