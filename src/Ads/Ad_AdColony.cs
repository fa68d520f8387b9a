/*
 * Wraps AdColony as a video-only IAds service. Init names it, reads its video priority from
 * GameProgress and registers the SDK's started and finished callbacks. Readiness is asked of the
 * SDK on each call, for the zone in AdManager._adColonyZoneId. A finished video that was actually
 * shown is reported back to AdManager.
 */
using UnityEngine;

namespace Ads
{
    public class Ad_AdColony : AdBase, IAds
    {

        public void Init()
        {
            adName = "AdColony";
            videoPriority = GMDataMngr.GameProgress.Video_AdColonyNumber;
            EnableEvents();
        }

        public void ShowVideoAds()
        {
            AdColony.ShowVideoAd();
        }

        public void ShowInterstitalAds()
        {
             
        }

        public bool GetVideoReady()
        {
            // IsVideoAvailable is queried once for this log and separately for the returned
            // result.
            AdManager.Log("AdColony Video Ready: " + AdColony.IsVideoAvailable(AdManager._adColonyZoneId));
            return AdColony.IsVideoAvailable(AdManager._adColonyZoneId);
        }

        public bool GetInterstitialReady()
        {
            return false;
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
            // ADCAdManager receives the OnADC handlers; OnVideoStarted, OnVideoFinished and
            // OnAdAvailabilityChange are not registered here.
            ADCAdManager.AddOnVideoStartedMethod(OnADCVideoStarted);
            ADCAdManager.AddOnVideoFinishedMethod(OnADCVideoFinished);
        }

        public void DisableEvents()
        {
            ADCAdManager.RemoveOnVideoStartedMethod(OnADCVideoStarted);
            ADCAdManager.RemoveOnVideoFinishedMethod(OnADCVideoFinished);
        }

        void OnVideoStarted()
        {
            AdManager.Log("AdColony StartedVidos");
        }

        void OnVideoFinished(bool adShown)
        {
            AdManager.Log("AdColony FinishedVidos - " + adShown);
        }

        void OnAdAvailabilityChange(bool avail, string zoneId)
        {
            AdManager.Log("AdColony Availability Changed to available=" + avail + " In zone: " + zoneId);
        }

        void OnADCVideoStarted()
        {
            Debug.Log("AdColony StartedVidos");
        }

        void OnADCVideoFinished(bool adShown)
        {
            Debug.Log("AdColony FinishedVidos - " + adShown);
            // Only a shown video reduces the waiting time; a finish with adShown false is just
            // logged.
            if (adShown)
            {
                AdManager.VideoClosed();
            }
        }
    }
}
