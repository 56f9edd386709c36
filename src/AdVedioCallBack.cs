/*
 * Receives rewarded-video results from Android on a persistent GameObject and runs one pending
 * Action when a result of 1 arrives. It also holds handlers that grant cash and step the ten-video
 * unlock chains. Unlock progress lives in PlayerPrefs strings such as "unlockspace3": each handler
 * reads the stored step, shows a toast and advances one step, granting the unlock at step 10.
 * Full-screen ads are delayed here by coroutine, because the plain Adunion4Unity bridge has no
 * MonoBehaviour to run one.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdVedioCallBack :MonoBehaviour
{
    /// <summary>
    /// 定义一个Action
    /// </summary>
    private Action callback;

    /// <summary>
    /// 定义一个静态的AdVedioCallBack
    /// </summary>
    private static AdVedioCallBack mInstance;

    #region 属性
    /// <summary>
    /// 定义一个公共的静态 AdVedioCallBack
    /// </summary>
    /// <value>The instance.</value>
    public static AdVedioCallBack Instance
    {
        get
        {
            // The live component is the one the bridge's Init adds; its Awake sets mInstance.
            if (mInstance == null)
                _ = Adunion4Unity.Instance;

            return mInstance;
        }
    }
    #endregion







    /// <summary>
    /// Seconds to wait before a requested full-screen ad, and before the type "12" ad from
    /// showDelayOver, is requested from Android.
    /// </summary>
    private float normalDelay = 0.3f;
    private float overDelay = 0.2f;
    IEnumerator delayNomal(string index)
    {
        Debug.Log("+++ Ready To Show Nomal Delay");
        yield return new WaitForSeconds(normalDelay);
        Adunion4Unity.Instance.AndroidFullAd(index);

    }

    IEnumerator delayOver()
    {
        Debug.Log("+++ Ready To Show Over Delay");
        yield return new WaitForSeconds(overDelay);
        Adunion4Unity.Instance.AndroidFullAd("12");

    }



    /// <summary>
    /// 整个游戏展示延时全屏的接口。
    /// </summary>
    /// <param name="index">Index.</param>
    public void showDelayFull(string index)
    {
        // Started by name, so the coroutine takes index as its single argument; ShowFullScreenAd
        // reaches Android through here 0.3 s later.
        StartCoroutine("delayNomal",index);
    }

    public void showDelayOver()
    {
        StartCoroutine("delayOver");

    }

    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVedioCallBack handleResult: "+result);
        if(!string.IsNullOrEmpty(result))
        {
            // int.Parse throws on a non-numeric result. Only 1 runs the callback, which is then
            // cleared so it fires once.
            int value=int.Parse(result);
            if(value==1)
            {
                Debug.Log("+++AdVedioCallBack");

                if (callback != null)
                {
                    callback.Invoke();
                    callback = null;
                }

            }

        }

    }

    bool isPause=false;
    float timeAtPauseStart;
    public void startPauseTimer()
    {
        Debug.Log("+++ 点击暂停按钮PauseAd Timer Started!");

        MyAdvertisementManager.OnShowInnerAds(5);

        // realtimeSinceStartup keeps counting while Time.timeScale is 0, so elapsed pause time is
        // still measured.
        this.timeAtPauseStart = Time.realtimeSinceStartup;
        this.isPause = true;
    }

    public void stopPauseTimer()
    {
        Debug.Log("+++ PauseAd Timer Stoped!");
        this.isPause = false;
    }

    public void SetCallback(Action action)
    {

        this.callback = action;
        // In debug mode the reward is granted at once; ShowVideoAd returns early in that mode, so
        // no native video plays.
        if(Adunion4Unity.Instance.isDebug)
        {
            Debug.Log("+++ [Debug]VideoAd callback");
            callback.Invoke();
        }
    }




    #region  for java call unity
    public void extraVideoCallback()
    {
    }

    public void cash200Callback()
    {
        string msg = "congratulate on getting 200 cash！" ;
        Adunion4Unity.Instance.Toast(msg);
        CoinsManager.Instance.addcoins(2);
        Adunion4Unity.Instance.HiddenVideoIcon();
    }
    public void spaceCallback()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        // Step 10 grants the space world: the count is pinned at 10, INAPP_SpaceWorld is passed to
        // IAPManager's purchase-success handler, then backSpaceDiolog resets the icons and hides
        // the top view.
        if (PlayerPrefs.GetString("unlockspace")=="unlockspace10")
        {
            string msg = "congratulate on getting the " + "SPACE WORLD" +  " unlocked！";
            Adunion4Unity.Instance.Toast(msg);
            PlayerPrefs.SetInt("unlockspaceTimes", 10);
             IAPManager.Instance.HandlePurchaseSuccessful("INAPP_SpaceWorld","0");
            backSpaceDiolog();
            return;
        }
        for(int i=0;i<10;i++)
        {
            string s = "unlockspace"+i.ToString();
            string k = "unlockspace" + (i+1).ToString();
        
            // The stored step defaults to unlockspace1. For example, at unlockspace1, i is 1: the
            // toast reads "watch  9 more videos", the step becomes unlockspace2, and the icon is
            // shown again with that name as its image.
            if(s==PlayerPrefs.GetString("unlockspace","unlockspace1"))
            {

            Debug.Log("++++++++++space a="+s);
            Debug.Log("++++++++++space b="+k);
            string str ="You need to watch  more videos to unlock"+" SPACE"+".";
            string index = (10 - i).ToString() + " ";
            // LastIndexOf('m') lands on "more", the only lowercase m, so the count goes just
            // before it.
            string msg = str.Insert(str.LastIndexOf('m'), index);
            Adunion4Unity.Instance.Toast(msg);
                PlayerPrefs.SetString("unlockspace", k);
                Adunion4Unity.Instance.ShowVideoIcon(PlayerPrefs.GetString("unlockspace"), "14", 100, 100,291,166, true);
                return;
            }


        }

    }

        public void UnlockLevelVideo()
    {
        Adunion4Unity.Instance.ShowVideoAd("18");
        // Stores the reward action for handleResult; in debug mode SetCallback runs it
        // immediately.
        Instance.SetCallback(() => UnlockLevelViewController.m_Instant.HandleVideoWatchedWithSuccessEvent1());
    }

    public void lockAlleCallback()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
        // Step 10 unlocks every Earth level, saves progress and reloads the menu scene.
        if (PlayerPrefs.GetString("UnlockAll")=="UnlockAll10")
        {
            string msg = "congratulate on getting the " + "all map " + "unlocked！";
            Adunion4Unity.Instance.Toast(msg);
            PlayerPrefs.SetInt("UnlockAlltimes", 10);

            ProgressController.UnlockAllEarthLevels();
            ProgressController.SaveBridgeInPlayerPrefs();
            Loading.LoadScene("menu");
            return;
        }
        for(int i=0;i<10;i++)
        {
            string s = "UnlockAll"+i.ToString();
            string k = "UnlockAll" + (i+1).ToString();
        
            if(s==PlayerPrefs.GetString("UnlockAll","UnlockAll1"))
            {

            Debug.Log("++++++++++a="+s);
            Debug.Log("++++++++++b="+k);
            string str ="You need to watch  more videos to unlock"+" all map"+".";
            string index = (10 - i).ToString() + " ";
            // IndexOf('m') finds the first m, in "more". For example, step UnlockAll3 inserts "7 "
            // there and stores UnlockAll4.
            string msg = str.Insert(str.IndexOf('m'), index);
            Adunion4Unity.Instance.Toast(msg);
                PlayerPrefs.SetString("UnlockAll", k);
                Adunion4Unity.Instance.ShowVideoIcon(PlayerPrefs.GetString("UnlockAll"), "14", 70, 100,291,166, true);
                return;
            }


        }
    }

    #endregion


    #region 进入首页标题和背景增加视频显示

    public void backSpaceDiolog()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();

        Debug.Log("+++ OLD SpaceShopViewController HandleBackTouchUpInside ShowVideoIcon3" + Application.loadedLevelName);
        // The unlock-all icon comes back only while unlock-all is unfinished (UnlockAlltimes not
        // 10), isUlock is 0 and NormalMode is 1.
        if (PlayerPrefs.GetInt("UnlockAlltimes", 1) != 10 && PlayerPrefs.GetInt("isUlock", 0) == 0&& PlayerPrefs.GetInt("NormalMode", 0) == 1)
            Adunion4Unity.Instance.ShowVideoIcon(PlayerPrefs.GetString("UnlockAll", "UnlockAll1"), "14", 70, 100, 291, 166, true);

        // Checked after the show, so a pending HomeHide flag overrides it and is then consumed.
        if (PlayerPrefs.GetInt("HomeHide", 0) == 1)
        {
            Adunion4Unity.Instance.HiddenVideoIcon();

            PlayerPrefs.SetInt("HomeHide", 0);
        }
        UIViewNavigation.Instance.HideTopView(null, null);
    }
    #endregion






}
