/*
 * Adapts the Fuse SDK as a video-only network. Init reads the video priority and subscribes to the
 * Fuse events. Readiness comes only from the availability callback, which sets isVideoReady. The
 * interstitial calls do nothing and report not ready.
 */
using UnityEngine;
namespace Ads
{
    public class Ad_FuseboxxAd : AdBase,IAds
    {
        public Ad_FuseboxxAd(){}
        public void Init(){
            adName = "FuseboxxAd";
            videoPriority = GMDataMngr.GameProgress.Video_FuseBoxxNumber;
            EnableEvents();
        }
        public void ShowVideoAds()
        {
            FuseAPI.ShowAd("Default");
        }
        public void ShowInterstitalAds(){
            //no way to show via interstitial
        }
        public bool GetVideoReady()
        {
            return isVideoReady;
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
            FuseAPI.AdAvailabilityResponse += AdAvailabilityResponse;
            FuseAPI.AdDisplayed += AdDisplayed;
            FuseAPI.AdClicked += AdClicked;
        }
        public void DisableEvents()
        {
            FuseAPI.AdAvailabilityResponse -= AdAvailabilityResponse;
            FuseAPI.AdDisplayed -= AdDisplayed;
            FuseAPI.AdClicked -= AdClicked;
        }
        /// <summary>
        /// A positive count marks the video ready; zero or a negative value, for example available
        /// = 0 with any error code, marks it not ready.
        /// </summary>
        private void AdAvailabilityResponse(int available, int error)
        {
            AdManager.Log("FuseBoxxAd available" + available + " " + error);
            if(available>0){
                isVideoReady = true;
            }else{
                isVideoReady = false;
            }

        }
        private void AdClicked()
        {
            AdManager.Log("CLICK: FuseBoxxAd VideoAd");
        }
        /// <summary>
        /// The display callback is treated as the end of the video: it logs a close and reports
        /// VideoClosed to AdManager.
        /// </summary>
        private void AdDisplayed()
        {
            AdManager.Log("CLOSED: FuseBoxxAd VideoAd");
            AdManager.VideoClosed();
        }
    }
}
