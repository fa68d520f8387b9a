/*
 * Contract for an ad provider: setup, event toggling, readiness checks, showing ads, priorities
 * and a per-country exclusion test.
 */
namespace Ads
{
	internal interface IAds
	{
		void Init();
		void ShowVideoAds();
		void ShowInterstitalAds();
		void EnableEvents();
		void DisableEvents();
		bool GetVideoReady();
		bool GetInterstitialReady();
		string GetName();
		int GetInterstitialPriority();
		int GetVideoPriority();
		bool inBlackList(string country);
	}
}
