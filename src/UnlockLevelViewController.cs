using UnityEngine;

/// <summary>
/// The view that offers a locked earth level for a watched video.
/// </summary>
public class UnlockLevelViewController : MonoBehaviour
{
    public static UnlockLevelViewController m_Instant;
    public int level;

    void Awake()
    {
        m_Instant = this;
    }

    public void HandleVideoWatchedWithSuccessEvent1()
    {
        Debug.Log("+++ Level unlocked by video: " + level);
        PlayerPrefs.SetInt("EarthLevel" + level, 1);
    }
}
