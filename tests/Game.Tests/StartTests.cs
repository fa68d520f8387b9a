using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Runs the program as the host does, on a fresh data folder.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected GameHost Host;

        protected GameHost Start(int width = 720, int height = 1280) { return Host = new GameHost(Data, width, height); }
        protected void Run(params string[] commands) { foreach (var c in commands) Host.Execute(c); }
        protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

        public void Dispose()
        {
            try { Directory.Delete(Data, true); } catch (IOException) { }
        }
    }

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
