/*
 * Board tests that set a 4x4 board row by row with the Board helper, send arrow keys or a swipe,
 * and then check the rows through Row, the tile count through Tiles, the score and the end view.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BoardTests : HostTest
    {


        [Fact]
        public void AMoveMergesTwoEqualTilesOnceScoresAndSpawnsATile()
        {
            StartGame();
            // Row 0 holds three level-1 tiles; moving left merges the first pair into one level-2
            // tile and slides the third beside it, giving 2 and 1 in the first two cells.
            Board(new[] { 0, 1, 1, 1 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            float score = Constant.curScore;
            Assert.Contains("|   2B   1B ", Printed("key LeftArrow", "show"));
            Run("wait 1");
            Assert.Equal(new[] { 2, 1 }, Row(0).Take(2));
            Assert.Equal(score + 2, Constant.curScore);
            // Three tiles, minus one for the merge, plus one spawned tile, leaves 3.
            Assert.Equal(3, Tiles());
            Assert.Equal("Combo x1", TextOf("ComboText"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AMoveIntoTheWallChangesNothing()
        {
            StartGame();
            Board(new[] { 1, 0, 0, 0 }, new[] { 2, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
            // Both tiles already touch the left wall, so nothing moves, no tile spawns and the
            // count stays 2.
            Run("key LeftArrow", "wait 1");
            Assert.Equal(2, Tiles());
            Assert.Equal(new[] { 1, 0, 0, 0 }, Row(0));
        }

        [Fact]
        public void ABoardWithNoMoveLeftOpensTheEndViewAfterASecond()
        {
            StartGame();
            Assert.False(GameManager.main_VC.endGame_VC.EndWastedText.activeInHierarchy);
            // Only the last cell is empty; the test expects no move left once the right move has
            // filled the board, and the end view to wait: no end timer at 0.5 s, but both the view
            // and the timer after 1.5 s.
            Board(new[] { 3, 4, 3, 4 }, new[] { 4, 3, 4, 3 }, new[] { 3, 4, 3, 4 }, new[] { 3, 4, 3, 0 });
            Run("key RightArrow", "wait 0.5");
            Assert.True(GameTimer.GetTimer(Constant.endGameTimerId) == null);
            Run("wait 1");
            Assert.True(GameManager.main_VC.endGame_VC.EndWastedText.activeInHierarchy);
            Assert.True(GameTimer.GetTimer(Constant.endGameTimerId) != null);
        }

        [Fact]
        public void TheBoardAndScoreSurviveARestart()
        {
            StartGame();
            // A swipe from x 600 to x 100 at the same height is a left move.
            Run("swipe 600 640 100 640", "wait 1");
            var board = Enumerable.Range(0, 4).Select(Row).ToArray();
            float score = Constant.curScore;
            // Restart must bring back the same four rows and the same score.
            Restart();
            Assert.Equal(board, Enumerable.Range(0, 4).Select(Row).ToArray());
            Assert.Equal(score, Constant.curScore);
        }
    }
}
