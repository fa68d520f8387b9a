// Stand-in for the Tappx ad SDK: a ready-made manager instance whose interstitial is a test ad with no events (the game reports show, click and close itself); the show still uses up AdTest.ClickNext.
public class TappxManagerUnity
{
    public static TappxManagerUnity mInstance = new TappxManagerUnity();

    public void showInterstitial() => AdStandIn.Show("Tappx interstitial", null, null, null);
}
