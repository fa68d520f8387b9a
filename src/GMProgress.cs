/*
 * Holds a player's saved progress together with game and ad settings: score, hint counters,
 * capacity, level and a table of level-up prices, per-network ad ordering numbers and on/off
 * flags, store identifiers, money counters and two choice strings. The class has no methods, so
 * other code reads and writes these fields directly. Only the two fields marked NonSerialized are
 * left out when the object is serialized, so they hold their defaults after a load.
 */
using System;


[System.Serializable]
public class GMProgress
{
	/// <summary>
	/// NonSerialized covers only the field directly below it, so Score and the hint fields after it
	/// are still serialized.
	/// </summary>
	[System.NonSerialized]
    public int MultiSessionTime;
    public float Score;
	
    public float Hint_Delete;

    public float Hint_Undo;

    public float Hint_Create;

    public float Hint_Drip_Cell;

    public float Hint_Swap;
	
	[System.NonSerialized]
    public int HintNumber;

    public float Capacity = 1024;

    public int Level   = 1;

    /// <summary>
    /// Fixed price steps for levels up to the eighth; the two coefficients below are stored beside
    /// them, and nothing in this class applies them.
    /// </summary>
    public float startLevelUpPrice  = 300;

    public float levelUpPrice_2 = 3000;

    public float levelUpPrice_3 = 15000;

    public float levelUpPrice_4 = 40000;

    public float levelUpPrice_5 = 100000;

    public float levelUpPrice_6 = 230000;

    public float levelUpPrice_7 = 500000;

    public float levelUpPrice_8 = 1000000;

    public float nextLevelUpCoef = 2.15f;

    public float nextLevelUpCoef2 = 2.15f;

    public int maxLevel = 99;

    public float reduceTimerCoef = 1;

    public string adKeyStatus = "Not checked";

    public string AdColonyAppId = "0";
    public string CBAppId = "0";
    public string Inmobiappid = "0";
    public string HeyZapAppId = "0";
    public string UnityAdsAndroidAppId = "0";

    /// <summary>
    /// Each interstitial network gets a distinct number from 1 to 7, and each video network below a
    /// distinct number from 1 to 8.
    /// </summary>
    public int Interstitial_InMobiAndroidNumber = 1;
    public int Interstitial_SuperSonicNumber = 2;

    public int Interstitial_ChartBoostNumber = 3;

    public int Interstitial_HeyZapAdsNumber = 4;
    public int Interstitial_AdBuddizNumber = 5;
    public int Interstitial_AdMobNumber = 6;
    public int Interstitial_Tappx = 7;
	
	
    public int Video_UnityAdsNumber = 1;
    public int Video_AdColonyNumber = 2;
    public int Video_ChartBoostNumber = 3;

    public int Video_SuperSonicNumber = 4;

    public int Video_HeyZapAdsNumber = 5;

    public int Video_Vungle = 6;

    public int Video_FuseBoxxNumber = 7;
    public int Video_AdMobNumber = 8;


    /// <summary>
    /// Each network flag is an int that starts at 1.
    /// </summary>
    public int UnityAdsOn = 1;

    public int InMobiOn = 1;

    public int ChartBoostOn = 1;

    public int AdColonyOn = 1;

    public int FuseboxxAdOn = 1;

    public int HeyZappOn = 1;

    public int AdBuddizOn = 1;

    public int AdMobOn = 1;

    public int SuperSonicOn = 1;

    public int TappxOn = 1;

    public int VungleOn = 1;

    public float bundleVersion = 4.6f;

    public string marketIdAndroid = "com.jalnotia.sio2048";
    public string marketIdIos = "0";
    
    /// <summary>
    /// The money counters start at zero and are serialized like the other public fields.
    /// </summary>
    public int money1;
    public int money2;
    public int money3;
    public int money4;

    /// <summary>
    /// Both strings default to "Save_Progress".
    /// </summary>
    public string choiceAfterWasted = "Save_Progress";
	public string buyingItem = "Save_Progress";
}
