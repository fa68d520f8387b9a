// Stand-in for the Supersonic ad SDK: a test rewarded video (ready on the frame after initRewardedVideo: onRVInitSuccessEvent) and a test interstitial (ready on the frame after initInterstitial: onISInitSuccessEvent, onISAvailabilityEvent(true)), ready from then on. Shown, the interstitial reports onISShowSuccessEvent, then on a later frame onISAdClickedEvent (if AdTest.ClickNext) and onISDidCloseEvent; the video on a later frame onRVAdCreditedEvent(1) and onRVDidCloseEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Supersonic
{
    public static void init() => Debug.Log("Supersonic: started");
    public static void initRewardedVideo(string appKey, string userId) => AdStandIn.Later(SupersonicEvents.RewardedVideoReady);
    public static void initInterstitial(string appKey, string userId) => AdStandIn.Later(SupersonicEvents.InterstitialReady);
    public static void showRewardedVideo() => SupersonicEvents.ShowRewardedVideo();
    public static void showInterstitial() => SupersonicEvents.ShowInterstitial();
}

public static class SupersonicEvents
{
    static bool videoReady, interstitialReady;

    public static event Action onISInitSuccessEvent;
    public static event Action<string> onISInitFailEvent;
    public static event Action onISShowSuccessEvent;
    public static event Action<string> onISShowFailEvent;
    public static event Action<bool> onISAvailabilityEvent;
    public static event Action onISAdClickedEvent;
    public static event Action onISDidCloseEvent;
    public static event Action<Dictionary<string, object>> onRVInitSuccessEvent;
    public static event Action<string> onRVInitFailEvent;
    public static event Action onRVNoMoreOffersEvent;
    public static event Action<int> onRVAdCreditedEvent;
    public static event Action onRVDidCloseEvent;

    internal static void RewardedVideoReady()
    {
        videoReady = true;
        onRVInitSuccessEvent?.Invoke(new Dictionary<string, object>());
    }

    internal static void InterstitialReady()
    {
        interstitialReady = true;
        onISInitSuccessEvent?.Invoke();
        onISAvailabilityEvent?.Invoke(true);
    }

    internal static void ShowRewardedVideo()
    {
        if (!videoReady)
        {
            Debug.Log("Supersonic rewarded video: not ready");
            return;
        }
        AdStandIn.Show("Supersonic rewarded video", null, null, () => { onRVAdCreditedEvent?.Invoke(1); onRVDidCloseEvent?.Invoke(); });
    }

    internal static void ShowInterstitial()
    {
        if (!interstitialReady)
        {
            onISShowFailEvent?.Invoke("no interstitial available");
            return;
        }
        AdStandIn.Show("Supersonic interstitial", () => onISShowSuccessEvent?.Invoke(), () => onISAdClickedEvent?.Invoke(), () => onISDidCloseEvent?.Invoke());
    }
}
