// Issue 4: the progress is saved by SyncProgress and loaded by the next run on the same data folder;
// ResetLocalProgress starts it over; statistic events reach FuseBoxx; sound switches on and off.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test works on its own temporary data folder, made unique by a GUID and deleted in
    /// Dispose, so saved progress is not shared between tests.
    /// </summary>
    public class ProgressTests : IDisposable
    {
        readonly string dataDir = Path.Combine(Path.GetTempPath(), "progress-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>A new run of the program on the same data folder.</summary>
        void NewRun() { Engine.Reset(dataDir, dataDir, 720, 1280, 1); }

        /// <summary>
        /// The tool is returned from GMDataMngr.SyncTool rather than from the new component, so the
        /// test also needs that field set once the object is built.
        /// </summary>
        GMSyncProgress SyncToolInScene()
        {
            Engine.Build(() => new GameObject("SyncTool").AddComponent<GMSyncProgress>());
            return GMDataMngr.SyncTool;
        }

        /// <summary>
        /// The recursive delete removes every progress file the runs wrote.
        /// </summary>
        public void Dispose() { if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true); }

        [Fact]
        public void SyncedProgressIsLoadedByTheNextRun()
        {
            NewRun();
            GMDataMngr.GameProgress.Level = 7;
            GMDataMngr.GameProgress.Capacity = 5000;
            MoneyControl.SetMoney(123);
            GMDataMngr.GameProgress.MultiSessionTime = 42;
            // SyncProgress writes the values set above into the data folder for the next run to
            // load.
            SyncToolInScene().SyncProgress();

            NewRun();
            Assert.Equal(7, GMDataMngr.GameProgress.Level);
            Assert.Equal(5000f, GMDataMngr.GameProgress.Capacity);
            Assert.Equal(123, MoneyControl.GetMoney());
            // Level, capacity and coins come back as saved, while MultiSessionTime comes back as
            // 0.
            Assert.Equal(0, GMDataMngr.GameProgress.MultiSessionTime);
        }

        [Fact]
        public void ResetLocalProgressMakesTheNextRunStartAtTheDefaults()
        {
            NewRun();
            GMDataMngr.GameProgress.Level = 9;
            MoneyControl.SetMoney(50);
            SyncToolInScene().SyncProgress();
            GMDataMngr.ResetLocalProgress();
            // ResetLocalProgress leaves the current run's values in memory; only the next run
            // starts from the defaults.
            Assert.Equal(9, GMDataMngr.GameProgress.Level);

            NewRun();
            Assert.Equal(1, GMDataMngr.GameProgress.Level);
            // The defaults of a fresh run are level 1, capacity 1024 and no coins.
            Assert.Equal(1024f, GMDataMngr.GameProgress.Capacity);
            Assert.Equal(0, MoneyControl.GetMoney());
        }

        [Fact]
        public void UnreadableProgressFileStartsANewProgressAndIsLogged()
        {
            NewRun();
            // The progress file is overwritten with text that is not a valid progress.
            File.WriteAllText(Path.Combine(dataDir, "GMMergedLocalProgress.xml"), "not a progress");
            var errors = new List<string>();
            // Only error-level messages are collected; the callback is removed in finally so later
            // tests are not affected.
            Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Error) errors.Add(text); });
            try
            {
                NewRun();
                Assert.Equal(1, GMDataMngr.GameProgress.Level);
            }
            finally { Application.RegisterLogCallback(null); }
            // The logged error must name the file that failed to load.
            Assert.Contains(errors, e => e.Contains("GMMergedLocalProgress.xml"));
        }

        [Fact]
        public void StatisticEventReachesFuseBoxxWithItsNameAndVariables()
        {
            NewRun();
            GMDataMngr.GameProgress.Level = 4;
            GMDataMngr.StatisticEventsHandler.SendLevelUpEvent();

            // The event goes out under the handler's own name, with the current Level 4 and the
            // default Capacity 1024.
            Assert.Equal("SendLevelUpEvent", FuseBoxx.LastEventName);
            Assert.Equal(4, FuseBoxx.LastEventVariables["Level"]);
            Assert.Equal(1024f, FuseBoxx.LastEventVariables["Capacity"]);
        }

        [Fact]
        public void ConfiguredStatisticEventSendsItsParameterAsARangeName()
        {
            NewRun();
            var statistics = new GMStatistics();
            // The configured event maps SendLevelUpEvent to LEVEL_UP and sends Level as a range
            // name, with a LOW range at value 5 and HIGH as the end range.
            statistics.statisticEvents.Add(new GMStatisticEvent
            {
                eventName = "LEVEL_UP",
                eventDelegateName = "SendLevelUpEvent",
                parameterVarName = "Level",
                parameterRanges = new List<GMStatisticsRange> { new GMStatisticsRange { rangeName = "LOW", rangeValue = 5 } },
                parameterEndRange = new GMStatisticsRange { rangeName = "HIGH" },
            });
            GMDataMngr.GameProgress.Level = 6;
            // Level 6 is above the LOW range's value 5, so the end range HIGH is sent.
            statistics.sendHandlerMethodEvent("SendLevelUpEvent", GMStatistics.GetVariablesHashtable());

            Assert.Equal("LEVEL_UP", FuseBoxx.LastEventName);
            // Only the configured parameter is sent, as a single entry.
            var parameter = (DictionaryEntry)Assert.Single(FuseBoxx.LastEventVariables);
            Assert.Equal("Level", parameter.Key);
            Assert.Equal("HIGH", parameter.Value);
        }

        [Fact]
        public void AdKeyCheckNamesTheKeysNotSet()
        {
            NewRun();
            // Only one ad key is set, so the status names the four others and the check sends its
            // own event.
            GMDataMngr.GameProgress.CBAppId = "cb-key";
            SyncToolInScene().StartCheckAdvertisementKeys();

            Assert.Equal("NO AD KEYS: AdColony InMobi HeyZap UnityAds", GMDataMngr.GameProgress.adKeyStatus);
            Assert.Equal("SendAdKeyCheckEvent", FuseBoxx.LastEventName);
        }

        [Fact]
        public void SoundOffSilencesClipsAndIsKeptForTheNextRun()
        {
            var logs = new List<string>();
            // Every log line is kept, so the clip lines can be checked after both runs.
            Application.RegisterLogCallback((text, stack, type) => logs.Add(text));
            try
            {
                NewRun();
                Engine.Build(() => new GameObject("SoundManager").AddComponent<SoundManager>());
                SoundManager.Active.PlayClip("slide");
                // The slide clip plays while sound is on; SoundOnOff then returns false, meaning
                // sound is now off.
                Assert.False(SoundManager.Active.SoundOnOff());
                SoundManager.Active.PlayClip("cash");
                // Quit ends the run so the off setting is stored before the next run starts.
                Engine.Quit();

                NewRun();
                Engine.Build(() => new GameObject("SoundManager").AddComponent<SoundManager>());
                // In the new run sound starts off, so cash stays silent; the next toggle returns
                // true for on.
                SoundManager.Active.PlayClip("cash");
                Assert.True(SoundManager.Active.SoundOnOff());
            }
            finally { Application.RegisterLogCallback(null); }
            Assert.Contains("PlayClip slide", logs);
            // The cash clip is requested twice, both times with sound off, so it must not appear
            // in the log.
            Assert.DoesNotContain("PlayClip cash", logs);
        }
    }
}
