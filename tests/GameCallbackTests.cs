/*
 * Runs the game's reward handlers by queuing messages for the GameObject "AdVedioCallBack" and
 * playing a frame. It then reads PlayerPrefs, the SDK call log and which views are active. The
 * constructor puts menu and then dialog under a new UIViewNavigation, so dialog is the top view
 * that handlers may hide.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's rewards, run by the calls that the SDK sends to the GameObject "AdVedioCallBack".
/// </summary>
public class GameCallbackTests : BridgeTest
{
    readonly GameObject menu = new GameObject { name = "menu" };
    readonly GameObject dialog = new GameObject { name = "dialog" };

    /// <summary>
    /// The order of parenting matters: dialog, added last, is the last active child and so the top
    /// view.
    /// </summary>
    public GameCallbackTests()
    {
        Transform navigation = new GameObject().AddComponent<UIViewNavigation>().transform;
        menu.transform.parent = navigation;
        dialog.transform.parent = navigation;
    }

    /// <summary>
    /// A zero-length frame runs the handler before Send returns; any SDK answer it prompts waits
    /// for the following frame.
    /// </summary>
    static void Send(string methodName)
    {
        FrameLoop.SendMessage("AdVedioCallBack", methodName, "");
        FrameLoop.Play(0);
    }

    [Fact]
    public void PauseShowsTheInnerAdAfterTheDelay()
    {
        Send("startPauseTimer");
        // The pause timer shows full-screen ad type 5 after a wait that ends within 0.3 s.
        FrameLoop.Play(0.3f);
        Assert.Equal(Ad + "showFullAd(" + Activity + ", 5)", Calls.Last());
    }

    [Fact]
    public void Cash200AddsCoinsAndHidesTheIcon()
    {
        Send("cash200Callback");
        // Prefs start empty, so the 2 coins added are the whole total.
        Assert.Equal(2, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(new[] { Ad + "showAlertDialog(congratulate on getting 200 cash！)", Ad + "hiddenVideoIcon()" }, Calls);
    }

    [Fact]
    public void TenthSpaceVideoUnlocksSpace()
    {
        // Each of the first nine calls shows how many videos are left and advances the icon; the
        // first shows 9 left and icon "unlockspace2".
        for (int left = 9; left > 0; left--)
        {
            Send("spaceCallback");
            Assert.Contains(Ad + "showAlertDialog(You need to watch  " + left + " more videos to unlock SPACE.)", Calls);
            Assert.Equal("unlockspace" + (11 - left), bridge.curIconName);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("INAPP_SpaceWorld"));
        Send("spaceCallback");
        Assert.Equal(1, PlayerPrefs.GetInt("INAPP_SpaceWorld"));
        Assert.Equal(10, PlayerPrefs.GetInt("unlockspaceTimes"));
        // Only the top view, dialog, is hidden; menu stays active.
        Assert.False(dialog.activeSelf);
        Assert.True(menu.activeSelf);
    }

    [Fact]
    public void TenthUnlockAllVideoUnlocksEveryEarthLevel()
    {
        for (int left = 9; left > 0; left--)
        {
            Send("lockAlleCallback");
            Assert.Contains(Ad + "showAlertDialog(You need to watch  " + left + " more videos to unlock all map.)", Calls);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("EarthLevel1"));
        Send("lockAlleCallback");
        // The tenth call unlocks every one of the 20 levels, counts 10 and loads the scene "menu".
        Assert.All(Enumerable.Range(1, ProgressController.EarthLevelCount), n => Assert.Equal(1, PlayerPrefs.GetInt("EarthLevel" + n)));
        Assert.Equal(10, PlayerPrefs.GetInt("UnlockAlltimes"));
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void WatchedVideoUnlocksTheOfferedLevel()
    {
        // level is set after Awake has already registered the controller.
        new GameObject().AddComponent<UnlockLevelViewController>().level = 3;
        Send("UnlockLevelVideo");
        Assert.Equal(Ad + "showVideo(" + Activity + ", 18)", Calls.Single());
        Assert.Equal(0, PlayerPrefs.GetInt("EarthLevel3"));
        // The level is unlocked only once this frame delivers the SDK's answer to showVideo.
        FrameLoop.Play(0);
        Assert.Equal(1, PlayerPrefs.GetInt("EarthLevel3"));
    }

    [Fact]
    public void BackFromSpaceShowsUnlockAllIconOnlyWhenItApplies()
    {
        // Each case starts from NormalMode 1 and overrides one key; "UnlockAll1" appears only when
        // none of the checked keys blocks it.
        string IconAfterBack(string key, int value)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("NormalMode", 1);
            PlayerPrefs.SetInt(key, value);
            Send("backSpaceDiolog");
            return bridge.curIconName;
        }
        Assert.Equal("UnlockAll1", IconAfterBack("isUlock", 0));
        Assert.False(dialog.activeSelf);
        Assert.Equal("", IconAfterBack("NormalMode", 0));
        Assert.Equal("", IconAfterBack("isUlock", 1));
        Assert.Equal("", IconAfterBack("UnlockAlltimes", 10));
        Assert.Equal("", IconAfterBack("HomeHide", 1));
        // HomeHide blocks the icon once and is cleared to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("HomeHide"));
    }
}
