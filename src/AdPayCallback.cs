/*
 * Receives payment results from Android on a persistent GameObject and passes a successful
 * payment's payload to one pending Action<string>. Instance stays null until the bridge's Init
 * adds this component.
 */
using UnityEngine;
using System;

public class AdPayCallback :MonoBehaviour
{   private Action<string> callback;
    private static AdPayCallback mInstance;
    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake()
    {
        Debug.Log ("+++AdPayCallback Awake: " );
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// handleResult 不能修改
    /// </summary>
    /// <param name="result">Result.</param>
    public void handleResult(string result)
    {

        Debug.Log ("+++AdPayCallback handleResult: "+result);
        if(!string.IsNullOrEmpty(result))
        {
            // The result is comma-separated, e.g. "1,3,gems": a first field of "1" means success,
            // and "gems" goes to the callback.
            string[] value = result.Split(',');
            if(value[0].Equals("1"))
            {

                Debug.Log ("+++AdPayCallback payid : "+value[1]);
                Debug.Log ("+++AdPayCallback payStr : "+value[2]);


                if (callback != null)
                {
                    callback.Invoke(value[2]);
                    // Cleared so that one purchase fires it only once.
                    callback = null;
                }


            }

        }

    }

    public void SetCallback(Action<string> action)
    {

        this.callback = action;
        if(Adunion4Unity.Instance.isDebug)
        {
            // In debug mode it fires at once with the string the last two-argument Pay stored.
            callback.Invoke(Adunion4Unity.Instance.debugPayStr);
        }
    }
}
