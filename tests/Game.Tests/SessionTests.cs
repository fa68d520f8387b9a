// Issue 12: the progress comes back after quit and a new run; each analytics event reaches FuseBoxx with
// its name, a paid purchase with the bought item; pause and resume count a session; quit saves, one level lower while the booster runs.
using System.Collections.Generic;
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SessionTests : HostTest
    {
        /// <summary>
        /// Flattens the grid's rows into one array of cell levels, 0 for an empty cell, so whole
        /// boards can be compared and tiles counted.
        /// </summary>
        static int[] Levels() { return Grid.Cells.SelectMany(c => c).Select(c => c.level).ToArray(); }

        [Fact]
        public void AFirstRunStartsAtLevelOneWithCapacity1024AndFourTiles()
        {
            StartGame();
            Assert.Equal(1, GMDataMngr.GameProgress.Level);
            Assert.Equal(1024f, GMDataMngr.GameProgress.Capacity);
            Assert.Equal(4, Levels().Count(l => l > 0));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LevelCapacityCoinsHintsRecordsAndUndoComeBackAfterQuitAndANewRun()
        {
            StartGame();
            // A level-up first, so the level and capacity to restore differ from the defaults.
            Run("call Grid LevelUp", "wait 2");
            Board(new[] { 2, 2, 2, 2 }, new[] { 2, 2, 2, 2 }, new[] { 2, 2, 2, 2 }, new[] { 2, 2, 2, 2 });
            Run("key LeftArrow", "wait 1");    // eight merges: a combo record and a best tile of 3
            MoneyControl.SetMoney(77);
            Constant.HintsPrice[2] = 33;
            Constant.HintsAvailability[3] = 1;
            int level = GMDataMngr.GameProgress.Level;
            float capacity = GMDataMngr.GameProgress.Capacity, score = Constant.curScore;
            var board = Levels();
            // The values are read before Restart and must all return in the new run.
            Restart();
            Assert.Equal(level, GMDataMngr.GameProgress.Level);
            Assert.Equal(capacity, GMDataMngr.GameProgress.Capacity);
            Assert.Equal(77, MoneyControl.GetMoney());
            Assert.Equal(33f, Constant.HintsPrice[2]);
            Assert.Equal(1, Constant.HintsAvailability[3]);
            Assert.Equal(score, Constant.curScore);
            Assert.Equal(board, Levels());
            // The records come from the move above: best tile 3 and a combo of 8.
            Assert.Equal(3, Constant.curMaxLevel);
            Assert.Equal(8, Constant.ComboMax);
            // The undo queue's latest entry is the all-2 board from before the move, so undo still
            // works after the restart.
            Assert.All(Grid.LevelQueue[Grid.backMovesCounter - 1].SelectMany(c => c), l => Assert.Equal(2, l));    // the board before the move
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Each row runs one command and names the event it must send; choice, when given, is a
        /// value the event line must carry.
        /// </summary>
        [Theory]
        [InlineData("call Grid LevelUp", "SendLevelUpEvent", null)]
        [InlineData("call Grid LevelUp", "SendIdleStatusEvent", null)]
        [InlineData("call Grid LevelUp", "SendEnergyStatusEvent", null)]
        [InlineData("call GameView HintUse BOOSTER", "SendHintUseEvent", null)]
        [InlineData("call EndGameView ClearField", "SendWastedEvent", "Replay_Level")]
        [InlineData("call EndGameView ShowAds", "SendWastedEvent", "Save_Progress")]
        [InlineData("call EndGameView ShowSaveField", "SendWastedEvent", "Save_Field")]
        [InlineData("pause", "SendMultiSessionTime", null)]
        public void AnEventReachesFuseBoxxWithItsNameAndTheProgress(string command, string eventName, string choice)
        {
            StartGame();
            var events = new List<string>();
            // Only log lines for the expected event are kept, so the single-element check proves
            // it was sent exactly once.
            Application.RegisterLogCallback((text, stack, type) => { if (text.StartsWith("FuseBoxx: event " + eventName + " ")) events.Add(text); });
            try { Run(command, "wait 1"); }
            finally { Application.RegisterLogCallback(null); }
            var line = Assert.Single(events);
            Assert.Contains(" Level=", line);
            Assert.Contains(" Capacity=", line);
            if (choice != null) Assert.Contains("=" + choice, line);
        }

        [Fact]
        public void APaidPurchaseSendsTheBoughtItem()
        {
            StartGame();
            // The next purchase is marked as paid, so buying the small pack completes and sends
            // its item name.
            OpenIAB.SetNextPurchasePaid();
            Run("call GameView BuySmallPack");
            Assert.Equal("SendBuyItemEvent", FuseBoxx.LastEventName);
            Assert.Equal("Coins_Small_Pack", FuseBoxx.LastEventVariables["buyingItem"]);
        }

        [Fact]
        public void TheEndGameTimerSendsItsChoice()
        {
            StartGame();
            // The end-game timer's callback is called directly with its id, as if the timer had
            // run out.
            Grid.EndGameTimeTriggered(null, null, Constant.endGameTimerId);
            Assert.Equal("SendWastedEvent", FuseBoxx.LastEventName);
            Assert.Equal("Timer_Triggered", FuseBoxx.LastEventVariables["choiceAfterWasted"]);
        }

        [Fact]
        public void TheSessionStartConfiguresTheProgressAndChecksTheAdKeys()
        {
            StartGame();
            // Starting a game already runs the ad key check, so the status begins with NO AD KEYS.
            Assert.StartsWith("NO AD KEYS", GMDataMngr.GameProgress.adKeyStatus);
        }

        [Fact]
        public void PauseAndResumeCountASessionAndTimeIsSavedEveryMinute()
        {
            StartGame();
            int sessions = Constant.sessionNum;
            // One pause and resume counts one session.
            Run("pause", "resume");
            Assert.Equal(sessions + 1, Constant.sessionNum);
            // After 61 seconds at least 60 are stored under timeSpent.
            Run("wait 61");
            Assert.True(PlayerPrefs.GetInt("timeSpent", 0) >= 60);
            Restart();
            // The new run counts a further session, two above the start.
            Assert.Equal(sessions + 2, Constant.sessionNum);
        }

        [Fact]
        public void QuitWhileTheBoosterRunsSavesTheLevelAndTilesOneLower()
        {
            StartGame();
            int level = GMDataMngr.GameProgress.Level;
            var board = Levels();
            // The booster raises the level by one while it runs.
            Run("call GameView HintUse BOOSTER", "wait 2");
            Assert.Equal(level + 1, GMDataMngr.GameProgress.Level);
            // Quitting during the booster saves the level and board from before it.
            Restart();
            Assert.Equal(level, GMDataMngr.GameProgress.Level);
            Assert.Equal(board, Levels());
        }
    }
}
