/*
 * Chooses and shows ads across several networks through their common IAds interface. Start looks
 * up the country once. InitAllAds then fills the static AdsServices list with one service per
 * network whose GMDataMngr.GameProgress flag is 1, and initialises each one. Three seconds later
 * WaitClose hides the wait view and runs a first check chosen by AdType. A check scans services
 * for readiness into a name list only when that list is empty, orders it by ascending priority,
 * shows the first entry and removes its name. Network close callbacks come back through
 * InterstitialClosed and VideoClosed, which shorten the end-game or hint timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Net;
using UnityEngine;

namespace Ads
{
    class AdManager : MonoBehaviour
    {

        Ad_AdBuddiz     ad_adbuddiz;
        Ad_AdColony     ad_adcolony;
        Ad_AdMob        ad_admob;
        Ad_Chartboost   ad_chartboost;
        Ad_FuseboxxAd   ad_fuseboxxad;
        Ad_HeyZap       ad_heyzap;
        Ad_InMobi       ad_inmobi;
        Ad_SuperSonic   ad_supersonic;
        Ad_UnityAds     ad_unityads;
        Ad_Tappx        ad_tappx;
        Ad_Vungle       ad_vungle;


        /// <summary>
        /// Copied from the static _adColonyZoneId when the component is created, so reassigning the
        /// static later does not change it; Ad_AdColony reads the static, not this field.
        /// </summary>
        public string AdColonyZoneId        = _adColonyZoneId;
        public string CBAppSignature        = "YOUR_CHARTBOOST_APP_SIGNATURE";

        /// <summary>
        /// Static, so every AdManager instance and every scene load share one service list.
        /// </summary>
        private  static List<IAds> AdsServices              = new List<IAds>();
        /// <summary>
        /// Names of services found ready for video or interstitials. A list is rescanned only once
        /// it is empty, so a name stays listed after its network stops being ready, until it is
        /// shown and removed.
        /// </summary>
        private  static List<string> VideoAdsList               = new List<string>();
        private  static List<string> InterstitialAdsList        = new List<string>();

        
        public static string _adColonyAppId = "YOUR_ADCOLONY_APP_ID";
        public static string _adColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

        public static string CBAppId = "YOUR_CHARTBOOST_APP_ID";

        public static string _inmobiappid   = "YOUR_INMOBI_APP_ID";

        
        /// <summary>
        /// Set from _inmobiappid once, at class initialisation; HeyZapAppId and UnityAdsAppId below
        /// work the same way, so later changes to the underscored fields do not reach them.
        /// </summary>
        public static string Inmobiappid    = _inmobiappid;

        public static string _HeyZapAppId = "YOUR_HEYZAP_APP_ID";
        public static string HeyZapAppId = _HeyZapAppId;

        public static string _unityAdsAppId = "YOUR_UNITY_ADS_GAME_ID";
        public static string UnityAdsAppId = _unityAdsAppId;

        public static string _adBuddizAppId    = "YOUR_ADBUDDIZ_PUBLISHER_KEY";

        public static string AdMobVideoID        = "YOUR_ADMOB_VIDEO_AD_UNIT_ID";
        public static string AdMobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

       
        public static string SupersonicAppID = "YOUR_SUPERSONIC_APP_ID";
        public static string SupersonicUserID = "1";

        public static string VungleAppId = "YOUR_VUNGLE_APP_ID";

        private static bool _inmobiandroidmanagerfailedtoloadinterstitials = true;


        public static bool _fuseAdAvailable = false;

        /// <summary>
        /// This value means the country has not been looked up yet. GetCountry queries only while
        /// it remains, and the blacklist arrays are compared against whatever string is stored
        /// here.
        /// </summary>
        public static string current_country = "current_country";

        public static string[] UnityAdsBlacklistedCountries = { "clear" };


        /// <summary>
        /// The cache methods below test each array with Contains against current_country; a match
        /// skips that network's fetch.
        /// </summary>
        public static string[] InMobiBlackListedCountries = { "UA" };
        public static string[] ChartBoostBlackListedCountries = { "clear" };
        public static string[] AdColonyBlackListedCountries = { "clear" };
        public static string[] FuseboxxBlackListedCountries = { "RU" };
        public static string[] HeyZappBlackListedCountries = { "clear" };
        public static string[] AdBuddizBlackListedCountries = { "clear" };
        public static string[] AdBMobBlackListedCountries = { "clear" };


        public static void GetCountry()
        {
            // DownloadString blocks the calling thread, here Start on the main thread, until the
            // request returns or fails. A failure is only logged and leaves this value in place,
            // so the next call tries again. A success stores the response body as it is.
            if (current_country == "current_country")
            {
                try
                {

                    // The request may only answer from the cache, so it fails when nothing is cached there.
                    current_country = new WebClient { CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheOnly) }.DownloadString("http://api.hostip.info/country.php");
                    Debug.Log("AD MANAGER: GetCountry = " + current_country);
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
            }
        }


       


        // sorting by Priority from GameDataManager
        public static List<string> SortedVideoList()
        {
            // Maps each service name to its video priority. Dictionary.Add throws if two services
            // return the same name, and also throws if GetName is still null because Init has not
            // run.
            var priorityList = new Dictionary<string, int>();
            foreach (var service in AdsServices)
            {
                priorityList.Add(service.GetName(), service.GetVideoPriority());
            }

            // Ascending, so the lowest number is shown first: AdColony with priority 3 comes
            // before AdMob left at the default 100.
            var sortedList = from entry in priorityList orderby entry.Value ascending select entry;

            // Keeps only names already in VideoAdsList, so the result is the ready services in
            // priority order; a listed name that matches no service drops out.
            return sortedList.Where(s => VideoAdsList.Contains(s.Key)).Select(s => s.Key).ToList();
        }

        public static List<string> SortedInterstitialList()

        {
            // Same ranking as SortedVideoList, but using each service's interstitial priority.
            var priorityList = new Dictionary<string, int>();
            foreach (var service in AdsServices)
            {
                priorityList.Add(service.GetName(), service.GetInterstitialPriority());
            }

            var sortedList = from entry in priorityList orderby entry.Value ascending select entry;

            return sortedList.Where(s => InterstitialAdsList.Contains(s.Key)).Select(s => s.Key).ToList();
        }



        void OnEnable()
        {
        }




        void Start()
        {
            GetCountry();
             // The country lookup runs first and blocks until done, and all services are created
             // and initialised before any check can run.
             InitAllAds();
        
            StartCoroutine(WaitClose());
        }

        IEnumerator WaitClose()
        {
            // The first scan runs three seconds after InitAllAds, so only ads that finished
            // loading by then count as ready.
            yield return new WaitForSeconds(3);
            GameManager.main_VC.wait_VC.active = false;


            // "Some" and "Video" both check video only, "Banner" checks interstitials, and any
            // other AdType runs no check; a check that finds a ready ad also shows it.
            if (GameManager.main_VC.AdType == "Some") CheckAvailableVideoAd();
            else if (GameManager.main_VC.AdType == "Video") CheckAvailableVideoAd();
            else if (GameManager.main_VC.AdType == "Banner") CheckAvailableInterstitialAd();

        }


        void OnDisable()
        {
        }






        /// <summary>
        /// Adds one service per network whose flag is 1. The list is static, so it is emptied first;
        /// a second call, from a second load of the scene, builds it anew.
        /// </summary>
        public void InitAllAds()
        {
            AdsServices.Clear();

            if (GMDataMngr.GameProgress.AdBuddizOn == 1)    { AdsServices.Add(ad_adbuddiz    = new Ad_AdBuddiz());    }

            if (GMDataMngr.GameProgress.AdColonyOn == 1)    { AdsServices.Add(ad_adcolony    = new Ad_AdColony());    }

            if (GMDataMngr.GameProgress.AdMobOn == 1)       { AdsServices.Add(ad_admob       = new Ad_AdMob());       }

            if (GMDataMngr.GameProgress.ChartBoostOn == 1)  { AdsServices.Add(ad_chartboost  = new Ad_Chartboost());  }

            if (GMDataMngr.GameProgress.FuseboxxAdOn == 1)  { AdsServices.Add(ad_fuseboxxad  = new Ad_FuseboxxAd());  }

            if (GMDataMngr.GameProgress.HeyZappOn == 1)     { AdsServices.Add(ad_heyzap      = new Ad_HeyZap());      }

            if (GMDataMngr.GameProgress.InMobiOn == 1)      { AdsServices.Add(ad_inmobi      = new Ad_InMobi());      }

            if (GMDataMngr.GameProgress.SuperSonicOn == 1)  { AdsServices.Add(ad_supersonic  = new Ad_SuperSonic());  }

            if (GMDataMngr.GameProgress.UnityAdsOn == 1)    { AdsServices.Add(ad_unityads    = new Ad_UnityAds());    }

            if (GMDataMngr.GameProgress.TappxOn == 1)       { AdsServices.Add(ad_tappx       = new Ad_Tappx());    }

            if (GMDataMngr.GameProgress.VungleOn == 1)      { AdsServices.Add(ad_vungle      = new Ad_Vungle());      }




            // Init runs only after every service is added, and Init sets the name that logging and
            // sorting read, so GetName returns null before this loop.
            foreach (var iAds in AdsServices)
            {
                iAds.Init();
                Log(iAds.GetName() + " Init...");
            }
        }




        /// <summary>
        /// Checks interstitials before videos, and each check may show an ad, so one call can show
        /// one of each.
        /// </summary>
        public void CheckAllAds()
        {
            CheckAvailableInterstitialAd();
            CheckAvailableVideoAd();
        }

        public static void ClickOnInterstitial()
        {
            Log("CLICK On Interstitial");
            MissionControler.Instance.ClickOnBanner();
        }

        public static void InterstitialClosed()
        {
            Log("CLOSED Interstitial");
            MissionControler.Instance.CheckIsClickedAfterClose();
            ReduceWaitingTime(Constant.GetBannerReduceTimeValue());
        }

        public static void VideoClosed()
        {
            Log("CLOSED Video");
            ReduceWaitingTime(Constant.GetVideoReduceTimeValue());
        }

        private static bool CheckAvailableInterstitialAd()
        {
            // The scan runs only on an empty list; otherwise the remaining names are reused
            // without asking the networks again.
            if (InterstitialAdsList.Count == 0)
            {
                Log("CHECK Available Interstitial Ads!");
                foreach (var iAds in AdsServices)
                {

                    // Services that are not ready are only logged, and are not asked again until
                    // the list empties.
                    if (iAds.GetInterstitialReady())
                    {
                        InterstitialAdsList.Add(iAds.GetName());
                        Log("+ YES: " + iAds.GetName() + " InterstitialAds");
                    }
                    else
                    {
                        Log("- NO : " + iAds.GetName() + " InterstitialAds");
                    }

                }
            }



            // Replaces the list with a newly sorted one; names of services no longer in
            // AdsServices drop out here.
            InterstitialAdsList = SortedInterstitialList();

            Debug.Log("InterstitialList.Count = " + InterstitialAdsList.Count);

            // This method and GetInterstitialAd call each other only in opposite states: this call
            // needs a non-empty list, and GetInterstitialAd calls back only on an empty one, so
            // the pair recurses at most once.
            if (InterstitialAdsList.Count > 0)
            {
                return GetInterstitialAd();
            }
            return false;
        }

        private static bool CheckAvailableVideoAd()
        {
            if (VideoAdsList.Count == 0)
            {
                Log("CHECK Available Video Ads!");
                foreach (var iAds in AdsServices)
                {
                    if (iAds.GetVideoReady())
                    {
                        VideoAdsList.Add(iAds.GetName());
                        Log("+ YES: " + iAds.GetName() + " Video");
                    }
                    else
                    {
                        Log("- NO : " + iAds.GetName() + " Video");
                    }

                }
            }

            VideoAdsList = SortedVideoList();

            Debug.Log("VideoList.Count = " + VideoAdsList.Count);

            if (VideoAdsList.Count > 0)
            {
                return GetVideoAd();
            }
            return false;
        }

        private static bool GetInterstitialAd()
        {
            if (InterstitialAdsList.Count == 0)
            {
                Log("No Interstitial Ads! Check again!");

                // A rescan that finds a ready service shows it through this method again; one that
                // finds none ends with false.
                return CheckAvailableInterstitialAd(); 

            }

            // Taken before the show, so true means a show was requested, not that the network
            // displayed anything.
            bool check = InterstitialAdsList.Count > 0;

            if (InterstitialAdsList.Count > 0)
            {
                // The first name has the lowest priority number and is removed after the show, so
                // repeated calls walk down the list: from [AdMob, Chartboost] the first call shows
                // AdMob and leaves [Chartboost].
                string nameAdsForShow = InterstitialAdsList[0];
                Log(  "Show interstitial - " + nameAdsForShow );

                foreach (var iAds in AdsServices)
                {
                    if (iAds.GetName() == nameAdsForShow)
                    {
                        // Removing from InterstitialAdsList inside this loop is allowed because
                        // the loop iterates AdsServices, not the name list.
                        iAds.ShowInterstitalAds();
                        InterstitialAdsList.Remove(iAds.GetName());
                    }
                }

            }
            return check;
        }

        private static bool GetVideoAd()
        {
            if (VideoAdsList.Count == 0)
            {
                Log("No Video Ads! Check again!");

                // Same as the interstitial path: an empty video list triggers one
                // CheckAvailableVideoAd, which returns false if nothing is ready.
                return CheckAvailableVideoAd();
            }

            bool check = VideoAdsList.Count > 0;

            if (VideoAdsList.Count > 0)
            {
                string nameAdsForShow = VideoAdsList[0];
                Log( "Show video - " + nameAdsForShow);
                

                foreach (var iAds in AdsServices)
                {
                    if (iAds.GetName() == nameAdsForShow)
                    {
                        iAds.ShowVideoAds();
                        VideoAdsList.Remove(iAds.GetName());
                    }
                }

            }
            return check;
        }



        private static void CacheAvailableInterstitialAd()
        {
            Debug.Log("CacheAvailableInterstitialAd");
            // Convert.ToBoolean treats any nonzero flag as on, while InitAllAds needs exactly 1,
            // so a flag of 2 fetches here but adds no service.
            if (!HeyZappBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.HeyZappOn))
            {

                HZInterstitialAd.fetch("default");
            }

            if (!FuseboxxBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.FuseboxxAdOn))
            {
                FuseAPI.CheckAdAvailable("Default");
                
            }

            if (!InMobiBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.InMobiOn))
            {
                    InMobiAndroid.loadInterstitial(_inmobiappid);
            }

            // Without braces, only the cacheInterstitial statement below is conditional; the same
            // holds for the AdBuddiz check.
            if (!ChartBoostBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.ChartBoostOn))


                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Interstitials);

             if (!AdBuddizBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.AdBuddizOn))
             AdBuddizBinding.CacheAds();

            if (!AdBMobBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.AdMobOn))
            {
            }
        }

        private static void CacheAvailableVideoAd()
        {
            Debug.Log("CacheAvailableVideoAd");
            if (!HeyZappBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.HeyZappOn))
            {
                HZVideoAd.fetch("default");
            }

            if (!FuseboxxBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.FuseboxxAdOn))
            {
                FuseAPI.CheckAdAvailable("Default");
            }

            // For video, Chartboost is cached with cacheInterstitial at the Video location.
            if (!ChartBoostBlackListedCountries.Contains(current_country) && Convert.ToBoolean(GMDataMngr.GameProgress.ChartBoostOn))
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Video);

           
        }


        /// <summary>
        /// The two views are checked independently, so if both flags are true, both timers lose the
        /// same number of seconds.
        /// </summary>
        private static void ReduceWaitingTime(int seconds)
        {
            if (GameManager.main_VC.IsEndView) GameManager.main_VC.endGamePromo_VC.ReduceEndGameTime(seconds);
            if (GameManager.main_VC.IsHintView) GameManager.main_VC.hint_VC.ReduceHintTime(seconds);
        }


        /// <summary>
        /// Video is tried before interstitials, and the error view appears only when both paths
        /// come up empty, each after its one rescan.
        /// </summary>
        public static void ShowSomeAd()
        {
            if (GetVideoAd()) { Log("VideoAd"); return; }
            if (GetInterstitialAd()) { Log("InterstitialAd"); return; }

            Log("NoAds");
            GameManager.main_VC.error_VC.ShowNoAdsError();

        }

        public static void ShowInterstitialAd()
        {
            if (GetInterstitialAd()) { Log("InterstitialAd"); return; }

            Log("NOInterstitialAds");
            GameManager.main_VC.error_VC.ShowNoAdsError();
        }

        public static void ShowVideoAd()
        {
            if (GetVideoAd()) { Log("VideoAd"); return; }
            Log("NOVideoAds");
            GameManager.main_VC.error_VC.ShowNoAdsError();
        }


        /// <summary>
        /// Instance wrappers that let the static video and interstitial shows be called through
        /// this component.
        /// </summary>
        public void ShowVideo()
        {
            ShowVideoAd();
        }

        public void ShowVBanner()
        {
            ShowInterstitialAd();
        }





        public static void Log(string massage)
        {
            Debug.Log("AdManager: " + massage);
        }
    }
}
