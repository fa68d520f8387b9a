/*
 * Adapts the InMobi Android SDK as an interstitial-only network. Init reads the interstitial
 * priority, blacklists one country, initialises the SDK with AdManager's app id, subscribes the
 * manager events and then requests the first interstitial. Readiness comes from the SDK's
 * interstitial state string rather than from the flag the load handler sets. After each dismissal
 * a new interstitial is loaded, so the next show has one. The video calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Ads
{
    
    public class Ad_InMobi : AdBase,IAds
    {
        public Ad_InMobi(){}
        public void Init(){
            
            adName = "InMobi";
            
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_InMobiAndroidNumber;
            CountriesBlacklisted.Add("UA");
            InMobiAndroid.init (AdManager._inmobiappid, null);
            // Subscribing before the load lets onInterstitialLoadedEvent receive the result of
            // this first request.
            EnableEvents();
            InMobiAndroid.loadInterstitial (AdManager._inmobiappid);
            
            
        }
        public void ShowVideoAds()
        {
            
        }
        public void ShowInterstitalAds(){
            InMobiAndroid.showInterstitial ();
        }
        public bool GetVideoReady()
        {
            return isVideoReady;
        }

        public bool GetInterstitialReady()
        {
            var imInterstitialState = InMobiAndroid.getInterstitialState ();
            
            // Only the exact strings "Ready" and "READY" count as ready. Any other state or
            // spelling gives false, and so does a null state, because string.Compare ranks null
            // below any string and never returns 0 for it.
            return ((string.Compare ("Ready", imInterstitialState) == 0) || (string.Compare ("READY", imInterstitialState) == 0));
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
            InMobiAndroidManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
            InMobiAndroidManager.onShowInterstitialScreenEvent += onShowInterstitialScreenEvent;
            InMobiAndroidManager.onInterstitialInteractionEvent += onInterstitialInteractionEvent;
            InMobiAndroidManager.onDismissInterstitialScreenEvent += onDismissInterstitialScreenEvent;
            InMobiAndroidManager.onLeaveApplicationEvent += onLeaveApplicationEvent;
        }
        public void DisableEvents()
        {
            InMobiAndroidManager.onInterstitialLoadedEvent -= onInterstitialLoadedEvent;
            InMobiAndroidManager.onShowInterstitialScreenEvent -= onShowInterstitialScreenEvent;
            InMobiAndroidManager.onInterstitialInteractionEvent -= onInterstitialInteractionEvent;
            InMobiAndroidManager.onDismissInterstitialScreenEvent -= onDismissInterstitialScreenEvent;
            InMobiAndroidManager.onLeaveApplicationEvent -= onLeaveApplicationEvent;
        }
        /// <summary>
        /// Reports the close to AdManager and then loads the next interstitial, so one is requested
        /// after every show.
        /// </summary>
        private void onDismissInterstitialScreenEvent() {
			AdManager.Log("CLOSE: InMobi InterstitialAd");
			AdManager.InterstitialClosed ();
			InMobiAndroid.loadInterstitial (AdManager._inmobiappid);
		}
		private void onInterstitialFailedEvent(IMErrorCode error) {
			AdManager.Log("FAIL: InMobi InterstitialAd " + error);
			isInterstitialReady = false;
		}
		/// <summary>
		/// The data dictionary is not read; any interaction counts as a click.
		/// </summary>
		private void onInterstitialInteractionEvent(Dictionary<string, object> data) {
			AdManager.Log("CLICK: InMobi InterstitialAd");
			AdManager.ClickOnInterstitial ();
		}
		private void onInterstitialLoadedEvent() {
			AdManager.Log("LOAD: InMobi InterstitialAd");
			isInterstitialReady = true;
		}
		private void onLeaveApplicationEvent() {
			AdManager.Log("LEAVE APP: InMobi InterstitialAd");
		}
		private void onShowInterstitialScreenEvent() {
			AdManager.Log("SHOW: InMobi InterstitialAd");
		}
    }
}
