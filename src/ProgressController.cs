using UnityEngine;

/// <summary>
/// The player's progress through the earth levels; level n is saved as "EarthLevel" + n, 1 once
/// unlocked.
/// </summary>
public class ProgressController
{
    public const int EarthLevelCount = 20;
    private static readonly bool[] earthLevels = new bool[EarthLevelCount];

    public static void UnlockAllEarthLevels()
    {
        for (int i = 0; i < EarthLevelCount; i++)
            earthLevels[i] = true;
    }

    public static void SaveBridgeInPlayerPrefs()
    {
        for (int i = 0; i < EarthLevelCount; i++)
            if (earthLevels[i])
                PlayerPrefs.SetInt("EarthLevel" + (i + 1), 1);
    }
}
