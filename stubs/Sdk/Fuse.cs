// Stand-in for the Fuse SDK (FuseBoxx analytics, FuseAPI ads): a session starts on the call and runs SessionStartAction; levels, currency, purchases and events print a line (the last event is kept for tests); no remote config. FuseAPI has one test video ad, available on the frame after CheckAdAvailable.
using System;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;

public static class FuseBoxx
{
    public static bool enableLogs;
    public static Action SessionStartAction;
    public static string LastEventName;
    public static Hashtable LastEventVariables;

    public static void StartSession(string key)
    {
        Debug.Log("FuseBoxx: session started (key " + key + ")");
        SessionStartAction?.Invoke();
    }

    public static void RegisterLevel(int level) => Debug.Log("FuseBoxx: level " + level);

    public static void RegisterCurrency(int type, int balance) => Debug.Log("FuseBoxx: currency " + type + " balance " + balance);

    public static void RegisterEvent(string name, Hashtable variables)
    {
        LastEventName = name;
        LastEventVariables = variables;
        var line = new StringBuilder("FuseBoxx: event " + name);
        if (variables != null)
            foreach (var key in variables.Keys.Cast<object>().OrderBy(k => k.ToString(), StringComparer.Ordinal))
                line.Append(' ').Append(key).Append('=').Append(variables[key]);
        Debug.Log(line.ToString());
    }
}

public static class FuseAPI
{
    public enum PurchaseState { PURCHASED }

    static bool adAvailable;

    public static event Action<int, int> AdAvailabilityResponse;
    public static event Action AdDisplayed;
    public static event Action AdClicked;

    public static void CheckAdAvailable(string zone) =>
        AdStandIn.Later(() => { adAvailable = true; AdAvailabilityResponse?.Invoke(1, 0); });

    public static void ShowAd(string zone)
    {
        if (!adAvailable)
        {
            Debug.Log("FuseAPI " + zone + ": no ad available");
            return;
        }
        AdStandIn.Show("FuseAPI " + zone, () => AdDisplayed?.Invoke(), () => AdClicked?.Invoke(), null);
    }

    public static void RegisterInAppPurchase(PurchaseState state, string token, string productId, string transactionId, DateTime purchaseTime, string developerPayload, double price, string currency) =>
        Debug.Log("FuseAPI: in-app purchase " + state + " " + productId + " order " + transactionId + " at " + purchaseTime.ToString("u") + " price " + price + " " + currency);
}
