/*
 * Wraps the AdBuddiz SDK as an interstitial-only IAds service whose video methods do nothing. Init
 * names it, takes its interstitial priority from GameProgress, sets the publisher key, subscribes
 * to the SDK's static events and starts caching. Click and hide callbacks report straight to
 * MissionControler.
 */
using UnityEngine;

namespace Ads
{
    public class Ad_AdBuddiz : AdBase, IAds
    {

        public void Init()
        {
            adName = "AdBuddiz";
            // Only the interstitial priority is set; videoPriority stays at the AdBase default of
            // 100.
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_AdBuddizNumber;
            

            AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Info);
            AdBuddizBinding.SetAndroidPublisherKey(AdManager._adBuddizAppId);

            // Subscribing before CacheAds attaches the cache callback before caching starts.
            EnableEvents();
            AdBuddizBinding.CacheAds();
        }

        public void ShowVideoAds()
        {
             
        }

        public void ShowInterstitalAds()
        {
            AdBuddizBinding.ShowAd();
            
        }

        public bool GetVideoReady()
        {
            return false;
            
        }

        /// <summary>
        /// Returns false whatever the SDK has cached, so AdManager's readiness scans never list
        /// AdBuddiz for interstitials and GetInterstitialAd never selects it.
        /// </summary>
        public bool GetInterstitialReady()
        {
            return false;
        }

        public string GetName()
        {
            return adName;
        }

        /// <summary>
        /// Checks the given country against this network's own list.
        /// </summary>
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


        /// <summary>
        /// The events are static, so each call adds another subscription. A second Init, or an
        /// instance from a later InitAllAds, makes each callback run once more unless DisableEvents
        /// removes the earlier one.
        /// </summary>
        public void EnableEvents()
        {
            AdBuddizManager.didFailToShowAd += DidFailToShowAd;
            AdBuddizManager.didCacheAd += DidCacheAd;
            AdBuddizManager.didShowAd += DidShowAd;
            AdBuddizManager.didClick += DidClick;
            AdBuddizManager.didHideAd += DidHideAd;
        }

        public void DisableEvents()
        {

            AdBuddizManager.didFailToShowAd -= DidFailToShowAd;
            AdBuddizManager.didCacheAd -= DidCacheAd;
            AdBuddizManager.didShowAd -= DidShowAd;
            AdBuddizManager.didClick -= DidClick;
            AdBuddizManager.didHideAd -= DidHideAd;
        }
        //*** AdBuddiz Callback Methds ***/

        void DidFailToShowAd(string adBuddizError)
        {
            AdBuddizBinding.LogNative("DidFailToShowAd: " + adBuddizError);
            Debug.Log("AdBuddiz Unity: DidFailToShowAd: " + adBuddizError);
        }

        void DidCacheAd()
        {
            AdBuddizBinding.LogNative("DidCacheAd");
            Debug.Log("AdBuddiz Unity: DidCacheAd");
        }

        void DidShowAd()
        {
            AdBuddizBinding.LogNative("DidShowAd");
            Debug.Log("AdBuddiz Unity: DidShowAd");
        }

        void DidClick()
        {
            AdBuddizBinding.LogNative("DidClick");
            Debug.Log("CLICK: AdBuddiz InterstitialAd");
            MissionControler.Instance.ClickOnBanner();
        }

        /// <summary>
        /// Reports the close to MissionControler only; AdManager.InterstitialClosed, which also
        /// shortens the waiting timers, is not called from here.
        /// </summary>
        void DidHideAd()
        {
            AdBuddizBinding.LogNative("DidHideAd");

            Debug.Log("CLOSE: AdBuddiz InterstitialAd");
             MissionControler.Instance.CheckIsClickedAfterClose();
        }
    }
}
