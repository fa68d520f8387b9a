/*
 * Tests of ad and in-app purchase flows. Each starts the game through the HostTest helpers, drives
 * it with script commands such as "call View Method" and "wait seconds", and checks the text that
 * Printed returns along with game state. xUnit builds a new instance for each test, so the
 * constructor runs before every test. It nulls the static delegate fields of each type outside the
 * UnityEngine namespaces in the assembly that defines OpenIAB, so callbacks subscribed by an
 * earlier test cannot fire into a later one. The tests of this assembly run one at a time, which
 * this shared static state depends on.
 */
using System;
using System.IO;
using System.Reflection;
using Ads;
using OnePF;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : HostTest
    {
        /// <summary>The SDK stand-ins keep their subscribers across runs in one process; a new process starts without them.</summary>
        public AdsTests()
        {
            // Event backing fields are static delegate fields too, so clearing them drops every
            // subscriber; init-only fields are left as they are.
            foreach (var t in typeof(OpenIAB).Assembly.GetTypes())
                if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
                    foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly) f.SetValue(null, null);
        }

        [Fact]
        public void AVideoThatClosesRewardsAndCutsTheEndGameTimer()
        {
            StartGame();
            Constant.curScore = GMDataMngr.GameProgress.Capacity;
            Run("call Grid EndGame True", "call EndGameView ShowAds");
            var timer = GameTimer.GetTimer(Constant.endGameTimerId);
            // The remaining interval and the start time are taken before the video, so the check
            // below can subtract both the time that passed and the video's reduction.
            float left = timer.interval, start = Time.time;
            var output = Printed("call EndGamePromoView WatchVideo", "wait 0.05");
            // 0.05 s after the request the wait overlay is up; it must be down again once the
            // video has closed.
            Assert.True(GameManager.main_VC.wait_VC.activeSelf);
            output += Printed("wait 5");
            Assert.Equal("current_country", AdManager.current_country);
            Assert.Contains("AdManager: Show video - UnityAds", output);
            Assert.Contains("AdManager: CLOSED Video", output);
            Assert.False(GameManager.main_VC.wait_VC.activeSelf);
            // For example, with 100 s left, 5.05 s passed and a reduction of 30 s, expected is 100
            // - 5.05 - 30 = 64.95, and any interval within one second of that passes.
            float expected = left - (Time.time - start) - Constant.GetVideoReduceTimeValue();
            Assert.InRange(timer.interval, expected - 1, expected + 1);   // the float timer at a day drifts a little per frame
        }

        [Fact]
        public void AdsStartAnewWhenTheGameSceneLoadsAgain()
        {
            StartGame();
            // The first ad runs through the 3.5 s wait before the scene is loaded again.
            Run("call HintView HintButtonAds", "wait 3.5");
            Application.LoadLevel(2);
            Run("wait 1");
            // A second request after the reload must still reach a network, and Engine.Errors must
            // stay empty across the reload.
            var output = Printed("call HintView HintButtonAds", "wait 3.5");
            Assert.Contains("AdManager: Show video - ", output);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithNoReadyNetworkAnAdShowsTheNoAdsError()
        {
            StartGame();
            var p = GMDataMngr.GameProgress;
            // Every network switch is set to 0, so none can serve, and the second hint press shows
            // "NO ADS" in Text1.
            p.AdBuddizOn = p.AdColonyOn = p.AdMobOn = p.ChartBoostOn = p.FuseboxxAdOn = p.HeyZappOn = p.InMobiOn = p.SuperSonicOn = p.UnityAdsOn = p.TappxOn = p.VungleOn = 0;
            Run("call HintView HintButtonAds", "wait 3.5", "call HintView HintButtonAds");
            Assert.Equal("NO ADS", TextOf("Text1"));
        }

        [Fact]
        public void AnUnpaidPurchaseGrantsNothing()
        {
            StartGame();
            Run("call GameView ShowMissionPanel", "wait 1");
            // The store price is read once the mission panel has been open for a second.
            Assert.Equal("$2.99", TextOf("coinsSmallPriceText"));
            // Without SetNextPurchasePaid each of these purchases is reported as not paid; the
            // three packs, the end-game pay button and the field save each name their own SKU,
            // checked in the loop below.
            var output = Printed("call GameView BuySmallPack", "call GameView BuyMediumPack", "call GameView BuyLargePack",
                "call Grid EndGame True", "call EndGameView ShowAds", "call EndGamePromoView ButtonPayMoney", "call Grid SaveFieldPurchase");
            foreach (var sku in new[] { "coins", "mcoins", "bigcoins", "end_game", "save_field" })
                Assert.Contains("OpenIAB: purchase of com.allalor." + sku + " not paid", output);
            // An unpaid purchase leaves money at 0, the end view open and no purchase report.
            Assert.Equal(0, MoneyControl.GetMoney());
            Assert.True(GameManager.main_VC.IsEndView);
            Assert.DoesNotContain("FuseAPI: in-app purchase", output);
        }

        [Fact]
        public void APaidPurchaseGrantsItsCoinsAndIsReported()
        {
            StartGame();
            // Only the next purchase is marked paid, so exactly one buy follows.
            OpenIAB.SetNextPurchasePaid();
            var output = Printed("call GameView BuyMediumPack");
            // The balance is 0 after StartGame, so the medium pack alone brings it to 50.
            Assert.Equal(50, MoneyControl.GetMoney());
            Assert.Contains("FuseAPI: in-app purchase PURCHASED com.allalor.mcoins", output);
            Assert.Equal("Coins_Medium_Pack", GMDataMngr.GameProgress.buyingItem);
        }

        [Fact]
        public void ACapacityDripReportsItsLeaderboardValues()
        {
            StartGame();
            Constant.curScore = 1024;
            // The three seconds let the capacity drip run before its leaderboard and achievement
            // reports are read.
            var output = Printed("call GameView CapacityClick", "wait 3");
            Assert.Contains("ReportProgress <ACHIEVEMENT_CAPACITY_1_ID> 100", output);
            Assert.Contains("ReportScore YOUR_KBYTE_LEADERBOARD_ID 2", output);
            Assert.Contains("ReportScore <LEADERBOARD_ID> 2048", output);
            Assert.Contains("ReportScore YOUR_SHOWSTOPPER_LEADERBOARD_ID 0", output);
        }
    }
}
