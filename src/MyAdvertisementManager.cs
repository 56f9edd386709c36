using UnityEngine;

/// <summary>
/// The game's in-game ads; each type is a full-screen ad shown through the bridge.
/// </summary>
public class MyAdvertisementManager
{
    public static void OnShowInnerAds(int type)
    {
        Debug.Log("+++ OnShowInnerAds: " + type);
        Adunion4Unity.Instance.ShowFullScreenAd(type.ToString());
    }
}
