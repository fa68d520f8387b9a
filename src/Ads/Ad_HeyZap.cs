/*
 * Adapts the Heyzap SDK for both interstitials and video, using the "default" tag for every fetch,
 * show and availability check. Init starts the SDK, fetches one ad of each kind and installs two
 * display listeners. The listeners match the state string and relay "hide" to AdManager as a
 * close; for interstitials they also relay "click" as a click, and they log the other states.
 * Readiness is read straight from the SDK, and EnableEvents and DisableEvents are empty because
 * the listeners are set once in Init.
 */
using UnityEngine;
namespace Ads
{
    public class Ad_HeyZap : AdBase,IAds
    {
        public Ad_HeyZap(){}
        /// <summary>
        /// Each state is tested with a separate if, so a state that is not listed has no effect,
        /// and "show" matches but does nothing. A null adState would throw on Equals.
        /// </summary>
        private HZInterstitialAd.AdDisplayListener HeyZapInterstitialListener = delegate(string adState, string adTag) {
            
            if (adState.Equals("show")){
                
            }
            if (adState.Equals("hide")){
                AdManager.Log("CLOSE: HeyZap InterstitialAd");
                AdManager.InterstitialClosed();
            }
            if (adState.Equals("click")){
                AdManager.Log("CLICK: HeyZap InterstitialAd");
                AdManager.ClickOnInterstitial();
            
            }
            if (adState.Equals("failed")){
                AdManager.Log("FAIL: HeyZap InterstitialAd");
            }
            if (adState.Equals("available")){
                AdManager.Log("AVAILABLE: HeyZap InterstitialAd");
            }       
            if (adState.Equals("fetched_failed")){
                AdManager.Log("FAIL FETCH: HeyZap InterstitialAd");
            }

        };
        
        /// <summary>
        /// Unlike the interstitial listener, a video "click" is only logged and is not reported to
        /// AdManager.
        /// </summary>
        private HZVideoAd.AdDisplayListener HeyZapVideoListener = delegate(string adState, string adTag) {
            
            if (adState.Equals("show")){
                
            }
            if (adState.Equals("hide")){
                AdManager.Log("CLOSE: HeyZap Video");
                AdManager.VideoClosed();
            }
            if (adState.Equals("click")){
                AdManager.Log("CLICK: HeyZapVideoAd");
            
            }
            if (adState.Equals("failed")){
                AdManager.Log("FAIL: HeyZap Video");
            }
            if (adState.Equals("available")){
                AdManager.Log("AVAILABLE: HeyZap Video");
            }       
            if (adState.Equals("fetched_failed")){
                AdManager.Log("FAIL FETCH: HeyZap Video");
            }
        };

        public void Init(){
            
            adName = "HeyZap";

            // Adds a country code to the inherited blacklist that inBlackList checks.
            CountriesBlacklisted.Add("RU");
            
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_HeyZapAdsNumber;
            videoPriority = GMDataMngr.GameProgress.Video_HeyZapAdsNumber;
            HeyzapAds.start(AdManager.HeyZapAppId, HeyzapAds.FLAG_NO_OPTIONS);
            // The flag is set as soon as start returns, without waiting for any SDK callback.
            initSuccsess = true;
            HZInterstitialAd.fetch("default");
            HZVideoAd.fetch("default");
            HZInterstitialAd.setDisplayListener(HeyZapInterstitialListener);
            HZVideoAd.setDisplayListener(HeyZapVideoListener);
            
        }
        public void ShowVideoAds()
        {
            HZVideoAd.show("default");
        }
        public void ShowInterstitalAds(){
            HZInterstitialAd.show("default");
        }
        public bool GetVideoReady()
        {
            return HZVideoAd.isAvailable("default");
        }

        public bool GetInterstitialReady()
        {
            return HZInterstitialAd.isAvailable("default");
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
            
        }
        public void DisableEvents()
        {
            
        }
    }
}
