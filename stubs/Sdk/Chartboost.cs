// Stand-in for the Chartboost ad SDK: a test ad per location, cached on the frame after cacheInterstitial and cached from then on; shown, it reports display, then on a later frame click (if AdTest.ClickNext) and close (the Video location also reports its rewarded-video close first).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        public static readonly CBLocation Interstitials = new CBLocation("Interstitials");
        public static readonly CBLocation Video = new CBLocation("Video");

        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public enum CBImpressionError { }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didCloseRewardedVideo;

        public static void cacheInterstitial(CBLocation l) =>
            AdStandIn.Later(() => { cached.Add(l); didCacheInterstitial?.Invoke(l); });

        public static bool hasInterstitial(CBLocation l) => cached.Contains(l);

        public static void showInterstitial(CBLocation l)
        {
            if (!cached.Contains(l))
            {
                Debug.Log("Chartboost " + l + ": no ad cached");
                return;
            }
            AdStandIn.Show("Chartboost " + l,
                () => didDisplayInterstitial?.Invoke(l),
                () => didClickInterstitial?.Invoke(l),
                () =>
                {
                    if (l == CBLocation.Video) didCloseRewardedVideo?.Invoke(l);
                    didCloseInterstitial?.Invoke(l);
                });
        }
    }
}
