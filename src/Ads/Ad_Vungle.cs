/*
 * Init reads the video priority, initialises the Android SDK with AdManager's app id and
 * subscribes to the manager events, and readiness is asked of the SDK on each call. Each handler
 * logs and then raises the matching static event if it has subscribers, so other code can follow
 * playback without subscribing to the SDK. The end handler also reports VideoClosed before raising
 * its event. The interstitial calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Ads
{
    /// <summary>
    /// Video-only Android adapter. SDK events are relayed through the static events below; the end
    /// of a video is reported to AdManager as closed.
    /// </summary>
    public class Ad_Vungle : AdBase,IAds
    { 
        public Ad_Vungle(){}
        /// <summary>
        /// Static events, so their subscribers are shared by all instances and receive events from
        /// every instance whose handlers are enabled.
        /// </summary>
        public static event System.Action onAdStartedEvent;
		public static event System.Action onAdEndedEvent;
		public static event System.Action onCachedAdAvailableEvent;
		public static event System.Action<double,double> onAdViewedEvent;

        public void Init(){

            adName = "Vungle";
            
            videoPriority = GMDataMngr.GameProgress.Video_Vungle;
            VungleAndroid.init(AdManager.VungleAppId);
            EnableEvents();
        }
        public void ShowVideoAds()
        {
            // Requests a non-incentivised ad from the SDK.
            bool incentivized = false;
			string name = string.Empty;
			VungleAndroid.playAd( incentivized, name );
        }
        public void ShowInterstitalAds(){
            //no interstitial ads
        }
        public bool GetVideoReady()
        {
            return VungleAndroid.isVideoAvailable ();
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
            VungleAndroidManager.onAdStartEvent += adStarted;
			VungleAndroidManager.onAdEndEvent += adFinished;
			VungleAndroidManager.onVideoViewEvent += videoViewed;
			VungleAndroidManager.onCachedAdAvailableEvent += onCachedAdAvailable;
        }
        public void DisableEvents()
        {
        }
        public void onCachedAdAvailable()
		{
			AdManager.Log ("LOAD: Vungle Video");
			// The null check is needed because invoking an event that has no subscribers would
			// throw a NullReferenceException.
			if (onCachedAdAvailableEvent != null) {
				onCachedAdAvailableEvent();
			}
		}
		
		public void adStarted()
		{
			AdManager.Log("SHOW: Vungle Video");
			if (onAdStartedEvent != null) {
				onAdStartedEvent();
			}
		}
		
		/// <summary>
		/// AdManager is notified first, so its close handling runs before any subscriber to
		/// onAdEndedEvent.
		/// </summary>
		public void adFinished()
		{
			AdManager.Log ("CLOSE: Vungle Video");
			AdManager.VideoClosed();
			if (onAdEndedEvent != null) {
				onAdEndedEvent();
			}
		}
		
		/// <summary>
		/// Both values are passed on unchanged; for example, 12.5 and 30 are logged as "12.5/30"
		/// and given to subscribers as they are.
		/// </summary>
		public void videoViewed(double timeWatched, double totalDuration)
		{
			AdManager.Log( "REWARD: Vungle Video " + timeWatched + "/" + totalDuration );
			if (onAdViewedEvent != null) {
				onAdViewedEvent(timeWatched,totalDuration);
			}
		}
        private void vungleMoviePlayedEvent(Dictionary<string,object> obj)
		{

		}
    }
}
