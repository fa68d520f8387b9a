/*
 * Wraps Google Mobile Ads as an IAds service offering both video and interstitials, each through
 * its own InterstitialAd object. Init creates both objects, attaches event handlers and requests a
 * first load, and readiness is read from IsLoaded. Closing an interstitial reports to AdManager
 * and loads the next one. The video path only reports its close, and loads again only from
 * ShowVideoAds.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace Ads
{

    public class Ad_AdMob : AdBase, IAds
    {

        /// <summary>
        /// Static, so all instances share them and a later Init replaces both objects. LoadVideo,
        /// LoadInterstitial and the show and ready methods throw NullReferenceException if called
        /// before any Init.
        /// </summary>
        private static InterstitialAd AdMobVideo;
        private static InterstitialAd AdMobInterstitial;

        public void Init()
        {
            // No priority is assigned, so both stay at the AdBase default of 100 and AdMob sorts
            // after any network given a smaller number.
            adName = "AdMob";
            RequestAdMobVideo();
            RequestAdMobIntestitial();
        }

        public void ShowVideoAds()
        {
            AdManager.Log("AdMob ShowVideo - " + AdMobVideo.IsLoaded()); 
            // LoadAd only starts an asynchronous request, so Show runs straight after it without
            // waiting for AdLoaded.
            if ( !AdMobVideo.IsLoaded() ) LoadVideo();
            AdMobVideo.Show();




        }

        public void ShowInterstitalAds()
        {
            AdManager.Log("AdMob ShowBanner - " + AdMobInterstitial.IsLoaded()); 
            if ( !AdMobInterstitial.IsLoaded() ) LoadInterstitial();
            AdMobInterstitial.Show();
            
        }

        public bool GetVideoReady()
        {
            return AdMobVideo.IsLoaded();
        }

        public bool GetInterstitialReady()
        {
            return AdMobInterstitial.IsLoaded();
        }

        public string GetName()
        {
            return adName;
        }

        public bool inBlackList(string country)
        {
            return CountriesBlacklisted.Contains(country);
        }

        public int GetInterstitialPriority()
        {
            return interstitialPriority;
        }
        public int GetVideoPriority()
        {
            return videoPriority;
        }


        public void EnableEvents()
        {
        }

        public void DisableEvents()
        {
        }







        private void RequestAdMobVideo()
        {
            // Uses AdManager.AdMobVideoID; the interstitial object below is built from a literal
            // id string instead of AdManager.AdMobInterstitialID.
            AdMobVideo = new InterstitialAd(AdManager.AdMobVideoID);
            // Register for ad events.
            AdMobVideo.AdLoaded += HandleAdLoaded;
            AdMobVideo.AdFailedToLoad += HandleAdFailedToLoad;
            AdMobVideo.AdOpened += HandleAdOpened;
            AdMobVideo.AdClosing += HandleAdClosing;
            AdMobVideo.AdClosed += HandleAdClosed;
            AdMobVideo.AdLeftApplication += HandleAdLeftApplication;

            // Load an interstitial ad.
            LoadVideo();

        }

        private void RequestAdMobIntestitial()
        {
            AdMobInterstitial = new InterstitialAd("YOUR_ADMOB_BANNER_INTERSTITIAL_AD_UNIT_ID");
            // Register for ad events.
            AdMobInterstitial.AdLoaded += BannerHandleAdLoaded;
            AdMobInterstitial.AdFailedToLoad += BannerHandleAdFailedToLoad;
            AdMobInterstitial.AdOpened += BannerHandleAdOpened;
            AdMobInterstitial.AdClosing += BannerHandleAdClosing;
            AdMobInterstitial.AdClosed += BannerHandleAdClosed;
            AdMobInterstitial.AdLeftApplication += BannerHandleAdLeftApplication;

            // Load an interstitial ad.
            LoadInterstitial();

        }


        public static void LoadInterstitial()
        {
            AdManager.Log("AdMob - TryLoadAdMobInterstitial");
            // Each load builds a new default AdRequest with no targeting options.
            AdRequest request = new AdRequest.Builder().Build();
            AdMobInterstitial.LoadAd(request);
        }

        public static void LoadVideo()
        {
            AdManager.Log("AdMob - TryLoadAdMobVideo");
            AdRequest request = new AdRequest.Builder().Build();
            AdMobVideo.LoadAd(request);
        }




        #region HANDLERS ADMOB INTERSTITIAL
        public void BannerHandleAdLoaded(object sender, System.EventArgs args)
        {
            AdManager.Log("+++AdMob Banner Loaded event received.");

            // Stored in the AdBase flag, but GetInterstitialReady asks IsLoaded directly rather
            // than reading it.
            isInterstitialReady = true;
        }

        public void BannerHandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            AdManager.Log("---AdMob Banner Failed to load: " + args.Message);
            isInterstitialReady = false;
        }

        public void BannerHandleAdOpened(object sender, System.EventArgs args)
        {
            AdManager.Log("---AdMob Banner Opened event received.");
        }

        public void BannerHandleAdClosing(object sender, System.EventArgs args)
        {
        }

        public void BannerHandleAdClosed(object sender, System.EventArgs args)
        {

            AdManager.Log("CLOSE: AdMob InterstitialAd");
            // AdManager first shortens the timers and runs the mission check, then the next
            // interstitial is requested so a later check can find it ready.
            AdManager.InterstitialClosed();

            AdManager.Log("LOAD NEW: AdMob InterstitialAd");
            LoadInterstitial();
        }

        public void BannerHandleAdLeftApplication(object sender, System.EventArgs args)
        {
            AdManager.Log("CLICK: AdMob InterstitialAd");
            // Leaving the app counts as a click on the interstitial; the video's matching handler
            // only logs.
            AdManager.ClickOnInterstitial();
        }

        #endregion

        #region HANDLERS ADMOB VIDEO
        public void HandleAdLoaded(object sender, System.EventArgs args)
        {
            AdManager.Log("---AdMob Video Loaded  event received.");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            AdManager.Log("---AdMob Video Failed to load: " + args.Message);
        }

        public void HandleAdOpened(object sender, System.EventArgs args)
        {
            AdManager.Log("---AdMob Video Opened event received.");
        }

        public void HandleAdClosing(object sender, System.EventArgs args)
        {
        }

        /// <summary>
        /// Closing a video does not call LoadVideo; the next load only starts when ShowVideoAds
        /// finds the ad unloaded.
        /// </summary>
        public void HandleAdClosed(object sender, System.EventArgs args)
        {
            AdManager.VideoClosed();
        }

        public void HandleAdLeftApplication(object sender, System.EventArgs args)
        {
            AdManager.Log("CLICK: AdMob VideoAd");
        }
        #endregion
    }
}
