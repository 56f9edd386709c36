/*
 * Checks what the bridge sends to the ad and pay SDKs by reading the log of Java calls and playing
 * frames. Before every test, the BridgeTest constructor finishes earlier work, resets shared state
 * and marks the log, so Calls holds only this test's calls. Answers from the SDKs wait in the
 * message queue until the next FrameLoop.Play, so tests play a frame before checking a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The bridge, its callbacks and the engine's state are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays out what an earlier test left queued and resets the stand-ins; the bridge starts once a run.
/// </summary>
public abstract class BridgeTest
{
    /// <summary>
    /// Class-name prefixes of the two SDKs as they appear in logged calls, each ending with the dot
    /// before the method name.
    /// </summary>
    protected const string Ad = "com.oldsdkcallnov.UnityCallOldNov.";
    protected const string PaySdk = "paycom.paynovold.PayCallOldNov.";
    /// <summary>
    /// The activity object prints as its class name, so calls that pass it log this text.
    /// </summary>
    protected const string Activity = "android.app.Activity";
    /// <summary>
    /// One shared instance, so isDebug and curIconName carry over between tests unless reset.
    /// </summary>
    protected readonly Adunion4Unity bridge = Adunion4Unity.Instance;
    readonly int firstCall;

    protected BridgeTest()
    {
        // A ten-second frame delivers any message still queued and resumes coroutines whose wait
        // ends within it, so their SDK calls fall before this test's mark.
        FrameLoop.Play(10);
        bridge.isDebug = false;
        AndroidJavaObject.payAnswersPaid = false;
        Input.touches = new Touch[0];
        PlayerPrefs.DeleteAll();
        // Taken after the flush, so calls made by leftover work are excluded from Calls.
        firstCall = AndroidJavaObject.calls.Count;
    }

    /// <summary>The calls that reached the SDKs during this test.</summary>
    protected List<string> Calls { get { return AndroidJavaObject.calls.Skip(firstCall).ToList(); } }
}

public class BridgeTests : BridgeTest
{
    [Fact]
    public void StartInitsBothSdksAndHostsTheCallbacks()
    {
        // Checked against the whole log, not Calls, because the bridge starts once a run and its
        // init calls may come before this test's mark.
        Assert.Contains(Ad + "init(" + Activity + ")", AndroidJavaObject.calls);
        Assert.Contains(Ad + "setHandleName(" + Activity + ", AdVedioCallBack)", AndroidJavaObject.calls);
        Assert.Contains(PaySdk + "onCreate(" + Activity + ")", AndroidJavaObject.calls);
        Assert.Contains(PaySdk + "setHandleName(PayCallback)", AndroidJavaObject.calls);
        Assert.Same(AdVedioCallBack.Instance, GameObject.all.Single(go => go.name == "AdVedioCallBack").GetComponents<AdVedioCallBack>().Single());
        Assert.Same(AdPayCallback.Instance, GameObject.all.Single(go => go.name == "PayCallback").GetComponents<AdPayCallback>().Single());
    }

    [Fact]
    public void FakeServerTimeCountsSecondsSince1970InLocalTime()
    {
        DateTimeOffset now = DateTimeOffset.Now;
        // Unix seconds plus the local UTC offset; at +02:00, 7200 is added. The ±2 s range allows
        // for the clock ticking between the two reads.
        long expected = now.ToUnixTimeSeconds() + (long)now.Offset.TotalSeconds;
        Assert.InRange(bridge.getFakeServerTime(), expected - 2, expected + 2);
    }

    [Fact]
    public void HideChildeByNameDeactivatesTheNamedOnesOnly()
    {
        GameObject root = new GameObject { name = "root" };
        GameObject a = new GameObject { name = "a" }, b = new GameObject { name = "b" }, c = new GameObject { name = "c" };
        a.transform.parent = root.transform;
        b.transform.parent = root.transform;
        c.transform.parent = a.transform;
        // root itself and its grandchild c are hidden, so matching covers the given object and
        // every level below it.
        bridge.HideChildeByName(root, new[] { "root", "c" });
        Assert.Equal(new[] { false, true, true, false }, new[] { root, a, b, c }.Select(go => go.activeSelf));
    }

    [Fact]
    public void FullScreenAdShowsOnlyAfterItsDelay()
    {
        bridge.ShowFullScreenAd("5");
        // After 0.2 s the ad is not yet shown; after another 0.1 s it is, so the delay ends within
        // that window.
        FrameLoop.Play(0.2f);
        Assert.DoesNotContain(Ad + "showFullAd(" + Activity + ", 5)", Calls);
        FrameLoop.Play(0.1f);
        Assert.Contains(Ad + "showFullAd(" + Activity + ", 5)", Calls);
        // showDelayOver leads to a full-screen ad of type 12 within the next 0.2 s frame.
        AdVedioCallBack.Instance.showDelayOver();
        FrameLoop.Play(0.2f);
        Assert.Equal(Ad + "showFullAd(" + Activity + ", 12)", Calls.Last());
    }

    [Fact]
    public void AdFreeSkipsFullScreenAds()
    {
        bridge.SetAdFree();
        bridge.ShowFullScreenAd("5");
        AdVedioCallBack.Instance.showDelayOver();
        FrameLoop.Play(1);
        Assert.Empty(Calls);
    }

    [Fact]
    public void VideoRewardRunsOnceWhenWatched()
    {
        int rewards = 0;
        bridge.ShowVideoAd("18");
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        Assert.Equal(0, rewards);
        // SetCallback can follow ShowVideoAd because the SDK's "1" answer is only delivered by
        // this frame; a later "1" adds no second reward.
        FrameLoop.Play(0);
        Assert.Equal(new[] { Ad + "showVideo(" + Activity + ", 18)" }, Calls);
        Assert.Equal(1, rewards);
        AdVedioCallBack.Instance.handleResult("1");
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void VideoResultOtherThanOneRewardsNothing()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        // Only "1" rewards: "0" and "" do nothing, and a non-numeric value throws FormatException.
        AdVedioCallBack.Instance.handleResult("0");
        AdVedioCallBack.Instance.handleResult("");
        Assert.Throws<FormatException>(() => AdVedioCallBack.Instance.handleResult("ok"));
        Assert.Equal(0, rewards);
    }

    [Fact]
    public void DebugVideoRewardsAtOnceWithoutTheSdk()
    {
        int rewards = 0;
        bridge.isDebug = true;
        bridge.ShowVideoAd("18");
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        FrameLoop.Play(0);
        Assert.Equal(1, rewards);
        Assert.Empty(Calls);
    }

    [Fact]
    public void PayRunsTheCallbackOnlyWhenPaidAndOnce()
    {
        List<string> paid = new List<string>();
        bridge.Pay(3, "gems");
        AdPayCallback.Instance.SetCallback(paid.Add);
        FrameLoop.Play(0);
        // payAnswersPaid is false, so the SDK answers "0,3,gems" and the callback does not run.
        Assert.Equal(PaySdk + "doCharge(3, gems)", Calls.Single());
        Assert.Empty(paid);
        AndroidJavaObject.payAnswersPaid = true;
        bridge.Pay(3, "gems");
        AdPayCallback.Instance.SetCallback(paid.Add);
        FrameLoop.Play(0);
        // The callback receives the third field, "gems", and a repeated answer adds nothing more.
        AdPayCallback.Instance.handleResult("1,3,gems");
        Assert.Equal(new[] { "gems" }, paid);
    }

    [Fact]
    public void DebugPayReplaysTheLastPayStr()
    {
        List<string> paid = new List<string>();
        bridge.Pay(4, "coins");
        bridge.isDebug = true;
        // With isDebug set, SetCallback runs at once with the last payStr, "coins", without any
        // frame.
        AdPayCallback.Instance.SetCallback(paid.Add);
        Assert.Equal(new[] { "coins" }, paid);
    }

    [Fact]
    public void DialogsAndShareReachTheAdSdk()
    {
        bridge.ExitGame();
        bridge.ShowToast("saved");
        bridge.Toast("hello");
        bridge.ShowVideoRewardDlg(50);
        bridge.FbShare();
        bridge.ShareFB();
        Assert.Equal(new[]
        {
            Ad + "showExitDialog(" + Activity + ", Are you sure exit game?)",
            Ad + "toast(saved)",
            Ad + "showAlertDialog(hello)",
            Ad + "showAlertDialog(Congratulations! Get a double rewards, Gold: 50)",
            Ad + "shareFb(" + Activity + ")",
            Ad + "shareFb(" + Activity + ")",
        }, Calls);
    }

    [Fact]
    public void VideoIconTouchIsCheckedOnlyWhileShown()
    {
        bridge.HiddenVideoIcon();
        Input.touches = new[] { new Touch { position = new Vector2(100, 100), phase = TouchPhase.Began } };
        Assert.False(bridge.CheckInVideoIconArea());
        bridge.ShowVideoIcon();
        // The box is x 70 to 296 and y 30 to 195, so (100, 100) lies inside and (10, 10) lies
        // outside. Only a Began touch counts.
        Assert.Equal(Ad + "showVideoIcon(doublereward_icon, 14, 70, 30, 226, 165, True)", Calls.Last());
        Assert.Equal("doublereward_icon", bridge.curIconName);
        Assert.True(bridge.CheckInVideoIconArea());
        Input.touches[0].phase = TouchPhase.Moved;
        Assert.False(bridge.CheckInVideoIconArea());
        Input.touches = new[] { new Touch { position = new Vector2(10, 10), phase = TouchPhase.Began } };
        Assert.False(bridge.CheckInVideoIconArea());
        Input.touches = new Touch[0];
        Assert.False(bridge.CheckInVideoIconArea());
        bridge.HiddenVideoIcon();
        Assert.Equal("", bridge.curIconName);
    }
}
