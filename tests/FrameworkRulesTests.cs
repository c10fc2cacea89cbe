/*
 * Checks finer framework rules: game-state transitions and guards, continue counting, mouse click,
 * double-click and press timing, remote settings with timeout and later server update, the
 * interval between game-over interstitials, silent equal storage writes, and the order in which
 * lifecycle events are forwarded. Most tests boot with a Probe that writes "Name:Event" lines into
 * a list, then call GameManager methods or input handlers directly and compare the log. State is
 * read both from Game and from the probes, so a test can tell an event that changed state from one
 * that was only forwarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LorvaTor;
using UnityEngine;
using Xunit;

public class FrameworkRulesTests : FrameworkWorld
{
    [Fact]
    public void GameState_PauseAndQuitMenuOnlyWhilePlaying_ContinueCountsFromPreOverOnly_ResetAfterNotifying()
    {
        // A seeded save with 4 session and 9 total attempts. After launch only the total survives.
        PlayerPrefs.SetString("StorageData", "{\"SessionAttempts\":4,\"TotalSessionAttempts\":9}");
        List<string> log = BootProbed(out Probe probe);
        StorageData data = G.Storage.StorageData;
        Assert.Equal((0, 9), (data.SessionAttempts, data.TotalSessionAttempts)); // session attempts restart at launch

        // Opening the quit menu or pausing while Idle changes nothing. Both work only during
        // Playing.
        Game.OnQuitMenuOpen(); // idle: nothing to pause
        Game.OnGame_Pause();
        Assert.Equal(eGameState.Idle, Game.GameState);
        Game.OnGame_Start();
        Game.OnQuitMenuOpen();
        Assert.Equal(eGameState.QuitMenuOpened, Game.GameState);
        Game.OnQuitMenuClose();
        Assert.Equal(eGameState.Playing, Game.GameState);
        Game.OnGame_Pause();
        Game.OnQuitMenuClose(); // a normal pause is not the quit menu's to end
        Assert.Equal(eGameState.Paused, Game.GameState);
        Game.OnGame_UnPause();

        Game.OnGame_Continue(); // not from pre-over: not counted
        Assert.Equal(0, Game.CurrContinuesAmount);
        // Two pre-over/continue pairs give 2. The earlier continue outside pre-over added none.
        Game.OnGame_OnGamePreOver();
        Game.OnGame_Continue();
        Game.OnGame_OnGamePreOver();
        Game.OnGame_Continue();
        Assert.Equal((eGameState.Playing, 2), (Game.GameState, Game.CurrContinuesAmount));

        int seen = -1;
        // The probe reads the count while the Reset event is delivered. It sees 2 there and 0
        // afterwards, so the count is cleared only after listeners are notified.
        probe.OnEvent = e => { if (e == "Reset") seen = Game.CurrContinuesAmount; };
        Game.OnGame_Reset();
        Assert.Equal((2, 0, eGameState.Idle), (seen, Game.CurrContinuesAmount, Game.GameState));

        Game.OnLevel_Complete(new LevelData(1));
        Assert.Equal(eGameState.Finished, Game.GameState);
        var race = Find<GameManager>();
        log.Clear();
        // Only CoreReset reaches the probe, and one Step later the race manager is still alive
        // (Unity's == would report it null if destroyed), so nothing was reloaded.
        Game.RestartGame(false); // in place: no reload
        Assert.Equal(new[] { "P:CoreReset" }, log);
        Assert.Equal(eGameState.Idle, Game.GameState);
        Engine.Step();
        Assert.True(race != null);
    }

    [Fact]
    public void Input_ClickWaitsForTheDoubleClickWindow_SecondUpIsADoubleClick_HoldIsAPress()
    {
        var tap = BootWithTap(out List<string> log);
        // Drops the raw Down/Up events and clears the log, so each check sees only the gestures
        // since the previous call.
        string[] Taken() { var r = log.Where(e => e != "P:Down" && e != "P:Up").ToArray(); log.Clear(); return r; }

        tap.OnMouseDown();
        tap.OnMouseUp();
        // 0.2 s after the release no click has come. By 0.3 s one has, so a single click is held
        // back until the window ends.
        Engine.Run(0.2f);
        Assert.Empty(Taken()); // still inside the 0.25 s window
        Engine.Run(0.1f);
        Assert.Equal(new[] { "P:Click Tap" }, Taken());

        tap.OnMouseDown();
        tap.OnMouseUp();
        // The second release comes one frame after the first, inside the window, and gives the
        // double click at once, with no wait.
        Engine.Step();
        tap.OnMouseDown();
        tap.OnMouseUp();
        Assert.Equal(new[] { "P:DoubleClick Tap" }, Taken());
        Engine.Run(0.5f);
        Assert.Empty(Taken()); // no single click follows

        tap.OnMouseDown();
        tap.OnMouseUp();
        Engine.Run(0.05f);
        tap.OnMouseDown();
        // The second press comes 0.05 s after the first release and is held 0.15 s, ending 0.2 s
        // after it, still within 0.25 s, so it counts as a double click.
        Engine.Run(0.15f); // a second down held inside the window
        tap.OnMouseUp();
        Assert.Equal(new[] { "P:DoubleClick Tap" }, Taken());
        Engine.Run(0.5f);
        // Drains whatever the 0.5 s run produced before the hold test.
        Taken();

        tap.OnMouseDown();
        // Nothing at 0.45 s of holding, a press by 0.55 s.
        Engine.Run(0.45f);
        Assert.Empty(Taken());
        Engine.Run(0.1f);
        Assert.Contains("P:Press", Taken());
        tap.OnMouseUp();
        Engine.Run(0.5f);
        Assert.Empty(Taken()); // the release ends the press, it is no click
    }

    [Fact]
    public void RemoteSettings_DefaultsUntilTheServerAnswers_TimeoutThenServerUpdate()
    {
        // The settings file does not exist, so no server answer arrives and the defaults (6, no
        // banner) stay.
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", Path.Combine(Root, "no-such-settings.json"));
        string output = Capture(() => BootProbed(out _));
        List<string> log = Find<Probe>().Log;
        GameRemoteSettings s = G.RemoteSettings.GameRemoteSettings;
        Assert.Equal((6, false), (s.InterstitialGameOverCounter, s.IsBannerEnabled));
        Assert.DoesNotContain("[Heyzap] started", output);

        // Within 11.5 s exactly one Timeout event comes, the ads start, and the defaults are still
        // in force.
        output = Capture(() => Engine.Run(11.5f));
        Assert.Equal(new[] { "P:Remote Timeout" }, log.Where(e => e.Contains("Remote")));
        Assert.Contains("[Heyzap] started", output); // the ads start after the settings, even on a timeout
        Assert.Equal(6, s.InterstitialGameOverCounter);

        // Pointing at the real file and forcing an update brings a ServerUpdate one step later. s
        // was read before it and now holds 3 and true, so the same settings object is updated in
        // place.
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", Path.Combine(Root, "stubs", "remote-settings.json"));
        RemoteSettings.ForceUpdate();
        Engine.Step();
        Assert.Equal(new[] { "P:Remote Timeout", "P:Remote ServerUpdate" }, log.Where(e => e.Contains("Remote")));
        Assert.Equal((3, true), (s.InterstitialGameOverCounter, s.IsBannerEnabled));
        Assert.DoesNotContain("[Heyzap] started", Capture(() => Engine.Run(1f))); // the ads start once
    }

    [Fact]
    public void RemoteSettings_AnAnswerWithoutServerDataGivesTheCachedValuesAtOnce()
    {
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", Path.Combine(Root, "no-such-settings.json"));
        List<string> log = BootProbed(out _);
        // The stand-in never answers without its file, so the offline answer is raised as the SDK would.
        var completed = (Action<bool, bool, int>)typeof(RemoteSettings).GetField("Completed", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Contains("[Heyzap] started", Capture(() => completed(false, false, 0)));
        Assert.Equal(new[] { "P:Remote Timeout" }, log.Where(e => e.Contains("Remote")));
        // 12 s later there is still only one Remote event: the early answer cancelled the pending
        // timeout.
        Engine.Run(12f);
        Assert.Single(log, e => e.Contains("Remote")); // no second timeout
    }

    [Fact]
    public void Ads_GameOverInterstitialShowsAfterMoreThanCounterLosses()
    {
        Boot();
        Engine.Run(2f); // past the launch interstitial; the next one is loaded
        Assert.True(G.Ads.IsInterstitialLoaded());
        // Each loss reports a failed level, then steps twice for the game to react. The function
        // returns how often an interstitial was shown across the given losses.
        int Shown(int losses) => Count(Capture(() =>
        {
            for (int i = 0; i < losses; i++) { Mediator.Instance.LogLevelFailed(1, 3, 0.5f); Engine.Step(); Engine.Step(); }
        }), "[Heyzap] interstitial shown");

        // With counter 3, losses 1–3 show nothing, loss 4 shows one, and the count starts again:
        // losses 5–7 show none, loss 8 shows one.
        Assert.Equal(0, Shown(3)); // counter 3 from the server
        Assert.Equal(1, Shown(1));
        Assert.Equal(0, Shown(3));
        Assert.Equal(1, Shown(1));
    }

    [Fact]
    public void Storage_EqualValueIsSilent_UnreadableSaveStartsFresh_ListenersFollowChanges()
    {
        PlayerPrefs.SetString("StorageData", "{not json");
        string output = Capture(() => Boot());
        // The unreadable save is warned about, and the data starts at defaults, where vibration is
        // on.
        Assert.Contains("[Warning] StorageManager: saved data unreadable", output);
        StorageData data = G.Storage.StorageData;
        Assert.Equal((0, false, true), (data.TotalVideosWatched, data.IsMusicMuted, data.IsVibrationOn));

        var log = new List<string>();
        Probe.Make("P", 0, log);
        // Vibration is already on, so writing true announces nothing and saves nothing: the
        // unreadable string is still in PlayerPrefs.
        data.IsVibrationOn = true;
        Assert.Empty(log);
        Assert.Equal("{not json", PlayerPrefs.GetString("StorageData"));

        G.Menu.OpenMenuScreen("Screen_Pause");
        var pause = Find<Screen_Pause>();
        Assert.True(pause.SoundImageToggle.IsOn);
        // The pause screen's toggle follows the storage change without being reopened, and the log
        // shows Saved before Changed.
        data.IsMusicMuted = true; // a change from elsewhere reaches the open screen
        Assert.False(pause.SoundImageToggle.IsOn);
        Assert.Equal(new[] { "P:Saved", "P:Changed" }, log);
    }

    [Fact]
    public void LifeCycle_ForwardsByExecutionOrderToAllButTheRaiser()
    {
        Boot();
        var log = new List<string>();
        // Orders 100, −5000, 0 and 0 are served from lowest to highest. The two order-0 probes
        // come in the order they were made, Mid before Mid2.
        Probe late = Probe.Make("Late", 100, log);
        Probe.Make("Early", -5000, log);
        Probe.Make("Mid", 0, log);
        Probe second = Probe.Make("Mid2", 0, log);

        Game.OnGame_Start();
        Assert.Equal(new[] { "Early:Start", "Mid:Start", "Mid2:Start", "Late:Start" }, log);

        // Events reach the game manager only from its own calls: one it did not make leaves its state.
        log.Clear();
        // Raised straight on LifeCycleManager, Pause reaches all four probes, but the game manager
        // stays Playing.
        LifeCycleManager.Instance.OnGame_Pause();
        Assert.Equal(eGameState.Playing, Game.GameState);
        Assert.Equal(4, log.Count);

        // An attacher disabled during an event is skipped; one enabled during it waits for the next.
        log.Clear();
        Probe joined = null;
        // During Mid2's Pause handler, Late is disabled and New (order −9000) is created. ??=
        // keeps the handler from making more than one probe.
        second.OnEvent = e => { late.enabled = false; joined ??= Probe.Make("New", -9000, log); };
        Game.OnGame_Pause();
        Assert.Equal(new[] { "Early:Pause", "Mid:Pause", "Mid2:Pause" }, log);
        log.Clear();
        second.OnEvent = null;
        Game.OnGame_UnPause();
        // New, with the lowest order, leads the next event, and the disabled Late is gone.
        Assert.Equal(new[] { "New:UnPause", "Early:UnPause", "Mid:UnPause", "Mid2:UnPause" }, log);

        // Input, remote settings and scene managers do not hear their own events back.
        log.Clear();
        // Down is heard by the four enabled probes (Early, Mid, Mid2, New), and the settings
        // update by the same four. Late is disabled and takes neither.
        var tap = new GameObject("Tap").AddComponent<Tappable>();
        tap.OnMouseDown();
        tap.OnMouseUp();
        G.RemoteSettings.OnRemote_SettingsUpdate(G.RemoteSettings.GameRemoteSettings, RemoteSettingsUpdateState.ServerUpdate);
        Assert.Equal(4, log.Count(e => e.EndsWith(":Down")));
        Assert.Equal(4, log.Count(e => e.EndsWith(":Remote ServerUpdate")));
    }
}
