// Stand-in for the Unity Ads SDK: the game never initialises it, so its test video is available from the start (told to the campaigns delegate on the frame after it is set); shown, it reports show and video started, then on a later frame video completed (not skipped) and hide. No click event.
public static class UnityAds
{
    public delegate void UnityAdsCampaignsAvailable();
    public delegate void UnityAdsCampaignsFetchFailed();
    public delegate void UnityAdsShow();
    public delegate void UnityAdsHide();
    public delegate void UnityAdsVideoCompleted(string rewardItemKey, bool skipped);
    public delegate void UnityAdsVideoStarted();

    static UnityAdsShow shown;
    static UnityAdsHide hidden;
    static UnityAdsVideoCompleted completed;
    static UnityAdsVideoStarted started;

    public static void setCampaignsAvailableDelegate(UnityAdsCampaignsAvailable d) => AdStandIn.Later(() => d?.Invoke());
    public static void setCampaignsFetchFailedDelegate(UnityAdsCampaignsFetchFailed d) { }
    public static void setShowDelegate(UnityAdsShow d) => shown = d;
    public static void setHideDelegate(UnityAdsHide d) => hidden = d;
    public static void setVideoCompletedDelegate(UnityAdsVideoCompleted d) => completed = d;
    public static void setVideoStartedDelegate(UnityAdsVideoStarted d) => started = d;

    public static bool canShowAds() => true;

    public static bool show(string zoneId)
    {
        AdStandIn.Show("UnityAds " + zoneId,
            () => { shown?.Invoke(); started?.Invoke(); },
            null,
            () => { completed?.Invoke("", false); hidden?.Invoke(); });
        return true;
    }
}
