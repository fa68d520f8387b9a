// Stand-in for the AdColony video ad SDK: the game never configures AdColony, so its test video is available from the start; shown, it reports video started, then on a later frame video finished (shown = true). No click event.
using System;

public static class AdColony
{
    public static bool IsVideoAvailable(string zoneId) => true;

    public static bool ShowVideoAd()
    {
        AdStandIn.Show("AdColony video", ADCAdManager.VideoStarted, null, ADCAdManager.VideoFinished);
        return true;
    }
}

public static class ADCAdManager
{
    static Action started;
    static Action<bool> finished;

    public static void AddOnVideoStartedMethod(Action a) => started += a;
    public static void AddOnVideoFinishedMethod(Action<bool> a) => finished += a;
    public static void RemoveOnVideoStartedMethod(Action a) => started -= a;
    public static void RemoveOnVideoFinishedMethod(Action<bool> a) => finished -= a;

    internal static void VideoStarted() => started?.Invoke();
    internal static void VideoFinished() => finished?.Invoke(true);
}
