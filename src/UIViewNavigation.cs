using UnityEngine;
using System;

/// <summary>
/// The game's views hang under this GameObject as children; the last active child is the view on top.
/// </summary>
public class UIViewNavigation : MonoBehaviour
{
    public static UIViewNavigation Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Hides the view on top; onHidden runs once it is hidden.
    /// </summary>
    public void HideTopView(object sender, Action onHidden)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject view = transform.GetChild(i).gameObject;
            if (view.activeSelf)
            {
                Debug.Log("+++ HideTopView: " + view.name);
                view.SetActive(false);
                break;
            }
        }
        if (onHidden != null)
            onHidden();
    }
}
