// Stand-in for the Google Mobile Ads (AdMob) SDK: each InterstitialAd is a test ad, loaded on the frame after LoadAd (AdLoaded) and loaded from then on; shown, it reports AdOpened, then on a later frame AdLeftApplication (the click, if AdTest.ClickNext), AdClosing and AdClosed; shown before it loaded, it only logs.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest r) => AdStandIn.Later(() => { loaded = true; AdLoaded?.Invoke(this, EventArgs.Empty); });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("AdMob " + adUnitId + ": not loaded yet");
                return;
            }
            AdStandIn.Show("AdMob " + adUnitId,
                () => AdOpened?.Invoke(this, EventArgs.Empty),
                () => AdLeftApplication?.Invoke(this, EventArgs.Empty),
                () => { AdClosing?.Invoke(this, EventArgs.Empty); AdClosed?.Invoke(this, EventArgs.Empty); });
        }
    }
}
