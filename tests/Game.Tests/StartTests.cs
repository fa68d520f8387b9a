using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : HostTest
    {
        [Fact]
        public void SplashGivesWayToLoadingThenTheGameBySimulatedTime()
        {
            Start();
            Assert.Equal(0, Application.loadedLevel);
            Run("wait 0.8");
            Assert.Equal(0, Application.loadedLevel);
            Run("wait 0.3");
            Assert.Equal(1, Application.loadedLevel);
            Assert.StartsWith("Loading ", TextOf("LoadText"));
            var seen = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 60 && Application.loadedLevel == 1; i++) { seen.Add(TextOf("LoadText")); Engine.Frame(1f / 30); }
            Assert.Contains("Plaese, wait...", seen);
            var percents = seen.Where(s => s.StartsWith("Loading ")).Select(s => int.Parse(s.Substring(8).TrimEnd('%'))).ToList();
            Assert.True(percents.Last() > percents.First());
            Assert.Equal(2, Application.loadedLevel);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ATapCutsTheSplashShort()
        {
            Start();
            Run("tap 360 640");
            Assert.Equal(1, Application.loadedLevel);
        }
    }
}
