// Stand-in for the OpenIAB (OnePF) billing SDK: billing is supported (billingSupportedEvent on the frame after init, as the game subscribes in OnEnable, after the Awake that calls init); the rest answers on the call itself: queryInventory fails (prices stay the game's defaults), purchaseProduct answers unpaid (purchaseFailedEvent) unless a test called OpenIAB.SetNextPurchasePaid() first (then, once, purchaseSucceededEvent with a Purchase of that sku), consumeProduct succeeds.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    // Never made here: the inventory query always fails.
    public class SkuDetails
    {
        SkuDetails() { }
        public string Price { get; }
        public string CurrencyCode { get; }
        public string PriceValue { get; }
    }

    // Never made here: the inventory query always fails.
    public class Inventory
    {
        Inventory() { }
        public SkuDetails GetSkuDetails(string sku) => null;
    }

    public class Purchase
    {
        internal Purchase(string sku, string orderId, long purchaseTime, string developerPayload)
        {
            Sku = sku;
            OrderId = orderId;
            PurchaseTime = purchaseTime;
            DeveloperPayload = developerPayload;
        }

        public string Sku { get; }
        public string OrderId { get; }
        public long PurchaseTime { get; }   // milliseconds since 1970-01-01 UTC
        public string DeveloperPayload { get; }
    }

    public static class OpenIAB
    {
        static bool nextPaid;
        static int orders;

        // For tests only: the next purchaseProduct is paid.
        public static void SetNextPurchasePaid() => nextPaid = true;

        public static void init(Options o) => AdStandIn.Later(OpenIABEventManager.BillingSupported);

        public static void queryInventory(string[] skus) => OpenIABEventManager.QueryInventoryFailed("no store here (billing stand-in)");

        public static void purchaseProduct(string sku, string payload)
        {
            if (!nextPaid)
            {
                Debug.Log("OpenIAB: purchase of " + sku + " not paid");
                OpenIABEventManager.PurchaseFailed(1, "unpaid: no purchase is made here (billing stand-in)");
                return;
            }
            nextPaid = false;
            var purchase = new Purchase(sku, "TEST.ORDER." + ++orders, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), payload);
            Debug.Log("OpenIAB: purchase of " + sku + " paid, order " + purchase.OrderId);
            OpenIABEventManager.PurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase p) => OpenIABEventManager.ConsumeSucceeded(p);
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() => billingSupportedEvent?.Invoke();
        internal static void QueryInventoryFailed(string error) => queryInventoryFailedEvent?.Invoke(error);
        internal static void PurchaseSucceeded(Purchase p) => purchaseSucceededEvent?.Invoke(p);
        internal static void PurchaseFailed(int code, string message) => purchaseFailedEvent?.Invoke(code, message);
        internal static void ConsumeSucceeded(Purchase p) => consumePurchaseSucceededEvent?.Invoke(p);
    }
}
