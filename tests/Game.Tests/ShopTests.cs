// Issue 8: the shop, idle income and energy, farm plots.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : HostTest
    {
        /// <summary>
        /// Finds a shop item by Name; First throws if none matches.
        /// </summary>
        static ShopItem Item(string name) { return Shop.Instance.shopItems.First(i => i.Name == name); }
        /// <summary>
        /// Joins the six visible texts of an item's row with "|" so a whole row is checked in one
        /// string.
        /// </summary>
        static string Row(string name)
        {
            var i = Item(name);
            return string.Join("|", i.itemName.text, i.itemLevel.text, i.itemCurValue.text, i.itemNextValue.text, i.itemPrice.text, i.itemButtonText.text);
        }

        [Fact]
        public void ShopOpensClosesAndBuysItemsThatSurviveARestart()
        {
            StartGame();
            Run("call GameView ShopClick");
            Assert.True(GameManager.main_VC.IsShop);
            // Opening plays ShopVisible and Escape plays ShopInvisible.
            Assert.True(Shop.Instance.GetComponent<Animation>().IsPlaying("ShopVisible"));
            Run("key Escape");
            Assert.False(GameManager.main_VC.IsShop);
            Assert.True(Shop.Instance.GetComponent<Animation>().IsPlaying("ShopInvisible"));
            Run("call GameView ShopClick");

            // A fresh row shows level 0, the current value, the next level's gain, the price and
            // the button text.
            Assert.Equal("Device1|Lvl 0|0 B/s|+1 B/s|32 B|BUY", Row("Device1"));
            Assert.Equal("Energy|Lvl 0|0h:01m|+0h:00m|64 B|BUY", Row("Energy"));
            var device1 = Item("Device1");
            // With no score the Device1 button is off, and LevelUp changes neither its level nor
            // the score.
            Assert.False(device1.itemButton.interactable);
            Run("call Device1 LevelUp");
            Assert.Equal(0, device1.GetCurLevel());
            Assert.Equal(0f, Constant.curScore);

            MoneyControl.SetMoney(5);
            // Five coins buy the boost: the score rises to 512, the coins drop to 0 and the boost
            // button turns off.
            Run("call Boost BuyBoost");
            Assert.Equal(512f, Constant.curScore);
            Assert.Equal(0, MoneyControl.GetMoney());
            Assert.False(Shop.Instance.boostItem.itemButton.interactable);

            Run("wait 0.1");
            // After a short wait the 512 score makes Device1 affordable.
            Assert.True(device1.itemButton.interactable);
            GameObject.Find("Canvas").transform.position = new Vector3(360, 640, 0);   // a screen-space canvas sits at the screen's centre
            var content = Shop.Instance.ShopContent;
            float contentX = content.anchoredPosition.x;
            // Buying Device1 costs its 32 B price, 512 down to 480, and scrolls the content to the
            // bottom: y becomes the content height minus the visible area while x is kept.
            Run("call Device1 LevelUp");
            Assert.Equal(480f, Constant.curScore);
            Assert.Equal(new Vector2(contentX, content.sizeDelta.y - Shop.Instance.ShopScrollArea.rect.height), content.anchoredPosition);   // scrolled down, not sideways
            // At level 1 Device1 gives 1 B/s and costs 37 B next; its buff row shows while the
            // next device stays hidden until Device1 reaches level 2.
            Assert.Equal("Device1|Lvl 1|1 B/s|+1 B/s|37 B|LVL UP", Row("Device1"));
            Assert.True(device1.buffingItem.gameObject.activeSelf);
            Assert.False(device1.nextItem.gameObject.activeSelf);
            Run("call Device1 LevelUp", "call Energy LevelUp");
            Assert.True(device1.nextItem.gameObject.activeSelf);
            Assert.Equal("Energy|Lvl 1|0h:01m|+0h:00m|96 B|LVL UP", Row("Energy"));

            MoneyControl.SetMoney(5);
            // The buff takes the five coins; with its +50%, Device1 at level 2 gives 2 × 1.5 = 3
            // B/s and its next gain is 1 × 1.5.
            Run("call Device1Buff LevelUp");
            Assert.Equal(0, MoneyControl.GetMoney());
            Assert.Equal("Device1Buff|Lvl 1|+50%|+50%|   3|LVL UP", Row("Device1Buff"));
            Assert.Equal("Device1|Lvl 2|3 B/s|+1.5 B/s|43 B|LVL UP", Row("Device1"));

            // The EnergyBuff1 level is written straight to PlayerPrefs; OnVisible picks it up, so
            // one more purchase gives level 6.
            PlayerPrefs.SetInt("EnergyBuff1_CurrentLevel", 5);
            MoneyControl.SetMoney(5);
            Run("call Shop OnVisible", "call EnergyBuff1 LevelUp");
            Assert.Equal(0, MoneyControl.GetMoney());
            Assert.Equal("EnergyBuff1|Lvl 6|0h:00m|+0h:00m|    5|LVL UP", Row("EnergyBuff1"));
            Assert.False(Item("EnergyBuff1").itemButton.interactable);

            Restart();
            // Every item level returns after the restart, in shop order.
            Assert.Equal(new[] { 1, 2, 1, 0, 0, 6, 0 }, Shop.Instance.shopItems.Select(i => i.GetCurLevel()));
            Assert.Equal("Device1|Lvl 2|3 B/s|+1.5 B/s|43 B|LVL UP", Row("Device1"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The fixed inputs (start value 1, value coefficient 1, start price 10, price coefficient
        /// 1.5, coin price 3) are what the expected numbers below are worked from.
        /// </summary>
        static ShopItem NewItem(ShopItemType type, int level)
        {
            var item = new GameObject("item").AddComponent<ShopItem>();
            item.Type = type; item.CurrentLevel = level;
            item.StartValue = 1; item.ValueCoef = 1; item.StartPrice = 10; item.PriceCoef = 1.5f; item.CoinPrice = 3;
            return item;
        }

        /// <summary>
        /// Energy and Device at level 2 give 22.5, which is 10 × 1.5²; a DeviceBuff costs the start
        /// price 10 at level 0 and the coin price 3 at level 2; EnergyBuff at level 2 gives 13.
        /// </summary>
        [Theory]
        [InlineData(ShopItemType.Energy, 2, 22.5f)]
        [InlineData(ShopItemType.Device, 2, 22.5f)]
        [InlineData(ShopItemType.DeviceBuff, 0, 10f)]
        [InlineData(ShopItemType.DeviceBuff, 2, 3f)]
        [InlineData(ShopItemType.EnergyBuff, 2, 13f)]
        public void PriceFollowsTheItemType(ShopItemType type, int level, float price)
        {
            // The engine is reset without starting a game, since only the item arithmetic is
            // checked.
            Engine.Reset(Data, Data, 720, 1280, 1);
            Assert.Equal(price, NewItem(type, level).GetPrice(), 3);
        }

        /// <summary>
        /// Level 2 gives 2 with a level-0 buff, 2 × 1.5 = 3 with buff level 1 and 2 × 2.5 = 5 with
        /// buff level 3; level 101 gives 15001.5, which is 10001 × 1.5.
        /// </summary>
        [Theory]
        [InlineData(2, 0, 2f)]
        [InlineData(2, 1, 3f)]
        [InlineData(2, 3, 5f)]
        [InlineData(101, 1, 15001.5f)]
        public void ADeviceValueIsMultipliedByItsBuff(int level, int buffLevel, float value)
        {
            Engine.Reset(Data, Data, 720, 1280, 1);
            var device = NewItem(ShopItemType.Device, level);
            device.buffingItem = NewItem(ShopItemType.DeviceBuff, buffLevel);
            // With both buff fields at 0.5 the rows match a multiplier of 1 + 0.5 × buff level.
            device.buffingItem.StartValue = device.buffingItem.ValueCoef = 0.5f;
            Assert.Equal(value, device.GetCurValue(), 3);
        }

        [Fact]
        public void IdleIncomeAndEnergy()
        {
            StartGame();
            var idle = Idle.Instance;
            Assert.False(idle.ShopArrow.activeSelf);
            // Score to spend, 1000 then a level-up then 1000 more, makes both shop arrows show.
            Run("call GameView ScoreAdd 1000", "call Grid LevelUp", "call GameView ScoreAdd 1000", "wait 0.1");
            Assert.True(idle.ShopArrow.activeSelf && idle.ShopItemArrow.activeSelf);
            Assert.Equal("IDLE NO", idle.GetIdleStatus());
            Assert.Equal("Energy NO", idle.GetEnergyStatus());
            // Buying the first device and energy hides the arrows, stores IdleArrowShow as 0 and
            // makes the idle status normal.
            Run("call Device1 LevelUp", "call Energy LevelUp");
            Assert.False(idle.ShopArrow.activeSelf || idle.ShopItemArrow.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("IdleArrowShow", 1));
            Assert.Equal("1 B/s", idle.ByteSpeedText.text);
            Assert.Equal("IDLE NORMAL", idle.GetIdleStatus());
            Assert.Equal("Energy <1h", idle.GetEnergyStatus());

            // At 1 B/s, a zero score and 10.5 seconds give a score of 10.
            Run("call GameView ScoreSet 0", "wait 10.5");
            Assert.Equal(10f, Constant.curScore);

            Constant.byteEnergyCurValue = 0;
            while (Constant.byteEnergyCurValue == 0) Run("wait 0.03");
            Assert.Equal(15f, Constant.byteEnergyCurValue);
            Assert.Equal("0h:00m:15s", idle.ByteEnergyText.text);
            // The first refill is 15 of a full 90; the indicator is 400 wide when full, so 15
            // gives 400 × 15 / 90.
            Assert.Equal(400f * 15 / 90, idle.ByteEnergyIndicator.sizeDelta.x, 3);
            Run("wait 2");
            // Two more seconds fill energy to 90 and the indicator to its full 400.
            Assert.Equal(90f, Constant.byteEnergyCurValue);
            Assert.Equal(400f, idle.ByteEnergyIndicator.sizeDelta.x, 3);

            Constant.byteEnergyCurValue = 0;
            MoneyControl.SetMoney(1);
            // Recharging for one coin fills energy to 90.
            Run("call GameView BuyRechargeEnergy");
            Assert.Equal(90f, Constant.byteEnergyCurValue);
            Assert.Equal(0, MoneyControl.GetMoney());

            var culture = CultureInfo.CurrentCulture;
            var score = Constant.curScore;
            try
            {
                // Pausing under one culture and resuming under another must still read the stored
                // time, so the score gains at most 2.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Run("pause");
                CultureInfo.CurrentCulture = new CultureInfo("en-US");   // the region is changed while the game is away
                Run("resume");
            }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.InRange(Constant.curScore, score, score + 2);
            Assert.Empty(Engine.Errors);

            Run("pause");
            // The idle start is set 30 seconds back in invariant format, so resuming adds 30 to
            // 32.
            PlayerPrefs.SetString("idleStartTime", DateTime.UtcNow.AddSeconds(-30).ToString(CultureInfo.InvariantCulture));
            score = Constant.curScore;
            Run("resume");
            Assert.InRange(Constant.curScore, score + 30, score + 32);

            Run("wait 2", "quit");
            // After quitting, an idle start 1000 seconds back raises the score by only 90 to 93 on
            // the next start, matching the full energy of 90.
            PlayerPrefs.SetString("idleStartTime", DateTime.UtcNow.AddSeconds(-1000).ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
            score = Constant.curScore;
            StartGame();
            Assert.InRange(Constant.curScore, score + 90, score + 93);
            Assert.False(Idle.Instance.ShopArrow.activeSelf || Idle.Instance.ShopItemArrow.activeSelf);    // the first device is bought
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FarmPlotsByOwnedCountAndDragAndDrop()
        {
            StartGame();
            var plots = Farm.Instance.farmItems;
            // Twelve plots start as one device, eight empty, one to unlock and two locked.
            Assert.Equal(new[] { FarmItemType.device }.Concat(Enumerable.Repeat(FarmItemType.empty, 8))
                .Concat(new[] { FarmItemType.unlock, FarmItemType.locked, FarmItemType.locked }), plots.Select(p => p.type));
            // Dragging from plot 0 shows the drag image; dropping on plot 4 moves the device
            // there.
            Run("call FarmItem0 SetStartPoint", "call FarmItem0 SetDragObject", "call FarmItem0 Drag");
            Assert.True(Farm.Instance.dragImage.gameObject.activeSelf);
            Run("call FarmItem4 Drop");
            Assert.Equal(FarmItemType.empty, plots[0].type);
            Assert.Equal(FarmItemType.device, plots[4].type);
            Assert.Equal(Color.white, plots[4].icon.color);
            // The emptied plot shows the plusFree sprite at half alpha.
            Assert.Equal(Farm.Instance.plusFree, plots[0].icon.sprite);
            Assert.Equal(0.5f, plots[0].icon.color.a);
            // Dragging from an empty plot or from a locked one moves nothing.
            Run("call FarmItem1 SetDragObject", "call FarmItem2 Drop", "call FarmItem11 SetDragObject", "call FarmItem3 Drop");
            Assert.Equal(new[] { FarmItemType.empty, FarmItemType.empty, FarmItemType.empty }, plots.Skip(1).Take(3).Select(p => p.type));   // no device to move
            Assert.Equal(FarmItemType.locked, plots[11].type);

            // With farmNumber 3 the restart lays out three open plots, the device back on plot 0
            // and two empty, then the unlock plot and a locked one.
            PlayerPrefs.SetInt("farmNumber", 3);
            Restart();
            Assert.Equal(new[] { FarmItemType.device, FarmItemType.empty, FarmItemType.empty, FarmItemType.unlock, FarmItemType.locked },
                Farm.Instance.farmItems.Take(5).Select(p => p.type));
            Assert.Empty(Engine.Errors);
        }
    }
}
