// Stand-in for the Vungle Android ad SDK: a test video, cached on the frame after init (onCachedAdAvailableEvent) and from then on; played, it reports onAdStartEvent, then on a later frame onVideoViewEvent(15, 15) (watched to the end) and onAdEndEvent. No click event.
using System;
using UnityEngine;

public static class VungleAndroid
{
    public static void init(string appId) => AdStandIn.Later(VungleAndroidManager.Cached);
    public static bool isVideoAvailable() => VungleAndroidManager.available;
    public static void playAd(bool incentivized, string user) => VungleAndroidManager.Play();
}

public static class VungleAndroidManager
{
    internal static bool available;

    public static event Action onAdStartEvent;
    public static event Action onAdEndEvent;
    public static event Action<double, double> onVideoViewEvent;
    public static event Action onCachedAdAvailableEvent;

    internal static void Cached()
    {
        available = true;
        onCachedAdAvailableEvent?.Invoke();
    }

    internal static void Play()
    {
        if (!available)
        {
            Debug.Log("Vungle video: not cached");
            return;
        }
        AdStandIn.Show("Vungle video", () => onAdStartEvent?.Invoke(), null, () => { onVideoViewEvent?.Invoke(15, 15); onAdEndEvent?.Invoke(); });
    }
}
