/*
 * Adapts the Supersonic SDK for both rewarded video and interstitials. Init reads both priorities,
 * initialises the SDK and each ad type with the app and user ids from AdManager, then subscribes
 * the handlers. Readiness is answered from the inherited flags, which only the SDK callbacks
 * change. Interstitial readiness follows the availability event and is cleared on init failure.
 * Video readiness turns on at video init success and off at init failure or when no more offers
 * remain. Clicks and interstitial closes go to AdManager, and the end of a video is reported
 * through the credit event.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Ads
{
    public class Ad_SuperSonic : AdBase,IAds
    {
        public Ad_SuperSonic(){}
        public void Init(){

            adName = "SuperSonic";
            
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_SuperSonicNumber;
            videoPriority = GMDataMngr.GameProgress.Video_SuperSonicNumber;

            Supersonic.init ();
            // Set before the per-type init calls, whatever their callbacks later report.
            initSuccsess = true;
            Supersonic.initRewardedVideo (AdManager.SupersonicAppID, AdManager.SupersonicUserID);
            Supersonic.initInterstitial (AdManager.SupersonicAppID, AdManager.SupersonicUserID);
            
            EnableEvents();
            
        }
        public void ShowVideoAds()
        {
            Supersonic.showRewardedVideo();
        }
        public void ShowInterstitalAds(){
            Supersonic.showInterstitial();
        }
        public bool GetVideoReady()
        {
            // Only RVInitSuccess sets this flag to true, so after RVNoMoreOffers clears it, this
            // class does not set it back on.
            return isVideoReady;
        }

        public bool GetInterstitialReady()
        {
            return isInterstitialReady;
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
            // Interstitial events
			SupersonicEvents.onISInitSuccessEvent += ISInitSuccess;
			SupersonicEvents.onISInitFailEvent += ISInitFail;
			SupersonicEvents.onISShowSuccessEvent += ISShowSuccess;
			SupersonicEvents.onISShowFailEvent += ISShowFail;
			SupersonicEvents.onISAvailabilityEvent += ISAvailability;
			SupersonicEvents.onISAdClickedEvent += ISAdClicked;
			SupersonicEvents.onISDidCloseEvent += ISDidClose;
			// Rewarded Video events
			SupersonicEvents.onRVInitSuccessEvent += RVInitSuccess;
			SupersonicEvents.onRVInitFailEvent += RVInitFail;
			SupersonicEvents.onRVNoMoreOffersEvent += RVNoMoreOffers;
			SupersonicEvents.onRVAdCreditedEvent += RVAdCredited;
			SupersonicEvents.onRVDidCloseEvent += RVDidClose;
        }
        public void DisableEvents()
        {
            // Interstitial events
			SupersonicEvents.onISInitSuccessEvent -= ISInitSuccess;
			SupersonicEvents.onISInitFailEvent -= ISInitFail;
			SupersonicEvents.onISShowSuccessEvent -= ISShowSuccess;
			SupersonicEvents.onISShowFailEvent -= ISShowFail;
			SupersonicEvents.onISAvailabilityEvent -= ISAvailability;
			SupersonicEvents.onISAdClickedEvent -= ISAdClicked;
			SupersonicEvents.onISDidCloseEvent -= ISDidClose;
			// Rewarded Video events
			SupersonicEvents.onRVInitSuccessEvent -= RVInitSuccess;
			SupersonicEvents.onRVInitFailEvent -= RVInitFail;
			SupersonicEvents.onRVNoMoreOffersEvent -= RVNoMoreOffers;
			SupersonicEvents.onRVAdCreditedEvent -= RVAdCredited;
			SupersonicEvents.onRVDidCloseEvent -= RVDidClose;
        }
        
        private void ISInitSuccess() {
			AdManager.Log ("SS Banner - InitSuccess");
		}
		
		/// <summary>
		/// An init failure clears interstitial readiness, while a failed show (ISShowFail below)
		/// leaves it unchanged.
		/// </summary>
		private void ISInitFail(string description) {
			AdManager.Log ("SS Banner - InitFail - " + description);
            isInterstitialReady = false;
		}
		
		private void ISShowSuccess() {
			AdManager.Log ("SS Banner - NoMoreOffers");
            
		}
		
		private void ISShowFail(string description) {
			AdManager.Log ("SS Banner - ISShowFail - " + description);
		}
		
		/// <summary>
		/// The reported value is copied as it is, so a later false report clears readiness until
		/// the SDK reports true again.
		/// </summary>
		private void ISAvailability(bool canShowAd) {
			AdManager.Log ("SS Banner - ISAvailability - " + canShowAd);
			isInterstitialReady = canShowAd;
		}
		
		private void ISAdClicked() {
			AdManager.Log ("SS Banner - ISAdClicked");
            AdManager.ClickOnInterstitial();
		}
		
		private void ISDidClose() {
			AdManager.Log ("SS Banner - ISDidClose");
            AdManager.InterstitialClosed();
		}

		// Rewarded Video event handlers
		
		private void RVInitSuccess(Dictionary<string, object> dict) {
			AdManager.Log ("SS Video - InitSuccess");
            isVideoReady = true;
		}
		
		private void RVInitFail(string description) {
			AdManager.Log ("SS Video - InitFail - " + description);
            isVideoReady = false;
		}
		
		private void RVNoMoreOffers() {
			AdManager.Log ("SS Video - NoMoreOffers");
            isVideoReady = false;
		}
		
		/// <summary>
		/// This credit event is the one that tells AdManager the video closed; the amount is only
		/// logged, and the close event below only logs.
		/// </summary>
		private void RVAdCredited(int amount) {
			AdManager.Log ("SS Video - AdCredited - " + amount + " Credits");
            AdManager.VideoClosed();

		}
		
		private void RVDidClose() {
			AdManager.Log ("SS Video - DidClose");
			
		}
    }
}
