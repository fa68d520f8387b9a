/*
 * Adapts a Tappx manager instance as an interstitial-only network with no SDK callbacks. It always
 * reports an interstitial as ready and a video as not ready. It reports a click and a close to
 * AdManager as soon as a show is requested.
 */
using UnityEngine;
namespace Ads
{
    public class Ad_Tappx : AdBase,IAds
    {

        public Ad_Tappx(){}
        public void Init(){

            adName = "Tappx";
            
            interstitialPriority = GMDataMngr.GameProgress.Interstitial_Tappx;
            EnableEvents();
            
        }
        public void ShowVideoAds()
        {
            //no Video Ads
        }
        /// <summary>
        /// After the show call, ClickOnInterstitial and InterstitialClosed run at once, in that
        /// order, without waiting for the ad, so AdManager records a click and a close for every
        /// show.
        /// </summary>
        public void ShowInterstitalAds(){
            
            TappxManagerUnity.mInstance.showInterstitial ();
			AdManager.Log("SHOW: Tappx Interstitial");
			AdManager.ClickOnInterstitial ();
			AdManager.Log("CLICK: Tappx Interstitial");
			AdManager.InterstitialClosed ();
			AdManager.Log("CLOSE: Tappx Interstitial");
            
        }
        public bool GetVideoReady()
        {
            return false;
        }

        /// <summary>
        /// Always true; no load state is tracked for this network.
        /// </summary>
        public bool GetInterstitialReady()
        {
            return true;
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
