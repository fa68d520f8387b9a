/*
 * Wraps the Chartboost SDK as one ad network behind IAds, using one SDK location for interstitials
 * and one for video, and playing both through the SDK's interstitial calls. Init reads both
 * priorities from GameProgress, asks the SDK to cache both locations and subscribes the handlers.
 * The readiness queries ask the SDK directly. The handlers keep the inherited ready flags in step
 * with the cache and load-failure callbacks, pass clicks and closes on to AdManager, and cache a
 * new interstitial after each click or close so the next show has one ready.
 */
using UnityEngine;
using ChartboostSDK;
namespace Ads
{
    public class Ad_Chartboost : AdBase,IAds
    {
        public Ad_Chartboost(){}
        public void Init()
        {
            adName = "Chartboost";
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_ChartBoostNumber;
            videoPriority = GMDataMngr.GameProgress.Video_ChartBoostNumber;
            // The video location is cached only here, while the interstitial location is cached
            // again after each click or close.
            Chartboost.cacheInterstitial(CBLocation.Interstitials);
            Chartboost.cacheInterstitial(CBLocation.Video);
            EnableEvents();
        }
        public void ShowVideoAds()
        {
            Chartboost.showInterstitial(CBLocation.Video);
        }
        public void ShowInterstitalAds(){
            Chartboost.showInterstitial(CBLocation.Interstitials);
        }
        /// <summary>
        /// Asks the SDK each time, so the answer does not depend on the isVideoReady flag that the
        /// handlers below set.
        /// </summary>
        public bool GetVideoReady()
        {
            return Chartboost.hasInterstitial(CBLocation.Video);
        }
        public bool GetInterstitialReady()
        {
            return Chartboost.hasInterstitial(CBLocation.Interstitials);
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
        /// <summary>
        /// Each call adds a further subscription, so calling EnableEvents twice without
        /// DisableEvents in between makes every handler run twice for each SDK event.
        /// </summary>
        public void EnableEvents()
        {
            Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitialEvent;
            Chartboost.didCacheInterstitial += didCacheInterstitialEvent;
            Chartboost.didDisplayInterstitial += didShowInterstitialEvent;
            Chartboost.didClickInterstitial += didClickInterstitial;
            Chartboost.didCloseInterstitial += didCloseInterstitial;
            Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        }
        public void DisableEvents()
        {
            Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitialEvent;
            Chartboost.didCacheInterstitial -= didCacheInterstitialEvent;
            Chartboost.didDisplayInterstitial -= didShowInterstitialEvent;
            Chartboost.didClickInterstitial -= didClickInterstitial;
            Chartboost.didCloseInterstitial -= didCloseInterstitial;
            Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        }
        /// <summary>
        /// The error is only logged, and the ready flag for the failing location is cleared; a
        /// location that is neither of the two matches no branch and changes nothing.
        /// </summary>
        void didFailToLoadInterstitialEvent(CBLocation location,CBImpressionError error) {
            if(location == CBLocation.Interstitials){
                AdManager.Log("Chartboost Fail Load Interstitial - " + error);
                isInterstitialReady = false;
            }
            if(location == CBLocation.Video){
                AdManager.Log("Chartboost Fail Load  Video" + error);
                isVideoReady = false;
            }
        }
        void didCacheInterstitialEvent(CBLocation location)
        {
            if(location == CBLocation.Interstitials){
                AdManager.Log("Chartboost Cashe Interstitial");
                isInterstitialReady = true;
            }
            if(location == CBLocation.Video){
                AdManager.Log("Chartboost Cashe Video");
                isVideoReady = true;
            }
        }
        void didShowInterstitialEvent(CBLocation location) {
            if(location == CBLocation.Interstitials){
                AdManager.Log("Chartboost Show Interstitial");   
            }
            if(location == CBLocation.Video){
                AdManager.Log("Chartboost Show Video");
            }
        }
        /// <summary>
        /// A click is reported to AdManager as a click and then as a close, and a new interstitial
        /// is cached. The location is not checked, so a click on the video location takes the same
        /// path.
        /// </summary>
        void didClickInterstitial(CBLocation location){
            
            AdManager.Log("CLICK: ChartBoost InterstitialAd");
            AdManager.ClickOnInterstitial();
            AdManager.InterstitialClosed();
            Chartboost.cacheInterstitial(CBLocation.Interstitials);
        }
        
        /// <summary>
        /// Only the interstitial branch caches a replacement; closing the video location just
        /// reports VideoClosed.
        /// </summary>
        void didCloseInterstitial(CBLocation location) {
            if(location == CBLocation.Interstitials){
                AdManager.Log("Chartboost Close Interstitial");
                AdManager.InterstitialClosed();
                Chartboost.cacheInterstitial(CBLocation.Interstitials);
            }
            if(location == CBLocation.Video){
                AdManager.Log("Chartboost Close Video");
                AdManager.VideoClosed();
            }
        }
        /// <summary>
        /// Logs only; no reward is passed on from here.
        /// </summary>
        void didCloseRewardedVideo(CBLocation location){
            if(location == CBLocation.Interstitials){
                AdManager.Log("Chartboost Reward Interstitial");
            }
            if(location == CBLocation.Video){
                AdManager.Log("Chartboost Reward Video");
            }
        }
    }
}
