// Stand-in for the InMobi Android ad SDK: a test interstitial whose state is "READY" from the frame after loadInterstitial on ("INIT" before; InMobiAndroidManager.onInterstitialLoadedEvent); shown, it reports onShowInterstitialScreenEvent, then on a later frame onInterstitialInteractionEvent (if AdTest.ClickNext) and onDismissInterstitialScreenEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InMobiAndroid
{
    static bool ready;

    public static void init(string appId, object location) => Debug.Log("InMobi: started (app " + appId + ")");

    public static void loadInterstitial(string appId) => AdStandIn.Later(() => { ready = true; InMobiAndroidManager.Loaded(); });

    public static string getInterstitialState() => ready ? "READY" : "INIT";

    public static void showInterstitial()
    {
        if (ready) AdStandIn.Show("InMobi interstitial", InMobiAndroidManager.Shown, InMobiAndroidManager.Clicked, InMobiAndroidManager.Dismissed);
        else Debug.Log("InMobi interstitial: not loaded");
    }
}

public static class InMobiAndroidManager
{
    public static event Action onInterstitialLoadedEvent;
    public static event Action onShowInterstitialScreenEvent;
    public static event Action<Dictionary<string, object>> onInterstitialInteractionEvent;
    public static event Action onDismissInterstitialScreenEvent;
    public static event Action onLeaveApplicationEvent;

    internal static void Loaded() => onInterstitialLoadedEvent?.Invoke();
    internal static void Shown() => onShowInterstitialScreenEvent?.Invoke();
    internal static void Clicked() => onInterstitialInteractionEvent?.Invoke(new Dictionary<string, object>());
    internal static void Dismissed() => onDismissInterstitialScreenEvent?.Invoke();
}
