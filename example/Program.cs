// The host's part, as the engine would play it: starts the bridge, runs the game's main calls and
// plays frames between them. The stand-ins print each call that reaches the SDKs and each answer.
using System;
using UnityEngine;

Adunion4Unity ads = Adunion4Unity.Instance;

Console.WriteLine("== full-screen ad, shown after its delay");
ads.ShowFullScreenAd("5");
FrameLoop.Play(0.5f);

Console.WriteLine("== rewarded video");
ads.ShowVideoAd("18");
AdVedioCallBack.Instance.SetCallback(() => CoinsManager.Instance.addcoins(2));
FrameLoop.Play(0.1f);

Console.WriteLine("== pay");
ads.Pay(3, "gems_100");
AdPayCallback.Instance.SetCallback(payStr => Console.WriteLine("paid: " + payStr));
FrameLoop.Play(0.1f);
Console.WriteLine("The pay came back unpaid: nothing was granted.");
