// Stand-in for the AdBuddiz ad SDK: a test interstitial, cached on the frame after CacheAds and from then on; shown, it reports didShowAd, then on a later frame didClick (if AdTest.ClickNext) and didHideAd; shown before caching, didFailToShowAd.
using System;
using UnityEngine;

public static class AdBuddizBinding
{
    public enum ABLogLevel { Info }

    public static void SetLogLevel(ABLogLevel l) { }
    public static void SetAndroidPublisherKey(string k) => Debug.Log("AdBuddiz: started (publisher " + k + ")");
    public static void CacheAds() => AdStandIn.Later(AdBuddizManager.Cached);
    public static void ShowAd() => AdBuddizManager.Show();
    public static void LogNative(string m) => Debug.Log("AdBuddiz native: " + m);
}

public static class AdBuddizManager
{
    static bool cached;

    public static event Action<string> didFailToShowAd;
    public static event Action didCacheAd;
    public static event Action didShowAd;
    public static event Action didClick;
    public static event Action didHideAd;

    internal static void Cached()
    {
        cached = true;
        didCacheAd?.Invoke();
    }

    internal static void Show()
    {
        if (!cached)
        {
            didFailToShowAd?.Invoke("no ad cached");
            return;
        }
        AdStandIn.Show("AdBuddiz", () => didShowAd?.Invoke(), () => didClick?.Invoke(), () => didHideAd?.Invoke());
    }
}
