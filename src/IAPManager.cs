using UnityEngine;

/// <summary>
/// The game's in-app products; a finished purchase is kept in PlayerPrefs under the product's id.
/// </summary>
public class IAPManager
{
    private static IAPManager mInstance;

    public static IAPManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new IAPManager();

            return mInstance;
        }
    }

    public void HandlePurchaseSuccessful(string productId, string orderId)
    {
        Debug.Log("+++ Purchase successful: " + productId + " order: " + orderId);
        PlayerPrefs.SetInt(productId, 1);
    }
}
