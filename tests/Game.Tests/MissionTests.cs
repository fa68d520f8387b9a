// Issue 9: missions advance on their events and pay when all three are complete; free coins from ad clicks
// with a 12-hour lock; coins kept as four digits, capped 0..9999.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MissionTests : HostTest
    {
        static MissionControler Missions { get { return MissionControler.Instance; } }

        /// <summary>Two tiles of the level side by side at the left of the top row, the rest of the board empty.</summary>
        static void TwoTiles(int level) { Board(new[] { level, level, 0, 0 }, new int[4], new int[4], new int[4]); }
        static int[] Saved(int i)
        {
            return new[] { "currentNumber", "needNumber", "needLevel", "coinsReward", "idleItemNumber" }
                .Select(k => PlayerPrefs.GetInt("Mission_" + i + "_" + k, -1)).ToArray();
        }

        [Fact]
        public void MissionsAreSavedAdvanceOnTheirEventsAndPayOnlyWhenAllAreComplete()
        {
            StartGame();
            var saved = Enumerable.Range(1, 3).Select(Saved).ToArray();
            Assert.All(saved, s => Assert.True(s[1] > 0));
            Restart();
            Assert.Equal(saved, Enumerable.Range(1, 3).Select(Saved).ToArray());
            Assert.Equal("Recieve more coins!", TextOf("RunningLine"));
            Assert.Equal(MissionType.cell_level, Missions.missions[0].type);
            Assert.Equal(saved[0][1], Missions.cellLevel.needNumber);
            Assert.EndsWith("(0/" + Missions.combo.needNumber + ")", TextOf("Combo_MissionStatusText"));

            Run("call GameView ShowMissionPanel");
            Assert.True(GameManager.main_VC.game_VC.BuyMoneyPanel.activeSelf);
            Assert.True(GameManager.lockField);
            Run("call GameView HideMissionPanel");
            Assert.False(GameManager.main_VC.game_VC.BuyMoneyPanel.activeSelf);
            Assert.False(GameManager.lockField);

            Run("call MissionControler GetReward");
            Assert.Equal(0, MoneyControl.GetMoney());

            var combo = Missions.combo;
            for (int i = 0; i < combo.needNumber; i++)
            {
                Constant.ComboCounter = combo.needLevel - 2;
                TwoTiles(1);
                Run("key LeftArrow", "wait 1");
                Assert.Equal(i, combo.currentNumber);
                TwoTiles(1);
                Run("key LeftArrow", "wait 1");
                Assert.Equal("Combo x" + combo.needLevel + " (" + (i + 1) + "/" + combo.needNumber + ")", TextOf("RunningLine"));
            }
            Assert.Equal("Take x" + combo.needLevel + " combos (" + combo.needNumber + "/" + combo.needNumber + ")", TextOf("Combo_MissionStatusText"));
            Assert.True(combo.isComplete);
            Assert.Equal(combo.needNumber, Saved(2)[0]);
            Run("wait 10");
            Assert.Equal("Recieve more coins!", TextOf("RunningLine"));

            var merge = Missions.cellLevel;
            string target = "Merge " + Constant.ConvertNumberToStringByteForShop(Mathf.Pow(2, merge.needLevel));
            TwoTiles(merge.needLevel - 1);
            Run("key LeftArrow", "wait 1");
            Assert.Equal(0, merge.currentNumber);
            for (int i = 1; i <= merge.needNumber; i++)
            {
                TwoTiles(merge.needLevel);
                Run("call TutorialView HideTutorial", "key LeftArrow", "wait 1");
                Assert.Equal(target + " (" + i + "/" + merge.needNumber + ")", TextOf("RunningLine"));
                Assert.Equal(target + " (" + i + "/" + merge.needNumber + ")", TextOf("CellLevel_MissionStatusText"));
            }
            Assert.True(merge.isComplete);
            Assert.Equal(merge.needNumber, Saved(1)[0]);

            var buy = Missions.idleItem;
            var device = Shop.Instance.devicesItems[buy.idleItemNumber];
            Run("call GameView ScoreAdd 1000", "call Energy LevelUp");
            Assert.Equal(0, buy.currentNumber);
            Assert.False(Missions.RewardButton.interactable);
            for (int i = 0; i < buy.needNumber; i++) Run("call GameView ScoreAdd 1000", "call " + device.Name + " LevelUp");
            Assert.True(buy.isComplete);
            Assert.Equal(buy.needLevel, device.CurrentLevel);

            Assert.Equal("MISSION COMPLETE!", TextOf("RunningLine"));
            Assert.True(Missions.RewardButton.interactable);
            int reward = merge.coinsReward + combo.coinsReward + buy.coinsReward;
            Assert.Equal(reward.ToString(), TextOf("rewardText"));
            Run("call MissionControler GetReward");
            Assert.Equal(reward, MoneyControl.GetMoney());
            Assert.All(Missions.missions, m => Assert.False(m.isComplete));
            Assert.All(Missions.missions, m => Assert.Equal(0, m.currentNumber));
            Assert.Equal("Recieve more coins!", TextOf("RunningLine"));
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(30)]
        public void NewMissionsComeFromTheirTables(int level)
        {
            StartGame();
            GMDataMngr.GameProgress.Level = level;
            for (int i = 0; i < 40; i++)
            {
                Missions.StartNewMissions();
                var merge = Missions.cellLevel;
                Assert.InRange(merge.coinsReward, 2, 3);
                Assert.InRange(merge.needLevel - level - 3, merge.coinsReward - 1, merge.coinsReward + 3);
                Assert.Equal(Missions.cellLevel_numbers[merge.coinsReward - 2, merge.needLevel - level - 4], merge.needNumber);
                var combo = Missions.combo;
                Assert.Contains(combo.coinsReward, new[] { 1, 3 });
                Assert.InRange(combo.needLevel, 11, 16);
                Assert.Equal(Missions.combo_numbers[combo.coinsReward / 2, combo.needLevel - 11], combo.needNumber);
                var buy = Missions.idleItem;
                Assert.Contains(buy.coinsReward, new[] { 1, 3 });
                Assert.InRange(buy.idleItemNumber, 0, 1);
                Assert.InRange(buy.needNumber, 1, Missions.maxIdleNeedNumber);
                Assert.Equal(buy.needNumber, buy.needLevel);
                Assert.All(Missions.missions, m => Assert.False(m.isComplete));
            }
            if (level > 1) Assert.Equal(Missions.maxIdleNeedNumber, Missions.idleItem.needNumber);
        }

        [Fact]
        public void TenAdClicksPayTenCoinsAndLockFreeCoinsForTwelveHours()
        {
            StartGame();
            Run("call GameView ShowMissionPanel", "call MissionControler FreeCoinsClick", "wait 4");
            Assert.Equal("FREE COINS", TextOf("FreeCoinsTitle"));
            Run("call MissionControler FreeCoinsClick", "wait 2");
            Assert.Equal("CLICK ON AD!", TextOf("Text1"));
            Assert.Equal("0/10", TextOf("FreeCoinsStatus"));
            for (int i = 1; i <= 10; i++)
            {
                Run("ad click", "call MissionControler FreeCoinsClick", "wait 2");
                Assert.Equal(i < 10 ? i + "/10" : "10", TextOf("FreeCoinsStatus"));
            }
            Assert.Equal("GET REWARD", TextOf("FreeCoinsTitle"));
            Assert.Equal(0, MoneyControl.GetMoney());
            Run("call MissionControler FreeCoinsClick");
            Assert.Equal(10, MoneyControl.GetMoney());
            Assert.Equal("TRY TOMORROW", TextOf("FreeCoinsTitle"));
            Assert.Equal("0/10", TextOf("FreeCoinsStatus"));
            Assert.False(Missions.FreeCoinsButton.interactable);

            Restart();
            Run("call GameView ShowMissionPanel");
            Assert.Equal("TRY TOMORROW", TextOf("FreeCoinsTitle"));
            Assert.False(Missions.FreeCoinsButton.interactable);
            // The lock is measured by the real clock: the game's own call stands in for twelve hours gone by.
            GameTimer.SetHintAvailability("101", 0);
            Run("call GameView HideMissionPanel", "call GameView ShowMissionPanel");
            Assert.Equal("FREE COINS", TextOf("FreeCoinsTitle"));
            Assert.True(Missions.FreeCoinsButton.interactable);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData(1234, 0, 1234)]
        [InlineData(9990, 20, 9999)]
        [InlineData(5, -10, 0)]
        public void CoinsAreKeptAsFourDigitsCappedShownAndSurviveARestart(int start, int add, int expected)
        {
            StartGame();
            MoneyControl.SetMoney(start);
            MoneyControl.AddMoney(add);
            Assert.Equal(expected, MoneyControl.GetMoney());
            Assert.Equal(expected / 1000, GMDataMngr.GameProgress.money1);
            Assert.Equal(expected % 10, GMDataMngr.GameProgress.money4);
            Run("key LeftArrow", "wait 1");
            Assert.Equal(expected.ToString(), TextOf("MoneyText"));
            Restart();
            Assert.Equal(expected, MoneyControl.GetMoney());
            Assert.Equal(expected.ToString(), TextOf("MoneyText"));
        }
    }
}
