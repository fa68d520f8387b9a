/*
 * Keeps play-time and session statistics, runs id-keyed timed triggers, and stores hint unlock
 * times. AddTimer builds a GameObject with a Trigger, subscribes the handler, starts it and
 * records it in a static dictionary that GetTimer reads. Hint unlock moments are saved in
 * PlayerPrefs as UTC date strings and compared with the current UTC time. Pausing, resuming and
 * quitting update the session count and send the average session length.
 */
using UnityEngine;
using Core;
using System;
using System.Collections.Generic;
using System.Globalization;

public class GameTimer : MonoBehaviour 
{
    private int updatesCount;

    private static readonly Dictionary<int, Trigger> _timers = new Dictionary<int, Trigger>();

    /// <summary>
    /// Current instance of control
    /// </summary>
    static GameTimer _instance;

    public static GameTimer Instance
    {
        get
        {
            return GameTimer._instance;
        }
    }

    public static void AddTimer(int id, float time, Trigger.EventHandler send)
    {
        var gameObject = new GameObject();
        gameObject.name = "trigger_" + id;
        var trigger = gameObject.AddComponent<Trigger>();
        trigger.id = id;
        trigger.interval = time;
        trigger.trigEvent += send;
        trigger.StartTrigger();
        // Indexer assignment lets a repeated id overwrite the earlier entry, so GetTimer returns
        // only the newest trigger for that id.
        _timers[id] = trigger;
    }

    public static Trigger GetTimer(int id)
    {
        Trigger timer;
        return _timers.TryGetValue(id, out timer) ? timer : null;
    }

    public static void SetHintAvailability( String hintName, long timestamp )
    {
        DateTime startTime = DateTime.UtcNow;
        long ticks = startTime.Ticks;
        // timestamp is a delay in seconds, and one second is 10,000,000 ticks: a timestamp of 60
        // adds 600,000,000 ticks, one minute past now.
        startTime = new DateTime( ticks + timestamp * 1000 * 10000  );
        // The value is stored with DateTime.ToString and read back with DateTime.Parse, both in the
        // invariant culture, so a change of the device's language or region between the two does
        // not matter; the seconds are truncated.
        PlayerPrefs.SetString("HintUnlockDateTime_"+ hintName, startTime.ToString(CultureInfo.InvariantCulture) );
    }

    public static bool GetHintAvailability( String hintName )
    {
        DateTime startTime = DateTime.UtcNow;
        // With no saved key the default is the current time with its sub-second part dropped, so a
        // hint never scheduled reads as available.
        startTime = DateTime.Parse( PlayerPrefs.GetString ( "HintUnlockDateTime_" + hintName, startTime.ToString(CultureInfo.InvariantCulture) ), CultureInfo.InvariantCulture );
        return DateTime.UtcNow >= startTime;
    }

    public static long GetHintAvailabilityTime( string hintName )
    {
        DateTime start = DateTime.UtcNow;
        long startTicks = start.Ticks;
        DateTime startTime = DateTime.Parse( PlayerPrefs.GetString ( "HintUnlockDateTime_" + hintName, start.ToString(CultureInfo.InvariantCulture) ), CultureInfo.InvariantCulture );
        long currentTimeTicks = startTime.Ticks;

        // Dividing the tick gap by 10,000,000 gives whole seconds left, truncated toward zero: an
        // unlock 90.7 s ahead gives 90, and a passed one gives zero or less.
        return ( currentTimeTicks - startTicks )/10000000;
    }

	public void Update () 
    {
        Constant.timeSpent += Time.deltaTime;
        // The integer seconds must be a multiple of 60, and the counter reset means 101 more
        // frames must pass before the next save, so one second cannot save every frame.
        if (((int)Constant.timeSpent)%60 == 0 && updatesCount>100)
        {
            PlayerPrefs.SetInt("timeSpent", (int)Constant.timeSpent);
            updatesCount = 0;
        }
        updatesCount += 1;
	}

    /// <summary>
    /// Application focuse pause method
    /// </summary>
    /// <param name="pause">is pause</param>
    private void OnApplicationPause(bool pause)
    {
        Debug.Log("Application focus =" + pause);
        if (!pause)
        {//Game session start
            Constant.sessionNum++;
            Debug.Log("Game session start! SessionNum=" + Constant.sessionNum);
        }
        else
        {//Game session ended
            SendMultiSessionEvent();
        }
    }

    private void OnApplicationQuit()
    {
        // Every cell above level 0 and the progress level drop by one before SaveAll and
        // SyncProgress run, so those calls see the lowered values.
        if (GameManager.main_VC.game_VC.isDouble)
        {
            GameManager.lockField = true;
            for (int i = Grid.Instance.Cells.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < Grid.Instance.Cells[i].Count; j++)
                {
                    if (Grid.Instance.Cells[i][j].level > 0) { Grid.Instance.Cells[i][j].level--; }
                }
            }
            GMDataMngr.GameProgress.Level--;
        }

        if (GameManager.main_VC.IsEndView)
        {
            Grid.Instance.ShowCurentField();
        }

        
        Constant.SaveAll();
        SendMultiSessionEvent();
        GMDataMngr.SyncTool.SyncProgress();

        Debug.Log("2048 Quiting...");
    }

    private void SendMultiSessionEvent()
    {
        PlayerPrefs.SetInt("sessionNum", Constant.sessionNum);
        PlayerPrefs.SetInt("timeSpent", (int)Constant.timeSpent);
        Debug.Log("Game session end! SessionTime=" + (int)Constant.timeSpent / Constant.sessionNum);
        // Integer division of total seconds by session count: 1000 s over 3 sessions gives 333.
        GMDataMngr.GameProgress.MultiSessionTime = (int)Constant.timeSpent / Constant.sessionNum;
        GMDataMngr.StatisticEventsHandler.SendMultiSessionTime();
    }
}
