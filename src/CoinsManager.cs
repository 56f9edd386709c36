/*
 * Adds awarded coins to a total kept under the PlayerPrefs key "Coins", reached through one
 * instance made on first use.
 */
using UnityEngine;

/// <summary>
/// The player's coins, kept in PlayerPrefs.
/// </summary>
public class CoinsManager
{
    private static CoinsManager mInstance;

    public static CoinsManager Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new CoinsManager();

            return mInstance;
        }
    }

    public void addcoins(int count)
    {
        // An unset key counts as 0, so a first award of 2 stores 2.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + count);
        Debug.Log("+++ Coins: " + PlayerPrefs.GetInt("Coins"));
    }
}
