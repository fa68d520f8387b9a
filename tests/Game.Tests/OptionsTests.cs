// Issue 10: options (open and close, sound, reset, clear, leaderboards), the dialogs (rate us, update, need update,
// promo, error) and the screen-ratio layout.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a game and drives it with text commands passed to Run; Printed returns what
    /// the given commands print, so log lines such as PlayClip or OpenURL can be checked.
    /// </summary>
    public class OptionsTests : HostTest
    {
        /// <summary>
        /// The options panel, reached through the main view's options view; its activeSelf tells
        /// whether the panel shows, separately from the IsOptions flag.
        /// </summary>
        static GameObject Options { get { return GameManager.main_VC.option_VC.gameObject; } }

        [Fact]
        public void OptionsOpenByButtonOrMenuKeyCloseByBackOrEscapeAndOpenTheSocialViews()
        {
            StartGame();
            // The panel starts hidden, so the later checks see it open only because of the key or
            // call before them.
            Assert.False(Options.activeSelf);
            Run("key Menu");
            Assert.True(GameManager.main_VC.IsOptions && Options.activeSelf);
            Assert.Equal("ACHIEVEMENTS", TextOf("gctext"));
            // Both social buttons are pressed in one Printed call, so both messages must appear in
            // that single output.
            var printed = Printed("call OptionsView LeaderBoard", "call OptionsView GameCenter");
            Assert.Contains("Social: leaderboard UI opened", printed);
            Assert.Contains("Social: achievements UI opened", printed);
            // Escape must clear both the IsOptions flag and the panel; the check fails if either
            // is left on.
            Run("key Escape");
            Assert.False(GameManager.main_VC.IsOptions || Options.activeSelf);

            // OptionMenu with true is the second way in, and OptionBack the second way out, so
            // both routes are covered.
            Run("call GameView OptionMenu true");
            Assert.True(GameManager.main_VC.IsOptions && Options.activeSelf);
            Run("call OptionsView OptionBack");
            Assert.False(GameManager.main_VC.IsOptions || Options.activeSelf);
            // Engine.Errors stays empty only if no step along both routes logged an error.
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SoundTogglesItsTextAndNoClipPlaysWhileOff()
        {
            StartGame();
            // Opening options and pressing Sound once turns sound off, starting from the on state
            // of a new game.
            Run("key Menu", "call OptionsView Sound");
            Assert.Equal("SOUND: OFF", TextOf("soundText"));
            Run("key Escape");
            // With sound off, a slide move and a second's wait must print no PlayClip line at all.
            Assert.DoesNotContain("PlayClip", Printed("key LeftArrow", "key RightArrow", "wait 1"));

            // A second press turns sound back on, so the same moves now print the slide clip.
            Run("key Menu", "call OptionsView Sound", "key Escape");
            Assert.Equal("SOUND: ON", GameManager.main_VC.option_VC.soundText.text);
            Assert.Contains("PlayClip slide", Printed("key LeftArrow", "key RightArrow", "wait 1"));
        }

        [Fact]
        public void ResetFieldStartsTheWholeGameOverAtLevelOne()
        {
            StartGame();
            // Every kind of progress is moved away from its start: level, capacity, coins, hint
            // slot 2 used up, a running timer with id 2, a bought device and the current combo
            // mission.
            GMDataMngr.GameProgress.Level = 5;
            GMDataMngr.GameProgress.Capacity = 50000;
            MoneyControl.SetMoney(300);
            Constant.HintsAvailability[2] = 0;
            GameManager.main_VC.game_VC.StartTimer(2, 600);
            var device = Shop.Instance.shopItems[1];
            device.CurrentLevel = 3;
            var mission = MissionControler.Instance.combo;

            Run("key Menu", "call OptionsView ResetField", "wait 1");

            Assert.Equal(1, GMDataMngr.GameProgress.Level);
            // The reset leaves 5 coins rather than keeping the 300 set above.
            Assert.Equal(5, MoneyControl.GetMoney());
            Assert.Equal(Constant.startCapacity, GMDataMngr.GameProgress.Capacity);
            // Every hint slot is available again, including slot 2 that was set to 0.
            Assert.All(Constant.HintsAvailability, a => Assert.Equal(1, a));
            Assert.True(GameTimer.GetTimer(2) == null);
            Assert.Equal(0, device.CurrentLevel);
            // NotSame means the combo mission is a new object, not the old one changed in place.
            Assert.NotSame(mission, MissionControler.Instance.combo);
            Assert.Equal(0f, Constant.curScore);
            // A fresh board has four tiles.
            Assert.Equal(4, Tiles());
            Assert.False(GameManager.main_VC.IsOptions);

            // Restart makes a new run on the same data, so the reset must already be saved for
            // level 1 and 5 coins to come back.
            Restart();
            Assert.Equal(1, GMDataMngr.GameProgress.Level);
            Assert.Equal(5, MoneyControl.GetMoney());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ClearFieldRestartsTheBoardAndKeepsTheLevel()
        {
            StartGame();
            GMDataMngr.GameProgress.Level = 3;
            GMDataMngr.GameProgress.Capacity = 50000;
            // Every cell is raised to level 2 and the score set to 900, so the board and score
            // differ from a fresh start.
            foreach (var cell in Core.Grid.Instance.Cells.SelectMany(c => c)) cell.ChangeLevel(2);
            GameManager.main_VC.game_VC.ScoreSet(900);

            Run("key Menu", "call OptionsView ClearField", "wait 1");

            // Unlike ResetField, ClearField keeps level 3 and capacity 50000 and only restarts the
            // board and the score.
            Assert.Equal(3, GMDataMngr.GameProgress.Level);
            Assert.Equal(50000f, GMDataMngr.GameProgress.Capacity);
            Assert.Equal(0f, Constant.curScore);
            Assert.Equal(4, Tiles());
            Assert.False(GameManager.main_VC.IsOptions);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RateUsOpensAtLevelSevenAndGivesSevenCoinsAndTheStoreAddress()
        {
            StartGame();
            var rateUs = GameManager.main_VC.rateUs_VC.gameObject;
            // Level 6, a large capacity and a score equal to the level-6 level-up price let
            // LevelUpClick reach level 7, where the rate-us dialog opens.
            GMDataMngr.GameProgress.Level = 6;
            GMDataMngr.GameProgress.Capacity = 1e7f;
            GameManager.main_VC.game_VC.ScoreSet(Core.Grid.Instance.GetLevelUpPrice(6));
            Run("call GameView LevelUpClick", "wait 2");
            Assert.Equal(7, GMDataMngr.GameProgress.Level);
            Assert.True(rateUs.activeSelf);
            int coins = MoneyControl.GetMoney();

            // Rating opens the store page, closes the dialog, unlocks the field and adds 7 coins.
            Assert.Contains("OpenURL market://details?id=com.jalnotia.sio2048", Printed("call RateUsView ButtonRateUs"));
            Assert.False(rateUs.activeSelf || GameManager.lockField);
            Assert.Equal(coins + 7, MoneyControl.GetMoney());
            // RateUsClose afterwards adds another 7, so the coins end 14 above the count read
            // before rating.
            Run("call RateUsView RateUsClose");
            Assert.Equal(coins + 14, MoneyControl.GetMoney());
        }

        [Fact]
        public void UpdateOpensAtTheMaxLevelWithItsStoreAddress()
        {
            StartGame();
            var update = GameManager.main_VC.update_VC.gameObject;
            // At maxLevel a level-up does not raise the level; it opens the update dialog and
            // locks the field until UpdateClose.
            GMDataMngr.GameProgress.Level = GMDataMngr.GameProgress.maxLevel;
            Run("call Grid LevelUp");
            Assert.True(update.activeSelf && GameManager.lockField);
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.jalnotia.sio2048", Printed("call UpdateView ButtonUpdate"));
            Run("call UpdateView UpdateClose");
            Assert.False(update.activeSelf || GameManager.lockField);
            Assert.Equal(GMDataMngr.GameProgress.maxLevel, GMDataMngr.GameProgress.Level);
        }

        /// <summary>
        /// The stored store version decides the dialog: 4.7 shows it and locks the field, while 4.6
        /// and 4.5 leave both off.
        /// </summary>
        [Theory]
        [InlineData(4.7f, true)]
        [InlineData(4.6f, false)]
        [InlineData(4.5f, false)]
        public void NeedUpdateShowsOnlyForANewerStoreVersion(float storeVersion, bool shown)
        {
            StartGame();
            GMDataMngr.GameProgress.bundleVersion = storeVersion;
            Run("call NeedUpdateView CheckVersion");
            Assert.Equal(shown, GameManager.main_VC.needUpdate_vc.gameObject.activeSelf);
            Assert.Equal(shown, GameManager.lockField);
        }

        [Fact]
        public void PromoShowsUntilDismissedGivesTwentyFiveCoinsAndItsBannerHidesForGood()
        {
            StartGame();
            // The promo view is found by its type in the scene.
            var promo = UnityEngine.Object.FindObjectOfType<PromoViewController>();
            Assert.True(promo.gameObject.activeSelf && promo.promoBanner.activeSelf);
            int coins = MoneyControl.GetMoney();
            // Clicking the promo opens its store page, adds 25 coins and hides the view but keeps
            // the banner.
            Assert.Contains("OpenURL market://details?id=com.jalnotia.bytemaster", Printed("call PromoView ClickOnPromoView"));
            Assert.Equal(coins + 25, MoneyControl.GetMoney());
            Assert.False(promo.gameObject.activeSelf);
            Assert.True(promo.promoBanner.activeSelf);
            // Only ClickOnBanner hides the banner.
            Run("call PromoView ClickOnBanner");
            Assert.False(promo.promoBanner.activeSelf);

            Restart();
            // FindObjectOfType skips inactive objects, so the hidden promo is looked up among the
            // live objects by component; both staying hidden shows the dismissal outlasts a
            // restart.
            promo = Engine.Live().Select(g => g.GetComponent<PromoViewController>()).First(p => p != null);
            Assert.False(promo.gameObject.activeSelf || promo.promoBanner.activeSelf);
        }

        [Fact]
        public void ErrorShowsItsThreeLinesUntilClosed()
        {
            StartGame();
            var error = GameManager.main_VC.error_VC;
            Run("call ErrorView ShowNoAdsError");
            // The no-ads error fills the three text lines in order.
            Assert.Equal(new[] { "NO ADS", "OR", "INTERNET CONNECTION" }, new[] { TextOf("Text1"), TextOf("Text2"), TextOf("Text3") });
            Run("call ErrorView errorClose");
            Assert.False(error.gameObject.activeSelf);
            // ShowError takes any three lines and reopens the closed dialog.
            error.ShowError("CLICK ON AD!", "YOU NEED TO CLICK ON AD", "TO GET FREE COINS");
            Assert.True(error.gameObject.activeSelf);
            Assert.Equal("TO GET FREE COINS", TextOf("Text3"));
        }

        /// <summary>
        /// Each row gives a screen size and the expected layout: which banner shows, camera size
        /// and height, view scale, grid offset and the save-field camera's viewport.
        /// </summary>
        [Theory]
        [InlineData(720, 1280, 1, 8.064f, 20f, 1f, 0.2689f, 0.125f, 0.1641f, 0.75f, 0.4219f)]
        [InlineData(768, 1024, 0, 6.784f, 0f, 0.9f, 0.0967f, 0.1625f, 0.1969f, 0.675f, 0.5062f)]
        public void LayoutFollowsTheScreenRatioBand(int width, int height, int banner, float cameraSize, float cameraY, float viewScale,
            float gridOffset, float saveX, float saveY, float saveWidth, float saveHeight)
        {
            StartGame(width, height);
            var main = GameManager.main_VC;
            // Banner index 1 means only banner1 is active; 0 means none of the three.
            Assert.Equal(new[] { banner == 1, banner == 2, banner == 3 }, new[] { main.banner1.activeSelf, main.banner2.activeSelf, main.banner3.activeSelf });
            // Float checks compare to three decimal places.
            Assert.Equal(cameraSize, Camera.main.orthographicSize, 3);
            Assert.Equal(cameraY, Camera.main.transform.position.y, 3);
            Assert.Equal(viewScale, main.viewAll.localScale.x, 3);
            Assert.Equal(gridOffset, Constant.gridOfset, 3);
            var save = GameObject.Find("SaveFieldCamera").GetComponent<Camera>().rect;
            // The viewport values are rounded to four places so the arrays can be compared
            // exactly.
            Assert.Equal(new[] { saveX, saveY, saveWidth, saveHeight }, new[] { save.x, save.y, save.width, save.height }.Select(v => (float)Math.Round(v, 4)));
        }
    }
}
