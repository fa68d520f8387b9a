// Issue 7: the hint menu and its three states, an ad that cuts a cooldown, the seven hint effects, cooldowns in simulated time and across a restart.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HintTests : HostTest
    {
        static int Level { get { return GMDataMngr.GameProgress.Level; } }

        /// <summary>Starts the game and levels up by the level-up button's call until the given level.</summary>
        void StartAtLevel(int level)
        {
            StartGame();
            while (Level < level) Run("call Grid LevelUp");
            Run("wait 2");
        }
        void TapCell(int x, int y)
        {
            var p = Camera.main.WorldToScreenPoint(Grid.Cells[x][y].transform.position);
            Run("tap " + p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture), "wait 1");
        }
        /// <summary>Opens a hint's menu with its button and presses the menu's hint button.</summary>
        void Use(string click) { Run("call GameView " + click, "call HintView HintButton"); }
        static void AssertCooling(HintType hint)
        {
            Assert.Equal(0, Constant.HintsAvailability[(int)hint]);
            Assert.Equal(0, Constant.hintTypeNumber);
            Assert.NotNull(GameTimer.GetTimer((int)hint));
        }

        [Fact]
        public void MenuShowsLockedAvailableAndCoolingStatesAndTheButtonsAct()
        {
            StartGame();
            Run("call GameView HintBackClick");
            Assert.Equal("HINT \"UNDO\" IS NOT AVAILABLE", TextOf("hintTitle"));
            Assert.Equal("REACH LEVEL 2", TextOf("hintText"));
            Run("call HintView HintButton", "wait 1");    // asks to unlock by purchase; unpaid, nothing is granted
            Assert.Equal("HINT \"UNDO\" IS NOT AVAILABLE", TextOf("hintTitle"));
            Assert.Equal(0, Constant.hintTypeNumber);
            Run("key Escape");
            Assert.False(GameManager.main_VC.IsHintView);

            Run("key LeftArrow", "wait 1", "call Grid LevelUp", "wait 2", "call GameView HintBackClick");
            Assert.Equal("HINT \"UNDO\" IS AVAILABLE", TextOf("hintTitle"));
            Run("call HintView HintButton");
            Assert.Equal((int)HintType.Undo, Constant.hintTypeNumber);
            Run("call GameView HintBackClick");    // the selected hint again: unselected
            Assert.Equal(0, Constant.hintTypeNumber);

            Use("HintBackClick");
            TapCell(0, 0);
            AssertCooling(HintType.Undo);
            Run("wait 10", "call GameView HintBackClick");
            Assert.Equal("HINT \"UNDO\" WILL BE AVAILABLE IN…", TextOf("hintTitle"));
            Assert.Equal(Constant.ConvertTimeHHMMSS((int)GameTimer.GetTimer(1).interval), TextOf("hintText"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnAdFromTheMenuCutsTheCooldownWhenItCloses()
        {
            StartAtLevel(2);
            Run("key LeftArrow", "wait 1");
            Use("HintBackClick");
            TapCell(0, 0);
            Run("call GameView HintBackClick");
            float left = GameTimer.GetTimer(1).interval, start = Time.time;
            Run("call HintView HintButtonAds", "wait 5");    // starts the ad manager, which shows a video after 3 s
            float expected = left - (Time.time - start) - Constant.GetVideoReduceTimeValue();
            Assert.InRange(GameTimer.GetTimer(1).interval, expected - 1, expected + 1);
            Assert.Equal(0, Constant.HintsAvailability[1]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UndoTakesTheBoardBackOneSnapshot()
        {
            StartAtLevel(2);
            Board(new[] { 0, 2, 2, 3 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            Run("key LeftArrow", "wait 1");
            Assert.Equal(new[] { 3, 3 }, Row(0).Take(2));
            Use("HintBackClick");
            Assert.Equal(new[] { 0, 2, 2, 3 }, Row(0));
            TapCell(1, 0);
            Assert.Equal(new[] { 0, 2, 2, 3 }, Row(0));
            AssertCooling(HintType.Undo);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CreateMakesATileOfTheCurrentLevelOnAnEmptyCell()
        {
            StartAtLevel(5);
            Board(new[] { 0, 6, 5, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            Use("HintCreateClick");
            TapCell(1, 0);    // occupied: nothing
            Assert.Equal((int)HintType.Create, Constant.hintTypeNumber);
            TapCell(0, 0);
            Assert.Equal(new[] { 5, 6, 5, 0 }, Row(0));
            AssertCooling(HintType.Create);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DeleteEmptiesACell()
        {
            StartAtLevel(10);
            Board(new[] { 0, 11, 10, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            Use("HintDeleteClick");
            TapCell(1, 0);
            Assert.Equal(new[] { 0, 0, 10, 0 }, Row(0));
            AssertCooling(HintType.Delete);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void DripStepsACellDownToTheLevelAddingPointsPerStep()
        {
            StartAtLevel(20);
            GMDataMngr.GameProgress.Capacity = 1e9f;
            Board(new[] { 20, 22, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            float score = Constant.curScore;
            Use("HintRegresClick");
            TapCell(0, 0);    // not above the level: nothing
            Assert.Equal((int)HintType.Drip, Constant.hintTypeNumber);
            TapCell(1, 0);
            Run("wait 1");
            Assert.Equal(new[] { 20, 20, 0, 0 }, Row(0));
            Assert.Equal(score + Mathf.Pow(2, 22) + Mathf.Pow(2, 21), Constant.curScore);
            AssertCooling(HintType.Drip);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SwapExchangesTwoNeighbouringTiles()
        {
            StartAtLevel(30);
            Board(new[] { 30, 31, 32, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            Use("HintFlipClick");
            TapCell(0, 0);
            TapCell(2, 0);    // not a neighbour: nothing
            Assert.Equal(new[] { 30, 31, 32, 0 }, Row(0));
            TapCell(1, 0);
            Assert.Equal(new[] { 31, 30, 32, 0 }, Row(0));
            AssertCooling(HintType.Swap);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LevelUpCellRaisesATileOneLevel()
        {
            StartAtLevel(40);
            Board(new[] { 0, 41, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            Use("HintLevelUpClick");
            TapCell(1, 0);
            Assert.Equal(new[] { 0, 42, 0, 0 }, Row(0));
            AssertCooling(HintType.LevelUp);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BoosterRaisesTheLevelAndEveryTileFor60SecondsWhileItsMaskShrinks()
        {
            StartAtLevel(50);
            Board(new[] { 50, 51, 0, 50 }, new[] { 0, 0, 0, 52 }, new int[4], new int[4]);
            var mask = GameManager.main_VC.hint_VC.hint[7].mask.transform;
            Use("HintDoubleClick");
            AssertCooling(HintType.Booster);
            Run("wait 2");
            Assert.Equal(51, Level);
            Assert.Equal(new[] { 51, 52, 0, 51 }, Row(0));
            Run("wait 28");
            Assert.InRange(mask.localScale.y, 0.45f, 0.55f);
            Run("wait 32");
            Assert.Equal(50, Level);
            Assert.Equal(new[] { 50, 51, 0, 50 }, Row(0));
            Assert.Equal(new[] { 0, 0, 0, 52 }, Row(1));
            Assert.False(GameManager.main_VC.game_VC.isDouble);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CooldownSurvivesARestartAndUnlocksTheHintAtItsEnd()
        {
            StartAtLevel(2);
            Run("key LeftArrow", "wait 1");
            Use("HintBackClick");
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { TapCell(0, 0); }    // the unlock time is saved in one region, read after a restart in another
            finally { CultureInfo.CurrentCulture = culture; }
            AssertCooling(HintType.Undo);
            Run("wait 100");
            Assert.InRange(GameTimer.GetTimer(1).interval, 17890, 17910);

            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try { Restart(); }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(0, Constant.HintsAvailability[1]);
            Assert.InRange(GameTimer.GetTimer(1).interval, 17900, 18000);    // the saved unlock time is a clock time
            Run("call GameView HintBackClick");
            Assert.Equal("HINT \"UNDO\" WILL BE AVAILABLE IN…", TextOf("hintTitle"));
            Engine.Run(18000, 60);    // frames of up to a minute
            Assert.Equal(1, Constant.HintsAvailability[1]);
            Assert.True(GameTimer.GetTimer(1) == null);
            Assert.Equal("HINT \"UNDO\" IS AVAILABLE", TextOf("hintTitle"));
            Assert.Empty(Engine.Errors);
        }
    }
}
