// Stand-in for the Heyzap ad SDK: a test interstitial and a test video per tag, available on the frame after fetch (listener state "available") and from then on; shown, the listener hears "show", then on a later frame "click" (if AdTest.ClickNext) and "hide"; showing an unfetched tag answers "failed".
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    public static void start(string publisherId, int options) => Debug.Log("Heyzap: started (publisher " + publisherId + ")");
}

public static class HZInterstitialAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    static readonly HzTestAds ads = new HzTestAds("Heyzap interstitial");

    public static void setDisplayListener(AdDisplayListener l) => ads.listener = l == null ? null : new Action<string, string>(l);
    public static void fetch(string tag) => ads.Fetch(tag);
    public static void show(string tag) => ads.Show(tag);
    public static bool isAvailable(string tag) => ads.IsAvailable(tag);
}

public static class HZVideoAd
{
    public delegate void AdDisplayListener(string adState, string adTag);

    static readonly HzTestAds ads = new HzTestAds("Heyzap video");

    public static void setDisplayListener(AdDisplayListener l) => ads.listener = l == null ? null : new Action<string, string>(l);
    public static void fetch(string tag) => ads.Fetch(tag);
    public static void show(string tag) => ads.Show(tag);
    public static bool isAvailable(string tag) => ads.IsAvailable(tag);
}

internal sealed class HzTestAds
{
    readonly string name;
    readonly HashSet<string> fetched = new HashSet<string>();
    internal Action<string, string> listener;

    internal HzTestAds(string name) { this.name = name; }

    void Tell(string state, string tag) => listener?.Invoke(state, tag);

    internal void Fetch(string tag) => AdStandIn.Later(() => { fetched.Add(tag); Tell("available", tag); });

    internal bool IsAvailable(string tag) => fetched.Contains(tag);

    internal void Show(string tag)
    {
        if (!fetched.Contains(tag))
        {
            Tell("failed", tag);
            return;
        }
        AdStandIn.Show(name + " " + tag, () => Tell("show", tag), () => Tell("click", tag), () => Tell("hide", tag));
    }
}
