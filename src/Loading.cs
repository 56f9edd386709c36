using UnityEngine;

/// <summary>
/// Loads the game's scenes.
/// </summary>
public class Loading
{
    public static void LoadScene(string sceneName)
    {
        Debug.Log("+++ LoadScene: " + sceneName);
        Application.LoadLevel(sceneName);
    }
}
