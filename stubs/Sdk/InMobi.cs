// Stand-in for the InMobi Android ad SDK: a test interstitial whose state is "READY" from the frame after loadInterstitial on ("INIT" before); shown, it opens and closes on a later frame. The game hears no InMobi events.
using UnityEngine;

public static class InMobiAndroid
{
    static bool ready;

    public static void init(string appId, object location) => Debug.Log("InMobi: started (app " + appId + ")");

    public static void loadInterstitial(string appId) => AdStandIn.Later(() => ready = true);

    public static string getInterstitialState() => ready ? "READY" : "INIT";

    public static void showInterstitial()
    {
        if (ready) AdStandIn.Show("InMobi interstitial", null, null, null);
        else Debug.Log("InMobi interstitial: not loaded");
    }
}
