/*
 * Holds what each ad network class shares: a name, readiness flags, video and interstitial
 * priorities starting at 100, and a country list.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Ads
{
    public class AdBase : MonoBehaviour
    {
        public string adName;

     
      

        public bool initSuccsess;

        public bool isVideoReady;
        public bool isInterstitialReady;


        public int interstitialPriority = 100;
        public int videoPriority = 100;

       
        public List<string> CountriesBlacklisted = new List<string>();
       
    }
}
