/*
 * Covers the framework end to end: launch order, game state and attempts, remote settings, ads,
 * analytics, input, menu screens, message box, storage, gift timer, HUD, the mediator bridge, the
 * ironSource wrapper, the HTTP helper and user statistics. Probe joins the lifecycle as an
 * attacher and logs each event it implements as "Name:Event", so tests can compare the order of
 * delivery. FrameworkWorld wraps Boot so a probe can be registered before the first frame, and
 * gives shortcuts to the global managers. Tests mostly boot, act through named clicks or direct
 * manager calls, run the engine and check state, saved PlayerPrefs or captured console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using LorvaTor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Records the lifecycle events it receives (as "Name:Event") into a shared list.</summary>
public class Probe : LifeCycleAttacher, IInitializationEvents, ICoreLoopEvents, IUpdateEvents, IGameLoopEvents,
    IRemoteSettingsEvents, ISceneEvents, IMouseInputEvents, IStorageEvents
{
    /// <summary>
    /// Order is returned as the execution order. Updates only counts update calls, so the per-frame
    /// event never floods Log.
    /// </summary>
    public int Order, Updates;
    public List<string> Log;
    public Action<string> OnEvent;
    protected override int GetExecutionOrder() => Order;
    /// <summary>
    /// name is the GameObject's name. OnEvent gets the bare event after it is logged, so a test can
    /// react while the event is still being delivered.
    /// </summary>
    void Add(string e) { Log.Add(name + ":" + e); OnEvent?.Invoke(e); }

    /// <summary>A probe on a new object, registered with its order.</summary>
    public static Probe Make(string i_Name, int i_Order, List<string> i_Log)
    {
        var g = new GameObject(i_Name);
        // The object is inactive while the component is added, so Awake and OnEnable wait until
        // Order and Log are set. Activation then registers the probe with the right order.
        g.SetActive(false);
        var p = g.AddComponent<Probe>();
        p.Order = i_Order;
        p.Log = i_Log;
        g.SetActive(true);
        return p;
    }

    public void OnInit_AppLaunch() => Add("AppLaunch");
    public void OnInit_Init() => Add("Init");
    public void OnCoreLoop_Awake() => Add("CoreAwake");
    public void OnCoreLoop_Start() => Add("CoreStart");
    public void OnCoreLoop_End() => Add("CoreEnd");
    public void OnCoreLoop_Reset() => Add("CoreReset");
    public void OnUpdate_Update() => Updates++;
    public void OnGame_ModeSelection(eGameMode i_GameMode) => Add("Mode");
    public void OnGame_Start() => Add("Start");
    public void OnGame_Reset() => Add("Reset");
    public void OnGame_Pause() => Add("Pause");
    public void OnGame_UnPause() => Add("UnPause");
    public void OnGame_Continue() => Add("Continue");
    public void OnGame_OnGamePreOver() => Add("PreOver");
    public void OnGame_OnGameOver() => Add("Over");
    public void OnRemote_SettingsUpdate(GameRemoteSettings i_Settings, RemoteSettingsUpdateState i_State) => Add("Remote " + i_State);
    public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_Mode) => Add("Loaded " + i_Scene.name);
    public void OnScene_UnLoaded(Scene i_Scene) => Add("Unloaded " + i_Scene.name);
    public void OnMouse_Down(GameObject i_Object) => Add("Down");
    /// <summary>
    /// Holds are not logged, so the log shows only discrete gestures.
    /// </summary>
    public void OnMouse_Hold(GameObject i_Object) { }
    public void OnMouse_Up(GameObject i_Object) => Add("Up");
    /// <summary>
    /// A null object logs as "Click " with nothing after it.
    /// </summary>
    public void OnMouse_Click(GameObject i_Object) => Add("Click " + i_Object?.name);
    public void OnMouse_DoubleClick(GameObject i_Object) => Add("DoubleClick " + i_Object?.name);
    public void OnMouse_Press(GameObject i_Object) => Add("Press");
    /// <summary>
    /// Only the x part of the drag delta is logged.
    /// </summary>
    public void OnMouse_Drag(GameObject i_Object, Vector2 i_Delta) => Add("Drag " + i_Delta.x);
    public void OnStorage_DataSaved() => Add("Saved");
    public void OnStorage_DataLoaded(StorageData i_Data) => Add("Loaded");
    public void OnStorage_DataValueChanged(StorageData i_Data) => Add("Changed");
}

/// <summary>An object the player can touch: Unity sends it OnMouseDown / OnMouseUp.</summary>
public class Tappable : InputBehaviour { }

/// <summary>Helpers shared by the framework tests.</summary>
public abstract class FrameworkWorld : World
{
    /// <summary>
    /// Shortcut to the global managers through the Managers singleton.
    /// </summary>
    protected static ManagersGlobal G => Managers.Instance.Global;
    protected static LorvaTor.GameManager Game => G.Game;

    /// <summary>Boots as the start does, with a probe registered before the first frame.</summary>
    protected static List<string> BootProbed(out Probe o_Probe, bool i_IsEditor = false)
    {
        var log = new List<string>();
        Probe probe = null;
        // The callback passed to Boot creates the probe before the first frame, so it hears
        // AppLaunch. The out value can only be assigned once Boot has returned.
        Boot(i_IsEditor, () => probe = Probe.Make("P", 0, log));
        o_Probe = probe;
        return log;
    }

    /// <summary>Boots, then adds a probe and a touchable object "Tap".</summary>
    protected static Tappable BootWithTap(out List<string> o_Log)
    {
        Boot();
        o_Log = new List<string>();
        Probe.Make("P", 0, o_Log);
        // Tap is made after the probe is registered, so the probe hears its first input.
        return new GameObject("Tap").AddComponent<Tappable>();
    }

    protected static string Capture(Action i_Action)
    {
        var writer = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(writer);
        try { i_Action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Asserts that the host found a button of that name, with the name in the failure message.
    /// </summary>
    protected static void Click(string i_Name) => Assert.True(Host.Click(i_Name), "click " + i_Name);

    /// <summary>
    /// Splitting on the part gives one more piece than there are non-overlapping occurrences: "a x
    /// b x" split on "x" gives 3 pieces, so 2.
    /// </summary>
    protected static int Count(string i_Text, string i_Part) => i_Text.Split(i_Part).Length - 1;
}

public class FrameworkTests : FrameworkWorld
{
    [Fact]
    public void Lifecycle_LaunchLoadsMainSceneThenInitAndCoreLoopRunEveryFrame()
    {
        List<string> log = BootProbed(out Probe probe);

        // Storage "Loaded" (with no scene name), Saved, Changed and remote events are removed,
        // leaving the launch order. "Loaded Main" is the scene event and stays.
        string[] core = log.Where(e => !e.Contains("Remote") && e != "P:Loaded" && e != "P:Saved" && e != "P:Changed").ToArray();
        Assert.Equal(new[] { "P:AppLaunch", "P:Loaded Main", "P:Init", "P:CoreAwake", "P:CoreStart" }, core);
        Assert.NotNull(Find<GameManager>()); // the main scene's race manager
        Assert.Equal(eGameState.Idle, Game.GameState);
        Assert.NotNull(G.HUD.HUDRefs); // set by HUDRefs at init
        int updates = probe.Updates;
        Engine.Run(0.5f);
        // 0.5 s of engine time gives 30 more updates, one per 60 fps frame.
        Assert.Equal(updates + 30, probe.Updates);
    }

    [Fact]
    public void GameState_StartPauseContinueOverAndRestartCountAttempts()
    {
        Boot();
        Click("Tap To Start Button");
        Assert.Equal(eGameState.Playing, Game.GameState);
        Game.OnGame_Pause();
        Assert.Equal(eGameState.Paused, Game.GameState);
        Game.OnGame_UnPause();
        Game.OnGame_OnGamePreOver();
        Assert.Equal(eGameState.GamePreOver, Game.GameState);
        Game.OnGame_Continue();
        Assert.Equal((eGameState.Playing, 1), (Game.GameState, Game.CurrContinuesAmount));
        Game.OnGame_OnGameOver();
        Assert.Equal(eGameState.GameOver, Game.GameState);
        // The game over counts one attempt in both the session and the total.
        Assert.Equal((1, 1), (G.Storage.StorageData.SessionAttempts, G.Storage.StorageData.TotalSessionAttempts));

        var race = Find<GameManager>();
        Game.RestartGame();
        // IsReloading holds until the reload ends. After 0.2 s the old race manager is destroyed,
        // a new one exists, the state is Idle and the continues are back to 0.
        Assert.Equal(eGameState.IsReloading, Game.GameState);
        Engine.Run(0.2f);
        Assert.True(race == null); // the main scene was reloaded
        Assert.NotNull(Find<GameManager>());
        Assert.Equal((eGameState.Idle, 0), (Game.GameState, Game.CurrContinuesAmount));
        // The total is saved to PlayerPrefs and is not lost in the reload.
        Assert.Contains("\"TotalSessionAttempts\":1", PlayerPrefs.GetString("StorageData"));
    }

    [Fact]
    public void RemoteSettings_ServerValuesComeFromTheSettingsFile()
    {
        List<string> log = BootProbed(out _);

        // The default settings file gives exactly one ServerUpdate, and no timeout.
        Assert.Equal(new[] { "P:Remote ServerUpdate" }, log.Where(e => e.Contains("Remote")));
        GameRemoteSettings s = G.RemoteSettings.GameRemoteSettings;
        Assert.Equal(3, s.InterstitialGameOverCounter); // the default is 6
        Assert.True(s.IsBannerEnabled && s.IsVideosEnabled && s.IsShowInterstitialOnLaunch);
        Assert.Equal(1234567, s.UnityIdAndroid);
    }

    [Fact]
    public void Ads_StartAfterSettingsWithBannerAndOneLaunchInterstitial()
    {
        // Boot runs inside Capture so the startup ad output is recorded as well.
        string output = Capture(() => { Boot(); Engine.Run(2.5f); });

        // Output is the failure message, so a failed run shows the whole log.
        Assert.True(output.IndexOf("[Heyzap] started") >= 0 && output.IndexOf("[UnityAds] initialize 1234567") >= 0, output);
        Assert.True(G.Ads.IsBannerVisible);
        Assert.Contains("[Heyzap] banner shown at bottom", output);
        Assert.Equal(1, Count(output, "[Heyzap] interstitial shown"));
        Assert.Contains("Design: Ads:HeyZap-Interstitial:heyzap", output);
        UserDataManager user = UserDataManager.Instance;
        // One banner and one interstitial shown and finished are counted, and the interstitial
        // count is saved to PlayerPrefs.
        Assert.Equal((1, 1, 1), (user.BanneradsShowTotal, user.FulladsShowTotal, user.FulladsFinishTotal));
        Assert.Equal(1, PlayerPrefs.GetInt("AdsSettingsData.InterstitialAdsCount"));
    }

    [Fact]
    public void Ads_RewardVideoMutesPlayingAudioThenContinuesTheGame()
    {
        Boot();
        Game.OnGame_Start();
        Game.OnGame_OnGamePreOver();
        G.Menu.OpenMenuScreen("Screen_Continue2");
        Engine.Run(1f);
        Click("No Thanks Button");
        Engine.Run(5f);
        var c2 = Find<Screen_Continue2>();
        Assert.False(c2.IsOpen);
        // The first offer, turned down and left 5 s, ends in one game over.
        Assert.Equal((eGameState.GameOver, 1), (Game.GameState, G.Storage.StorageData.SessionAttempts)); // one game over

        // The next run's offer starts with a full bar, and its video continues the game.
        Game.RestartGame();
        Engine.Run(0.2f);
        Game.OnGame_Start();
        Game.OnGame_OnGamePreOver();
        G.Menu.OpenMenuScreen("Screen_Continue2");
        Engine.Run(0.5f);
        // 0.5 s into the new offer the bar is 350–400 wide, so it starts full again and is not
        // carried over from the last offer.
        Assert.InRange(c2.ProgressBar.rectTransform.sizeDelta.x, 350f, 400f);
        // Only sources that are playing and unmuted at this moment are tracked. The video must
        // mute them and then give back exactly this state.
        AudioSource[] playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && !a.mute).ToArray();
        Assert.NotEmpty(playing);

        Click("Ads Video Button");
        Assert.All(playing, a => Assert.True(a.mute));
        Engine.Step(); // the video is watched to the end
        Assert.All(playing, a => Assert.False(a.mute));
        Assert.Equal(1, G.Storage.StorageData.TotalVideosWatched);
        Engine.Run(0.5f);
        Assert.False(c2.IsOpen);
        // The restart cleared the continue count, so this 1 is the revive from the video.
        Assert.Equal((eGameState.Playing, 1), (Game.GameState, Game.CurrContinuesAmount));
    }

    [Fact]
    public void Ads_NoFillIsLoggedAndFiveTapsUnlockDebugButtonsOnlyWhenAllowed()
    {
        // The ads manager is off when the settings arrive, so no network is started.
        Scenes.Register();
        Engine.LoadScene(Scenes.Bootstrap);
        var ads = Find<AdsMediationManager>();
        // The manager is inactive while the 1 s of startup brings the settings, so it never starts
        // a network. It is enabled again afterwards to call it.
        ads.gameObject.SetActive(false);
        Engine.Run(1f);
        ads.gameObject.SetActive(true);
        // The callback throws, so any reward would fail the test. With no network only the no-fill
        // is logged.
        string output = Capture(() => ads.ShowRewardVideo(n => throw new Exception("rewarded")));
        Assert.Contains("Design: Ads-NoFill:HeyZap + UnityAds RewardVideo NoFill:None", output);

        for (int i = 0; i < 6; i++) Click("Ads Debug Tap");
        Assert.False(ads.DebugButtons.activeSelf); // IsAdsDebugEnabled is false on the server
        try
        {
            // isEditor is set for this tap, so the seventh tap now unlocks the buttons. finally
            // puts it back for the other tests.
            Application.isEditor = true;
            output = Capture(() => { Click("Ads Debug Tap"); Click("Test Suite"); });
        }
        finally { Application.isEditor = false; }
        Assert.True(ads.DebugButtons.activeSelf);
        Assert.Contains("Design: Test:ShowingAdsDebugButtons:None", output);
        Assert.Contains("[Heyzap] mediation test suite shown", output);
    }

    [Fact]
    public void Analytics_LevelStartIsSentAsDesignAndProgressionEvents()
    {
        string output = Capture(() =>
        {
            Boot();
            Click("ButtonPlay");
            Engine.Run(2f);
            G.Analytics.LogEvent("Shop", "Buy", "Skin", 2.5f);
        });

        // Analytics starts once, the level start is sent both as a design event and as a
        // progression event, and LogEvent joins its parts with ':' and puts its value after them.
        Assert.Equal(1, Count(output, "[GameAnalytics] Initialized"));
        Assert.Contains("[GameAnalytics] Design: LevelStarted:LevelId:Level: 1 Rank: -1", output);
        Assert.Contains("[GameAnalytics] Progression: Start:1", output);
        Assert.Contains("[GameAnalytics] Design: Shop:Buy:Skin 2.5", output);
    }

    [Fact]
    public void Input_EscapeAsksToQuit_NoResumesAndYesQuits()
    {
        Boot();
        Click("Tap To Start Button");
        Host.Execute("key escape");
        var box = G.Menu.MenuScreensRefs.MessageBox;
        Assert.True(box.IsOpen);
        Assert.Equal("Do you want to quit?", box.MessageText.text);
        // Escape opens the quit box, and the state goes from Playing to QuitMenuOpened. No closes
        // it and gives Playing back.
        Assert.Equal(eGameState.QuitMenuOpened, Game.GameState);
        Engine.Run(0.5f);
        Click("No Button");
        Engine.Run(0.5f);
        Assert.False(box.IsOpen);
        Assert.Equal(eGameState.Playing, Game.GameState);

        Host.Execute("key escape");
        Engine.Run(0.5f);
        Assert.Contains("[Application] Quit", Capture(() => Click("Yes Button")));
    }

    [Fact]
    public void Input_PointerDownUpGiveAClickAndMovingGivesADrag()
    {
        var tap = BootWithTap(out List<string> log);

        Click("Tap");
        Engine.Run(0.3f);
        // Host.Click gives Down and Up, then, 0.3 s later and past the double-click window, a
        // Click.
        Assert.Equal(new[] { "P:Down", "P:Up", "P:Click Tap" }, log);

        log.Clear();
        Engine.SetPointer(new Vector3(500, 900, 0), true);
        tap.OnMouseDown();
        for (int i = 1; i <= 3; i++)
        {
            // The pointer moves 20 px per step (520, 540, 560), which gives three Drag 20 events.
            // After the release no Click follows, because the touch was a drag.
            Engine.SetPointer(new Vector3(500 + 20 * i, 900, 0), true);
            Engine.Step();
        }
        tap.OnMouseUp();
        Engine.Run(0.5f);
        Assert.Equal(new[] { "P:Down", "P:Drag 20", "P:Drag 20", "P:Drag 20", "P:Up" }, log);
    }

    [Fact]
    public void Screens_WelcomeOpensSettingsAsksToQuitAndStartsTheGame()
    {
        Boot();
        var welcome = Find<Screen_Welcome>();
        Assert.True(welcome.IsOpen);
        Click("Settings Button");
        Engine.Run(0.5f);
        Assert.True(Find<Screen_Settings>().IsOpen);
        Click("Quit Button");
        Engine.Run(0.5f);
        var box = G.Menu.MenuScreensRefs.MessageBox;
        // The quit box shows Yes and No but no Ok.
        Assert.True(box.IsOpen && box.YesButton.gameObject.activeSelf && box.NoButton.gameObject.activeSelf && !box.OkButton.gameObject.activeSelf);
        Click("No Button");
        Engine.Run(0.5f);
        Assert.False(box.IsOpen);

        Click("Tap To Start Button");
        Assert.False(welcome.IsOpen);
        Assert.Equal(eGameState.Playing, Game.GameState);
    }

    [Fact]
    public void Screens_SettingsTogglesAreSavedAndShownOnReopen()
    {
        Boot();
        G.Menu.OpenMenuScreen("Screen_Settings");
        Engine.Run(0.5f);
        var settings = Find<Screen_Settings>();
        Assert.True(settings.MusicButtonToggle.IsOn && settings.SFXButtonToggle.IsOn && settings.VibrationButtonToggle.IsOn);

        Click("Music Button Toggle");
        Click("Vibration Button Toggle");
        Assert.Equal("Music Button Toggle Off", settings.MusicButtonToggle.Image.sprite.name);
        // Each toggle is saved at once as part of the StorageData JSON. SFX was not touched and
        // stays unmuted.
        string saved = PlayerPrefs.GetString("StorageData");
        Assert.Contains("\"IsMusicMuted\":true", saved);
        Assert.Contains("\"IsVibrationOn\":false", saved);
        Assert.Contains("\"IsSFXMuted\":false", saved);

        Click("Settings Close Button");
        Engine.Run(0.5f);
        Assert.False(settings.IsOpen);
        G.Menu.OpenMenuScreen("Screen_Settings");
        Engine.Run(0.5f);
        // Reopening reads back the saved state: music off, SFX on, vibration off.
        Assert.Equal((false, true, false), (settings.MusicButtonToggle.IsOn, settings.SFXButtonToggle.IsOn, settings.VibrationButtonToggle.IsOn));
    }

    [Fact]
    public void Screens_PauseLinksStoresTogglesSoundAndResumesOnClose()
    {
        Boot();
        Click("Tap To Start Button");
        Game.OnGame_Pause();
        Click("Pause Button");
        Engine.Run(0.5f);
        var pause = Find<Screen_Pause>();
        Assert.True(pause.IsOpen);

        string output = Capture(() => { Click("Star Button"); Click("Store Button"); Click("Sound Button"); });
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=com.example.snakerace", output);
        Assert.Contains("Design: Impression:OpenUrl:Snake Race", output);
        // Finds which app the store image shows by its sprite, so the test holds whichever entry
        // the screen picked.
        string store = GameSettings.Instance.About.PelteNixList.Single(a => pause.StoreImage.sprite == a.Sprite).AndroidStoreId;
        Assert.Contains("[URL] https://play.google.com/store/apps/details?id=" + store, output);
        // The sound button mutes both music and SFX.
        Assert.True(G.Storage.StorageData.IsMusicMuted && G.Storage.StorageData.IsSFXMuted);
        Assert.False(pause.SoundImageToggle.IsOn);

        Click("Pause Close Button");
        Engine.Run(0.5f);
        Assert.False(pause.IsOpen);
        // Closing the pause screen resumes play.
        Assert.Equal(eGameState.Playing, Game.GameState);
    }

    [Fact]
    public void Screens_AboutWebsiteAndStoreButtonsOpenTheirUrls()
    {
        Boot();
        Click("About Button");
        Engine.Run(0.5f);
        Assert.True(Find<Screen_About>().IsOpen);

        string output = Capture(() => { foreach (var b in new[] { "Website", "Store", "Store 2", "Store 3" }) Click(b); });
        Assert.Contains("[URL] https://example.com/snake-race", output);
        foreach (var app in GameSettings.Instance.About.PelteNixList)
            Assert.Equal(1, Count(output, "[URL] https://play.google.com/store/apps/details?id=" + app.AndroidStoreId + "\n"));
    }

    [Fact]
    public void Screens_ContinueScreensShowScoresAndEndTheGameWhenTimeRunsOut()
    {
        // With videos off on the server, the video button leaves the countdown running.
        string settings = Path.Combine(Path.GetTempPath(), "remote-settings-no-videos.json");
        // A copy of the settings file with videos turned off. Replace matches this exact spacing
        // only, and does nothing if the file is written differently.
        File.WriteAllText(settings, File.ReadAllText(Path.Combine(Root, "stubs", "remote-settings.json"))
            .Replace("\"IsVideosEnabled\": true", "\"IsVideosEnabled\": false"));
        Environment.SetEnvironmentVariable("REMOTE_SETTINGS_FILE", settings);
        Boot();
        Game.OnGame_Start();
        G.Level.Score = 7;
        PlayerPrefs.SetInt("LevelManager.HighScore", 12);
        G.Menu.OpenMenuScreen("Screen_Continue1");
        var c1 = Find<Screen_Continue1>();
        // The first continue screen shows the level score and the saved high score.
        Assert.Equal(("7", "12"), (c1.ScoreText.text, c1.HighScoreText.text));

        Game.OnGame_OnGamePreOver();
        G.Menu.OpenMenuScreen("Screen_Continue2");
        var c2 = Find<Screen_Continue2>();
        Engine.Run(0.5f);
        Click("Ads Video Button");
        Engine.Run(3.5f);
        Assert.True(c2.IsOpen);
        // 4 s after opening, the bar is 40–200 wide. The video click did not stop the countdown.
        Assert.InRange(c2.ProgressBar.rectTransform.sizeDelta.x, 40f, 200f);
        Engine.Run(1.6f);
        // By 5.6 s the offer has closed, and the game is over with one attempt.
        Assert.False(c2.IsOpen);
        Assert.Equal(eGameState.GameOver, Game.GameState);
        Assert.Equal(1, G.Storage.StorageData.SessionAttempts);
    }

    [Fact]
    public void Screens_MessageBoxShowsChosenButtonsAndClosesOnClosingOnes()
    {
        Boot();
        var box = G.Menu.MenuScreensRefs.MessageBox;
        var calls = new List<string>();
        box.Open("Hello", MessageBox.Builder().SetActiveButtons(eMessageBoxButtons.Ok | eMessageBoxButtons.Next)
            .SetClosingButtons(eMessageBoxButtons.Ok).SetOkButtonCallBack(() => calls.Add("ok"))
            .SetNextButtonCallBack(() => calls.Add("next")).SetOnCloseEndCallback(() => calls.Add("closed")));
        Engine.Run(0.5f);
        Assert.Equal("Hello", box.MessageText.text);
        Assert.Equal((true, true, false, false), (box.OkButton.gameObject.activeSelf, box.NextButton.gameObject.activeSelf,
            box.YesButton.gameObject.activeSelf, box.NoButton.gameObject.activeSelf));
        Assert.True(box.BgModal.activeSelf);

        // Next is active but not a closing button: its callback runs and the box stays open.
        Click("Next Button");
        Assert.True(box.IsOpen);
        Click("Ok Button");
        Engine.Run(0.5f);
        Assert.False(box.IsOpen);
        // The Ok callback runs before the box closes. The close-end callback comes last, once the
        // close has finished during the run.
        Assert.Equal(new[] { "next", "ok", "closed" }, calls);

        // With no animation in, the box is open at once, without a step, and no modal background
        // is shown.
        box.Open("Plain", MessageBox.Builder().SetBgModalActive(false).SetIsAnimateIn(false));
        Assert.True(box.IsOpen);
        Assert.False(box.BgModal.activeSelf);
    }

    [Fact]
    public void Storage_LoadedAtLaunchAndEachChangeIsSavedAndAnnounced()
    {
        PlayerPrefs.SetString("StorageData", "{\"TotalVideosWatched\":5,\"IsMusicMuted\":true}");
        Boot();
        StorageData data = G.Storage.StorageData;
        Assert.Equal((5, true), (data.TotalVideosWatched, data.IsMusicMuted));

        var log = new List<string>();
        Probe.Make("P", 0, log);
        data.TotalVideosWatched = 6;
        // Saved is announced before Changed, so listeners hear of a change only once it is already
        // stored.
        Assert.Equal(new[] { "P:Saved", "P:Changed" }, log);
        Assert.Contains("\"TotalVideosWatched\":6", PlayerPrefs.GetString("StorageData"));
    }

    [Fact]
    public void Gift_CountsDownThenBecomesReadyAndRestartsWhenClaimed()
    {
        // The last claim is 25 s back and the gift waits 30 s, so about 5 s are left. The text
        // allows 3–5 s for time taken by boot, and 25 / 30 ≈ 0.83 fills the bar.
        PlayerPrefs.SetString("Gift.LastClaimTicks", DateTime.UtcNow.AddSeconds(5 - 30).Ticks.ToString());
        Boot(); // the scene's gift waits 30 s
        var gift = Find<Gift>();
        Assert.False(gift.IsGiftReady || gift.Glow.enabled);
        Assert.Matches("^00:00:0[345]$", gift.Text.text);
        Assert.InRange(gift.Progress.fillAmount, 0.8f, 0.9f);

        Engine.Run(5f);
        Assert.True(gift.IsGiftReady && gift.Glow.enabled);
        // When ready, the timer shows zero and the bar is full.
        Assert.Equal(("00:00:00", 1f), (gift.Text.text, gift.Progress.fillAmount));

        gift.ResetGiftTime();
        Assert.False(gift.IsGiftReady || gift.Glow.enabled);
        // Resetting starts a new 30 s wait.
        Assert.Equal("00:00:30", gift.Text.text);
    }

    [Fact]
    public void Hud_HideAndShowTheHudParent()
    {
        Boot();
        HUDManager hud = G.HUD;
        GameObject canvas = hud.HUDRefs.HUDParent.gameObject;
        Assert.True(canvas.activeInHierarchy);
        hud.Hide();
        Assert.False(canvas.activeSelf);
        hud.Show();
        Assert.True(canvas.activeSelf);
    }

    [Fact]
    public void Mediator_SdkBridgeLogsOpensStoreShowsVideoAndReloads()
    {
        Boot();
        IMediator mediator = Mediator.Instance;
        Assert.IsType<MediatorSDK>(mediator);
        string reward = null;
        string output = Capture(() =>
        {
            // RateUs(true) opens the store link and RateUs(false) only logs, so the link appears
            // once.
            mediator.RateUs(true);
            mediator.RateUs(false);
            mediator.LogContinueYes();
            mediator.LogLevelFinished(4, 2);
            Assert.True(mediator.IsRewardVideoReady());
            mediator.ShowRewardVideo("revive", n => reward = n);
            Engine.Step();
        });
        Assert.Equal(1, Count(output, "[URL] https://play.google.com/store/apps/details?id=com.example.snakerace"));
        Assert.Contains("Design: RateUs:Yes:None", output);
        Assert.Contains("Design: RateUs:No:None", output);
        Assert.Contains("Design: ContinueOffer:Yes:None", output);
        Assert.Contains("Progression: Complete:4", output);
        // The reward callback gets the name of the network that showed the video.
        Assert.Equal("heyzap", reward);

        var race = Find<GameManager>();
        // RestartLevel reloads the main scene, as RestartGame does.
        mediator.RestartLevel();
        Engine.Run(0.2f);
        Assert.True(race == null);
        Assert.NotNull(Find<GameManager>());

        // With no ads manager the video is only reported, and no show is counted.
        UnityEngine.Object.DestroyImmediate(Find<AdsMediationManager>());
        output = Capture(() => mediator.ShowRewardVideo("revive", n => reward = n));
        Assert.Contains("Design: TroubleShoot:ManagersInstance: True Global: True Global: False", output);
        Assert.Equal(1, UserDataManager.Instance.VideoadsShowTotal);
    }

    [Fact]
    public void IronSource_InitLoadsAdsAndShowCallsReachTheSdk()
    {
        Boot();
        IronSourceMediation mediation = null;
        // Building the wrapper starts the SDK and loads an interstitial and a banner, all logged.
        string output = Capture(() => mediation = new IronSourceMediation());
        Assert.NotNull(mediation.Banner);
        Assert.Contains("[ironSource] init YOUR_IRONSOURCE_APP_KEY: rewardedvideo, interstitial, offerwall, banner", output);
        Assert.Contains("[ironSource] interstitial ready", output);
        Assert.Contains("[ironSource] integration valid", output);
        Assert.Contains("[ironSource] banner loaded (BANNER, BOTTOM)", output);

        output = Capture(() =>
        {
            mediation.ShowInterstitial();
            mediation.ShowInterstitial(); // none ready any more: nothing is asked
            mediation.ShowRewardVideo();
            mediation.RequestBanner();
            mediation.HideBanner();
        });
        // The second interstitial call finds none ready and asks for nothing. Only one is shown,
        // and no call fails.
        Assert.Equal(1, Count(output, "interstitial shown"));
        Assert.DoesNotContain("show failed", output);
        Assert.Contains("[ironSource] rewarded: 1 Virtual Item (DefaultRewardedVideo)", output);
        // RequestBanner destroys the old banner before it loads a new one.
        Assert.True(output.IndexOf("banner destroyed") < output.IndexOf("banner loaded") && output.Contains("[ironSource] banner hidden"), output);
    }

    [Fact]
    public void WWWHelper_FetchesTheVersionTextOverHttp()
    {
        // The helper asks a fixed host: the client's proxy setting points it at a server on this machine.
        var listener = new HttpListener();
        int port = 0;
        // A free port is found by binding a TcpListener to port 0 and releasing it. Another
        // process may take the port in between, so HttpListener start failures are retried, and
        // after the fifth retry the exception is thrown.
        for (int tries = 0; port == 0; tries++)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            try { listener.Prefixes.Add("http://*:" + free + "/"); listener.Start(); port = free; }
            catch (HttpListenerException) when (tries < 5) { listener = new HttpListener(); }
        }
        string asked = null;
        // Serves one request: it records the Host header and path and answers "2.7.1".
        listener.GetContextAsync().ContinueWith(t =>
        {
            asked = t.Result.Request.Headers["Host"] + t.Result.Request.Url.AbsolutePath;
            byte[] body = System.Text.Encoding.UTF8.GetBytes("2.7.1");
            t.Result.Response.OutputStream.Write(body, 0, body.Length);
            t.Result.Response.Close();
        });
        IWebProxy oldProxy = HttpClient.DefaultProxy;
        // DefaultProxy is process-wide, so every HttpClient request goes to the local listener
        // until finally restores it.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        try
        {
            Boot();
            string version = null;
            new GameObject("WWW").AddComponent<WWWHelper>().GetFacebookVersion(v => version = v);
            // The reply arrives on another thread. Stepping lets the helper pass it on, with up to
            // 300 tries 10 ms apart.
            for (int i = 0; i < 300 && version == null; i++) { Engine.Step(); System.Threading.Thread.Sleep(10); }
            Assert.Equal("2.7.1", version);
            // Through a proxy the request keeps its original host, so this shows which host and
            // file the helper asked for.
            Assert.Equal("www.gamestudio.example/Version.txt", asked);
        }
        finally
        {
            HttpClient.DefaultProxy = oldProxy;
            listener.Close();
        }
    }

    [Fact]
    public void UserData_CountsSessionsTimesAndAdCallbacks()
    {
        Boot();
        UserDataManager user = UserDataManager.Instance;
        Assert.Equal(1, user.Session);
        Engine.Run(0.1f);
        Assert.Equal((1, 1), (user.TotalTime, PlayerPrefs.GetInt("UserDataManager.TotalTime"))); // saved each 60 frames
        Assert.Equal(0, user.PlayTime);

        Click("ButtonPlay");
        Engine.Run(1f);
        // After Play and 1 s, total time reads 2 and play time 1.
        Assert.Equal((2, 1), (user.TotalTime, user.PlayTime));

        // The continue offer's reward video is counted as shown, then as finished when it rewards.
        var player = Find<PlayerSnake>();
        while (player.BallCount > 0) player.RemoveBall(0);
        Engine.Step();
        Click("ButtonContinueYes");
        // The video counts as shown when it starts, and as finished one step later, when it
        // rewards. The reward count is saved to PlayerPrefs.
        Assert.Equal((1, 0), (user.VideoadsShowTotal, user.VideoadsFinishTotal));
        Engine.Step();
        Assert.Equal((1, 1), (user.VideoadsShowTotal, user.VideoadsFinishTotal));
        Assert.Equal(1, PlayerPrefs.GetInt("AdsSettingsData.RewardAdsCount"));
    }
}
