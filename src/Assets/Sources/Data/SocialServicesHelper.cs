/*
 * Wraps Google Play Games sign-in, leaderboards and achievements, and OpenIAB in-app billing
 * behind one Unity component and a set of static members that other code calls. Awake activates
 * Play Games, starts sign-in and initializes billing, while OnEnable subscribes the handlers that
 * receive billing results. When billing is reported as supported, the inventory for the six SKUs
 * is queried, and the reply overwrites the static default prices, currency codes and
 * micro-amounts. A purchase started through PurchaseProduct or PurchaseHint comes back in
 * purchaseSucceededEvent, which grants the item, records it, consumes the purchase and registers
 * it with FuseAPI using the cached price. Hint purchases depend on shared static state: hintnumber
 * must be set before the purchase so the success handler unlocks the right hint.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using OnePF;
using Core;

namespace Assets.Sources.Data
{
    public class SocialServicesHelper : MonoBehaviour
    {
        /// <summary>
        /// Set to true once billing reports it is supported; nothing shown here sets it back to
        /// false.
        /// </summary>
        public static bool _isInitialized;
        /// <summary>
        /// Index of the hint being bought, written by PurchaseHint and read later by
        /// purchaseSucceededEvent, so only one hint purchase can be in flight at a time without
        /// overwriting it.
        /// </summary>
        public static int hintnumber;
        /// <summary>
        /// Flags recording whether the inventory query succeeded and what each of the two sign-in
        /// callbacks in Awake returned.
        /// </summary>
        public bool isqueryInventory, isPlayGames, authCallBack;
		
        /// <summary>
        /// Currency codes for each product, "$" until queryInventorySucceededEvent replaces them
        /// with the store's CurrencyCode; they are passed with the micro-amount when a purchase is
        /// registered with FuseAPI.
        /// </summary>
        public static string hintpriceCurrency = "$";
        public static string endgamepriceCurrency = "$";
        public static string savefieldpriceCurrency = "$";
        public static string coinsSmallpriceCurrency = "$";
        public static string coinsMediumpriceCurrency = "$";
        public static string coinsLargepriceCurrency = "$";

        /// <summary>
        /// Prices in millionths of a currency unit, so 990000 stands for 0.99 and 2990000 for 2.99;
        /// these defaults match the display strings below until the inventory reply recomputes
        /// them.
        /// </summary>
        public static int hintpriceMicros = 990000;
        public static int endgamepriceMicros = 990000;
        public static int savefieldpriceMicros = 990000;
        public static int coinsSmallpriceMicros = 2990000;
        public static int coinsMediumpriceMicros = 4990000;
        public static int coinsLargepriceMicros = 9990000;
		
        /// <summary>
        /// Display-ready price strings that stand in until the store's localized Price values
        /// arrive from the inventory query.
        /// </summary>
        public static string hintprice = "$0.99";
        public static string endgameprice = "$0.99";
        public static string savefieldprice = "$0.99";
        public static string coinsSmallprice = "$2.99";
        public static string coinsMediumprice = "$4.99";
        public static string coinsLargeprice = "$9.99";
		
        /// <summary>
        /// Default leaderboard used by the single-argument ReportScoreToLeaderboard overload.
        /// </summary>
        public static string Leaderboard = "<LEADERBOARD_ID>";
        /// <summary>
        /// Product SKUs; the same six strings are registered in InitIAB, queried in
        /// billingSupportedEvent, and compared against purchase.Sku in purchaseSucceededEvent, so a
        /// change must be mirrored in the store listing.
        /// </summary>
        public static string hintPurchaseSKU = "com.allalor.hint";
        public static string endGamePurchaseSKU = "com.allalor.end_game";
        public static string saveFieldPurchaseSKU = "com.allalor.save_field";
        public static string coinsSmallPackPurchaseSKU = "com.allalor.coins";
        public static string coinsMediumPackPurchaseSKU = "com.allalor.mcoins";
        public static string coinsLargePackPurchaseSKU = "com.allalor.bigcoins";
		
        /// <summary>
        /// Activate must run before the cast, because it installs PlayGamesPlatform as
        /// Social.Active; otherwise the cast of Social.Active would fail. Billing is initialized
        /// between the two sign-in calls, and each sign-in result is stored in its own flag.
        /// </summary>
        void Awake()
        {
            //Play games sing in
            PlayGamesPlatform.Activate();
            ((PlayGamesPlatform)Social.Active).Authenticate(isSuccessful => { isPlayGames = isSuccessful; });
            //iap init
            InitIAB();
            //Login
            Social.localUser.Authenticate((bool callback) => {
                                                               authCallBack = callback; });
        }
        /// <summary>
        /// Builds OpenIAB options with full purchase verification and registers the same public key
        /// both under the Google store name and under each of the six SKUs, then starts billing;
        /// the outcome arrives through billingSupportedEvent or billingNotSupportedEvent.
        /// </summary>
        public void InitIAB()
        {
            string key = "<GOOGLE_PLAY_PUBLIC_KEY>";
            var options = new Options();
            options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
            options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, key);
            options.storeKeys.Add(hintPurchaseSKU, key);
            options.storeKeys.Add(endGamePurchaseSKU, key);
            options.storeKeys.Add(saveFieldPurchaseSKU, key);
            options.storeKeys.Add(coinsSmallPackPurchaseSKU, key);
            options.storeKeys.Add(coinsMediumPackPurchaseSKU, key);
            options.storeKeys.Add(coinsLargePackPurchaseSKU, key);
            OpenIAB.init(options);
        }

        void Update()
        {
        }
        /// <summary>
        /// Handlers are attached while the component is enabled; because Unity calls Awake before
        /// OnEnable, they are attached after InitIAB has been called.
        /// </summary>
        private void OnEnable()
        {
            // Subscribe to all events
            OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }

        /// <summary>
        /// Detaches exactly the handlers attached in OnEnable so that a disabled or destroyed
        /// component no longer receives billing callbacks.
        /// </summary>
        private void OnDisable()
        {
            // Unsubscribe from all events
            OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }
        #region IAB events
        /// <summary>
        /// Billing is ready, so the six SKUs are queried in one call; the prices come back in
        /// queryInventorySucceededEvent.
        /// </summary>
        private void billingSupportedEvent()
        {
            Debug.Log("OpenIAB_________isInitialized true! ");
            _isInitialized = true;
            OpenIAB.queryInventory(new[] { hintPurchaseSKU, endGamePurchaseSKU, saveFieldPurchaseSKU, coinsSmallPackPurchaseSKU, coinsMediumPackPurchaseSKU, coinsLargePackPurchaseSKU });
        }
        private void billingNotSupportedEvent(string error)
        {
            Debug.Log("OpenIAB_______isInitialized error! " + error);
        }

        /// <summary>
        /// Copies the store's price string, currency code and numeric price for every SKU into the
        /// static fields, so later purchase registrations use the store's values rather than the
        /// defaults.
        /// </summary>
        private void queryInventorySucceededEvent(Inventory inventory)
        {
            Debug.Log("OpenIAB_______isqueryInventory true! ");
            isqueryInventory = true;
            // price for product
            hintprice = inventory.GetSkuDetails(hintPurchaseSKU).Price;
            endgameprice = inventory.GetSkuDetails(endGamePurchaseSKU).Price;
            savefieldprice = inventory.GetSkuDetails(saveFieldPurchaseSKU).Price;
            coinsSmallprice = inventory.GetSkuDetails(coinsSmallPackPurchaseSKU).Price;
            coinsMediumprice = inventory.GetSkuDetails(coinsMediumPackPurchaseSKU).Price;
            coinsLargeprice = inventory.GetSkuDetails(coinsLargePackPurchaseSKU).Price;

            // currency for product
            hintpriceCurrency = inventory.GetSkuDetails(hintPurchaseSKU).CurrencyCode;
            endgamepriceCurrency = inventory.GetSkuDetails(endGamePurchaseSKU).CurrencyCode;
            savefieldpriceCurrency = inventory.GetSkuDetails(saveFieldPurchaseSKU).CurrencyCode;
            coinsSmallpriceCurrency = inventory.GetSkuDetails(coinsSmallPackPurchaseSKU).CurrencyCode;
            coinsMediumpriceCurrency = inventory.GetSkuDetails(coinsMediumPackPurchaseSKU).CurrencyCode;
            coinsLargepriceCurrency = inventory.GetSkuDetails(coinsLargePackPurchaseSKU).CurrencyCode;
			
            // price for product
            hintpriceMicros = (int)(float.Parse(inventory.GetSkuDetails(hintPurchaseSKU).PriceValue)*1000000);
            endgamepriceMicros = (int)(float.Parse(inventory.GetSkuDetails(endGamePurchaseSKU).PriceValue) * 1000000);
            savefieldpriceMicros = (int)(float.Parse(inventory.GetSkuDetails(saveFieldPurchaseSKU).PriceValue) * 1000000);
            coinsSmallpriceMicros = (int)(float.Parse(inventory.GetSkuDetails(coinsSmallPackPurchaseSKU).PriceValue) * 1000000);
            coinsMediumpriceMicros = (int)(float.Parse(inventory.GetSkuDetails(coinsMediumPackPurchaseSKU).PriceValue) * 1000000);
            coinsLargepriceMicros = (int)(float.Parse(inventory.GetSkuDetails(coinsLargePackPurchaseSKU).PriceValue) * 1000000);
        }

        private void queryInventoryFailedEvent(string error)
        {
            Debug.Log("OpenIAB_______isqueryInventory error! " + error);
        }
        /// <summary>
        /// Starts from 0.99 in "$" and replaces them with the cached values of whichever SKU
        /// matched; the SKUs are distinct, so at most one branch runs. Each branch grants its item
        /// and sets buyingItem before SendBuyItemEvent is called.
        /// </summary>
        private void purchaseSucceededEvent(Purchase purchase)
        {
            var priceMicros = 990000.0;
            var priceCurrency = "$";
            if (purchase.Sku == hintPurchaseSKU)
            {
                // Uses the hintnumber stored by PurchaseHint before the purchase began, then saves
                // the hints.
                GameManager.main_VC.game_VC.UnlockHint(hintnumber);
                Constant.SaveHints();
                GMDataMngr.GameProgress.buyingItem = Constant.GetHintName(hintnumber);
                priceMicros = hintpriceMicros;
                priceCurrency = hintpriceCurrency;
            }
            if (purchase.Sku == endGamePurchaseSKU)
            {
                // Hides both end-game views and restarts the grid.
                GameManager.main_VC.endGamePromo_VC.SetViewVisible(false);
                GameManager.main_VC.endGame_VC.SetViewVisible(false);
                Core.Grid.Instance.Restart();
                GMDataMngr.GameProgress.buyingItem = "Save_Progress";
                priceMicros = endgamepriceMicros;
                priceCurrency = endgamepriceCurrency;
            }
            if (purchase.Sku == saveFieldPurchaseSKU)
            {
                Core.Grid.Instance.SaveField();
                GMDataMngr.GameProgress.buyingItem = "Save_Field";
                priceMicros = savefieldpriceMicros;
                priceCurrency = savefieldpriceCurrency;
            }
            if (purchase.Sku == coinsSmallPackPurchaseSKU)
            {
                // Coin packs add 25, 50 or 150 coins for the small, medium and large SKUs
                // respectively.
                MoneyControl.AddMoney(25);
                GMDataMngr.GameProgress.buyingItem = "Coins_Small_Pack";
                priceMicros = coinsSmallpriceMicros;
                priceCurrency = coinsSmallpriceCurrency;
            }
            if (purchase.Sku == coinsMediumPackPurchaseSKU)
            {
                MoneyControl.AddMoney(50);
                GMDataMngr.GameProgress.buyingItem = "Coins_Medium_Pack";
                priceMicros = coinsMediumpriceMicros;
                priceCurrency = coinsMediumpriceCurrency;
            }
            if (purchase.Sku == coinsLargePackPurchaseSKU)
            {
                MoneyControl.AddMoney(150);
                GMDataMngr.GameProgress.buyingItem = "Coins_Large_Pack";
                priceMicros = coinsLargepriceMicros;
                priceCurrency = coinsLargepriceCurrency;
            }
            // Runs for every successful purchase, including one whose SKU matched none of the
            // branches; in that case the default price and "$" are used.
            GMDataMngr.StatisticEventsHandler.SendBuyItemEvent();
			
            //FUSE API
            OpenIAB.consumeProduct(purchase);
            // PurchaseTime is passed straight to the DateTime constructor, which treats it as a
            // tick count.
            DateTime fuseAPIpurchaseTime = new DateTime(purchase.PurchaseTime);
            // The micro-amount and currency chosen above are reported along with the SKU, order id
            // and developer payload of the purchase.
            FuseAPI.RegisterInAppPurchase(FuseAPI.PurchaseState.PURCHASED, "", purchase.Sku, purchase.OrderId, fuseAPIpurchaseTime, purchase.DeveloperPayload, priceMicros, priceCurrency);
        }

        private void purchaseFailedEvent(int errorCode, string errorMessage)
        {
        }

        private void consumePurchaseSucceededEvent(Purchase purchase)
        {

        }

        private void consumePurchaseFailedEvent(string error)
        {

        }
        #endregion
        /// <summary>
        /// Stores the hint index in the static hintnumber before starting the purchase, because the
        /// success callback that unlocks the hint receives only the Purchase.
        /// </summary>
        public static void PurchaseHint(string productid, int hintnum)
        {
            hintnumber = hintnum;
            PurchaseProduct(productid);
        }
        #region IAB control

        /// <summary>
        /// Starts a purchase with an empty developer payload; that payload is what the success
        /// handler later forwards to FuseAPI.
        /// </summary>
        public static void PurchaseProduct(string productid)
        {
            OpenIAB.purchaseProduct(productid, string.Empty);
        }
        public static void CheckProductPrice()
        {
        }
        #endregion

        #region Leaderboard achivments
        /// <summary>
        /// Only starts authentication when the user is not signed in; it does not open any
        /// leaderboard view itself.
        /// </summary>
        public static void ShowLeaderboard()
        {
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate(callback => { Debug.Log("User Authenticate: " + callback); });
            }
        }
        /// <summary>
        /// Opens the leaderboard UI immediately if the user is signed in; otherwise it
        /// authenticates first and shows the UI only if that sign-in succeeds.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate(callback => { Debug.Log("User Authenticate: " + callback); if (callback) Social.ShowLeaderboardUI(); });
            }
            else
                Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// Reports to the default Leaderboard field; the overload below takes an explicit
        /// leaderboard id, and both only log whether the report succeeded.
        /// </summary>
        public static void ReportScoreToLeaderboard(long score)
        {
            Social.ReportScore(score, Leaderboard, (bool success) => { Debug.Log(success ? "Reported score successfully" : "Failed to report score"); });
        }

        public static void ReportScoreToLeaderboard(long score, string leaderBoardId)
        {
            Social.ReportScore(score, leaderBoardId, (bool success) => { Debug.Log(success ? "Reported score successfully" : "Failed to report score"); });
        }

        /// <summary>
        /// Splits capa into contiguous, non-overlapping bands that step by ×10, ×10 and then ×1.024
        /// through each power of 2^10: [1024, 10240), [10240, 102400), [102400, 2^20), and so on up
        /// to 2^90×100. At most one achievement is reported per call, so lower achievements are
        /// unlocked only if earlier calls passed through their bands. Values below 1024, or at or
        /// above 2^90×100, report nothing. For example, capa = 5000 falls in the first band, and
        /// capa = 2,000,000 falls in [2^20, 2^20×10), the fourth.
        /// </summary>
        public static void CheckAchievementsUnlock(float capa)
        {
			
            if (capa >= Mathf.Pow(2, 10) && (capa < Mathf.Pow(2, 10) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_1_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 10) * 10 && (capa < Mathf.Pow(2, 10) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_2_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 10) * 100 && (capa < Mathf.Pow(2, 20)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_3_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 20) && (capa < Mathf.Pow(2, 20) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_4_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 20) * 10 && (capa < Mathf.Pow(2, 20) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_5_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 20) * 100 && (capa < Mathf.Pow(2, 30)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_6_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 30) && (capa < Mathf.Pow(2, 30) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_7_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 30) * 10 && (capa < Mathf.Pow(2, 30) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_8_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 30) * 100 && (capa < Mathf.Pow(2, 40)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_9_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 40) && (capa < Mathf.Pow(2, 40) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_10_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 40) * 10 && (capa < Mathf.Pow(2, 40) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_11_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 40) * 100 && (capa < Mathf.Pow(2, 50)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_12_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 50) && (capa < Mathf.Pow(2, 50) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_13_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 50) * 10 && (capa < Mathf.Pow(2, 50) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_14_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 50) * 100 && (capa < Mathf.Pow(2, 60)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_15_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 60) && (capa < Mathf.Pow(2, 60) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_16_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 60) * 10 && (capa < Mathf.Pow(2, 60) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_17_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 60) * 100 && (capa < Mathf.Pow(2, 70)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_18_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 70) && (capa < Mathf.Pow(2, 70) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_19_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 70) * 10 && (capa < Mathf.Pow(2, 70) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_20_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 70) * 100 && (capa < Mathf.Pow(2, 80)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_21_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 80) && (capa < Mathf.Pow(2, 80) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_22_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 80) * 10 && (capa < Mathf.Pow(2, 80) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_23_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 80) * 100 && (capa < Mathf.Pow(2, 90)))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_24_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 90) && (capa < Mathf.Pow(2, 90) * 10))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_25_ID>", 100.00f, success => { Debug.Log(success); });
            }
            if (capa >= Mathf.Pow(2, 90) * 10 && (capa < Mathf.Pow(2, 90) * 100))
            {
                Social.ReportProgress("<ACHIEVEMENT_CAPACITY_26_ID>", 100.00f, success => { Debug.Log(success); });
            }
        }

        public static void CheckAchievementsDepth(int depth)
        {
            // Activate is called again here to obtain the platform instance; the depth check is
            // skipped entirely when the user is not signed in.
            if (PlayGamesPlatform.Activate().IsAuthenticated())
            {
                // Only depths 8 through 13 map to an achievement; any other depth reports nothing,
                // and each report sets progress to 100 percent.
                switch (depth)
                {
                    case 8:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_8_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                    case 9:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_9_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                    case 10:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_10_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                    case 11:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_11_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                    case 12:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_12_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                    case 13:
                        Social.ReportProgress("<ACHIEVEMENT_DEPTH_13_ID>", 100.00f, success => { Debug.Log(success); });
                        break;
                }
            }
        }
        #endregion
    }
}
