/*
 * Adapts Unity Ads as a video-only network. Init reads the video priority and registers delegates
 * with the SDK, and readiness is asked of the SDK on every call. The completion delegate is the
 * only one that reports to AdManager: it tells it the video closed. The interstitial calls do
 * nothing and report not ready.
 */
using UnityEngine;
namespace Ads
{
    public class Ad_UnityAds : AdBase,IAds
    {
        public Ad_UnityAds(){}
        public void Init(){

            adName = "UnityAds";
            
            videoPriority = GMDataMngr.GameProgress.Video_UnityAdsNumber;
            EnableEvents();
            
        }
        public void ShowVideoAds()
        {
            UnityAds.show("16-default");
        }
        public void ShowInterstitalAds(){
            //no interstitial ads
        }
        public bool GetVideoReady()
        {
            return UnityAds.canShowAds();
        }

        public bool GetInterstitialReady()
        {
            return false;
        }
        public string GetName(){
            return adName;
        }
        public bool inBlackList(string country){
            return CountriesBlacklisted.Contains(country);
        }
        public int GetInterstitialPriority(){
            return interstitialPriority;
        }
        public int GetVideoPriority(){
            return videoPriority;
        }
        public void EnableEvents()
        {
            UnityAds.setCampaignsAvailableDelegate(UnityAdsCampaignsAvailable);
            UnityAds.setHideDelegate(UnityAdsHide);
			UnityAds.setShowDelegate(UnityAdsShow);
			UnityAds.setCampaignsFetchFailedDelegate(UnityAdsCampaignsFetchFailed);
			UnityAds.setVideoCompletedDelegate(UnityAdsVideoCompleted);
			UnityAds.setVideoStartedDelegate (UnityAdsVideoStarted);
        }
        public void DisableEvents()
        {
        }

        void UnityAdsCampaignsAvailable () {
            AdManager.Log ("LOAD: UnityAds Video");
        }

        void UnityAdsCampaignsFetchFailed () {
            AdManager.Log ("FAIL: UnityAds Video");
        }

        void UnityAdsShow () {
            AdManager.Log ("SHOW: UnityAds Video");
        }

        /// <summary>
        /// The hide callback only logs; the close is reported from UnityAdsVideoCompleted instead.
        /// </summary>
        void UnityAdsHide () {
            AdManager.Log ("CLOSE: UnityAds Video");
        }

        /// <summary>
        /// skipped is logged but not checked, so a skipped video is reported to AdManager as closed
        /// in the same way as a finished one.
        /// </summary>
        void UnityAdsVideoCompleted (string rewardItemKey, bool skipped) {
            AdManager.Log ("REWARD: UnityAds Video " + skipped);
            AdManager.VideoClosed();
        }
        
        void UnityAdsVideoStarted () {
            AdManager.Log ("STARTED: UnityAds Video ");
        }

    }
}
