/*
 * Each test drives a whole end-of-game flow through the host. It boots, plays for a moment, then
 * loses by taking every ball from the player snake. After that it clicks buttons by name and runs
 * or steps the engine before checking menus, time scale, audio, coins and saved prefs. PlayAndLose
 * is the shared way into the loss state, and Output captures console text so ad and sound log
 * lines can be asserted. The checks read live scene objects found by type, so each one follows the
 * Engine.Run or Engine.Step that lets the game react to the last action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end of a game: continue offer, reward video revive, game over menu, rate-us, claim, restart, audio toggles.</summary>
public class EndGameTests : World
{
    /// <summary>
    /// Returns the first live object of the type. Tests call it again after a reload instead of
    /// keeping old references.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Uses activeInHierarchy, so a menu counts as shown only if its root and every parent are
    /// active.
    /// </summary>
    static bool Shown(CanvasBase i_Menu) => i_Menu.Root.activeInHierarchy;
    /// <summary>
    /// The music is the one looping AudioSource. Single throws if there is none or more than one,
    /// so a second looping source would break every test that calls this.
    /// </summary>
    static AudioSource Music() => UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.loop);

    /// <summary>Play, then lose every ball the way a brick takes the head ball.</summary>
    static PlayerSnake PlayAndLose(float i_RaceTime = 0.3f)
    {
        // Play is clicked only while the main menu is up. After a revive the game is already
        // running, so a second call just races on.
        if (Find<MainMenu>().Root.activeInHierarchy) Assert.True(Host.Click("ButtonPlay"));
        Engine.Run(i_RaceTime);
        var player = Find<PlayerSnake>();
        while (player.BallCount > 0) player.RemoveBall(0);
        Engine.Step();
        return player;
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter and restores it in finally, so a throwing action cannot
    /// leave later tests writing into this buffer.
    /// </summary>
    static string Output(Action i_Action)
    {
        var old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { i_Action(); } finally { Console.SetOut(old); }
        return sw.ToString();
    }

    [Fact]
    public void LastBallLost_OffersContinueWithUnscaledCountdown_ThatEndsTheGame()
    {
        Boot();
        var player = PlayAndLose();
        var offer = Find<ContinueMenu>();
        float z = player.transform.position.z;

        Assert.True(Shown(offer));
        // The game is frozen (time scale 0), yet the next 2 s still move the countdown. The bar
        // reads 0.6 to one decimal place while the snake's z stays put, so the countdown runs on
        // unscaled time.
        Assert.Equal(0f, Time.timeScale);
        Engine.Run(2f);
        Assert.Equal(0.6f, offer.ReviveProgress.fillAmount, 1);
        Assert.Equal(z, player.transform.position.z);
        Assert.False(Find<MKGameDataManager>().IsGameOver());

        // After 5.2 s in all the offer has closed by itself, time scale is back to 1, the snake is
        // disabled and the game over menu is up.
        Engine.Run(3.2f);
        Assert.False(Shown(offer));
        Assert.Equal(0f, offer.ReviveProgress.fillAmount);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find<MKGameDataManager>().IsGameOver());
        Assert.False(player.gameObject.activeSelf);
        Assert.True(Shown(Find<GameOverMenu>()));
    }

    [Fact]
    public void ContinueYes_PlaysRewardVideoWithAudioMuted_RevivesOnce()
    {
        Boot();
        var player = PlayAndLose();
        var storage = LorvaTor.Managers.Instance.Global.Storage.StorageData;
        Assert.False(Music().mute);

        // The click runs inside Output so the ad network's log line can be checked.
        string log = Output(() => Host.Click("ButtonContinueYes"));
        Assert.Contains("[Heyzap] incentivized video shown", log);
        Assert.True(Music().mute);
        Assert.Equal(0f, Time.timeScale);

        Engine.Step(); // the video is watched to the end
        Assert.False(Music().mute);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown(Find<ContinueMenu>()));
        // A revive gives back 3 balls plus immunity, and it counts one watched video in storage.
        Assert.Equal(3, player.BallCount);
        Assert.True(player.IsImmunite);
        Assert.Equal(1, storage.TotalVideosWatched);
        Assert.False(Find<MKGameDataManager>().IsGameOver());

        // The offer comes once a game: the next loss ends it.
        PlayAndLose(0.1f);
        Assert.False(Shown(Find<ContinueMenu>()));
        Assert.True(Find<MKGameDataManager>().IsGameOver());
    }

    [Theory]
    [InlineData(3, "ButtonRestart")] // 4th of 4: no prize
    [InlineData(4, "ButtonClaim")]   // a 4th prize: claim it
    public void GameOverMenu_ShowsClaimOnlyForAPrizedPlace(int i_Prizes, string i_Button)
    {
        Boot();
        // The player ends 4th (see the row check below). Take(3) gives {50, 30, 20}, with no prize
        // for 4th place, so Restart shows. Take(4) adds 10, so Claim shows.
        Find<GameConfiguration>().PlaceData.Prizes = new List<int> { 50, 30, 20, 10 }.Take(i_Prizes).ToList();
        PlayAndLose();
        Host.Click("ButtonContinueNo");
        Engine.Step();

        var menu = Find<GameOverMenu>();
        Assert.True(Shown(menu));
        Assert.True(Find<MKGameDataManager>().IsGameOver());
        // Exactly one of the two buttons is active, chosen by whether 4th place has a prize.
        Assert.Equal(i_Button == "ButtonRestart", menu.RestartButton.activeSelf);
        Assert.Equal(i_Button == "ButtonClaim", menu.ClaimButton.activeSelf);
        // Single also proves that only one row of the place table is highlighted.
        var row = Find<PlaceTable>().SnakePlaceInfos.Single(r => r.BackgroundActive.activeSelf);
        Assert.Equal("4", row.Place.text);
        Assert.Equal(i_Prizes == 4, row.Prize.Root.activeSelf);
    }

    [Fact]
    public void Claim_PaysThePrizeAsFlyingCoins_ThenReloads()
    {
        Boot();
        var config = Find<GameConfiguration>();
        // The 4th entry, 40, is the prize that the claim must add.
        config.PlaceData.Prizes = new List<int> { 50, 30, 20, 40 };
        PlayAndLose();
        Host.Click("ButtonContinueNo");
        Engine.Run(1f); // coins picked up in the race land
        // Read after the race's own coins have landed, so the only later change is the prize.
        int before = Find<MKCoinManager>().CoinCount;
        var oldWorld = Find<GameManager>();

        Assert.True(Host.Click("ButtonClaim"));
        // The second press still finds a clickable button, but the total below rises by only 40.
        Assert.True(Host.Click("ButtonClaim")); // a second press pays nothing more
        Engine.Run(0.5f);
        // Flying CoinClaim objects exist 0.5 s after the claim and are all gone 1.5 s later, when
        // the coins have been counted.
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<CoinClaim>());
        Engine.Run(1.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CoinClaim>());
        Assert.Equal(before + 40, Find<MKCoinManager>().CoinCount);
        // Compared with ==, not Assert.Null, because Unity's == treats a destroyed object as null
        // while the C# reference itself stays set.
        Assert.True(oldWorld == null); // then the main scene was reloaded
        Engine.Run(0.2f);
        // The coin text is checked in the reloaded scene after 0.2 s, once it shows the new total.
        Assert.Equal((before + 40).ToString(), Find<CoinCountText>().CoinText.text);
        Assert.True(Shown(Find<MainMenu>()));

        Engine.Reset(); // quit: the coins are saved
        // PlayerPrefs outlive Engine.Reset, so this reads what was saved at quit.
        Assert.Equal(before + 40, PlayerPrefs.GetInt("MKCoinManager.CoinCount"));
    }

    [Theory]
    [InlineData(10, 3, new[] { 3, 3, 4 })] // the last batch takes the remainder
    [InlineData(2, 3, new[] { 2 })]        // fewer coins than batches: one batch
    public void Claim_SplitsThePrizeIntoBatches(int i_Prize, int i_Batches, int[] i_Expected)
    {
        Boot();
        var config = Find<GameConfiguration>();
        config.PlaceData.Prizes = new List<int> { 0, 0, 0, i_Prize };
        // Equal minimum and maximum fix the batch count at i_Batches.
        config.GameOverCanvasData.ClaimAnimation.Count = new MKRangeIntValue(i_Batches, i_Batches);
        PlayAndLose();
        Host.Click("ButtonContinueNo");
        Engine.Run(1f); // coins picked up in the race land
        var costs = new List<int>();
        // Subscribed after the race coins have landed, so only the claim's batches are recorded,
        // each as the amount it added.
        Find<MKCoinManager>().CoinPickUpListeners += (total, added) => costs.Add(added);

        Host.Click("ButtonClaim");
        Engine.Run(1f);
        Assert.Equal(i_Expected, costs);
    }

    [Fact]
    public void Restart_ReloadsTheMainScene()
    {
        Boot();
        PlayAndLose();
        Host.Click("ButtonContinueNo");
        Engine.Step();
        var oldWorld = Find<GameManager>();

        Assert.True(Host.Click("ButtonRestart"));
        Engine.Run(0.2f);
        Assert.True(oldWorld == null);
        Assert.NotNull(Find<GameManager>());
        Assert.True(Shown(Find<MainMenu>()));
        Assert.False(Shown(Find<GameOverMenu>()));
        Assert.Equal(3, Find<PlayerSnake>().BallCount);
        Assert.True(Find<ContinueMenu>().IsCanShow);
    }

    [Fact]
    public void Restart_InEditor_RestartsInPlaceAtTheSavedLevel()
    {
        // Boot(true) starts as the editor, where restart works in place instead of reloading the
        // scene.
        Boot(true);
        var player = PlayAndLose();
        Host.Click("ButtonContinueNo");
        Engine.Step();
        var world = Find<GameManager>();
        PlayerPrefs.SetInt("LevelData.Level", 2); // as a finished level saves it

        Assert.True(Host.Click("ButtonRestart"));
        Engine.Step();
        // The same GameManager instance proves that no reload happened.
        Assert.Same(world, Find<GameManager>());
        Assert.True(player.gameObject.activeSelf);
        Assert.Equal(3, player.BallCount);
        Assert.True(Shown(Find<MainMenu>()));
        Assert.False(Shown(Find<GameOverMenu>()));
        Assert.False(Find<MKGameDataManager>().IsGameOver());
        Assert.Equal(152.5f, Find<GameConfiguration>().LevelData.DistanceNow, 3); // level 2: between level 1 and 5
        Assert.True(Find<ContinueMenu>().IsCanShow);
    }

    [Fact]
    public void RateUs_ShowsOnTheThirdGameOver_BeforeTheGameOverMenu()
    {
        Boot(true);
        // The game is played and lost three times, with an in-place restart after each of the
        // first two, so the third game over is the one that brings the rate-us prompt.
        for (int game = 1; game <= 3; game++)
        {
            PlayAndLose();
            Host.Click("ButtonContinueNo");
        Engine.Step();
            Assert.Equal(game == 3, Shown(Find<RateUsMenu>()));
            Assert.Equal(game < 3, Shown(Find<GameOverMenu>()));
            if (game < 3) { Host.Click("ButtonRestart"); Engine.Step(); }
        }

        Assert.True(Host.Click("ButtonRateUsYes"));
        Assert.False(Shown(Find<RateUsMenu>()));
        Assert.True(Shown(Find<GameOverMenu>()));
        // The default of 1 means a 0 can only come from a value the Yes answer wrote.
        Assert.Equal(0, PlayerPrefs.GetInt("RateUsData.ShowRateUs", 1));
    }

    [Fact]
    public void RateUsData_IsDueAfterEnoughStarts_UntilAnswered()
    {
        // The data is built and Init-ed by hand, without Boot. Its due check counts starts made
        // through the shared MKGameDataManager instance, and GameStartCountToShow = 2 makes it due
        // from the second start.
        var data = new RateUsData { GameStartCountToShow = 2 };
        data.Init();
        var games = MKGameDataManager.Instance;
        games.SetGameStart();
        Assert.False(data.IsShowRateUs());
        games.SetGameStart();
        Assert.True(data.IsShowRateUs());

        data.RateUsAction(false); // "no": off for this session only
        games.SetGameStart();
        Assert.False(data.IsShowRateUs());
        // Init again after the "no" answer: two more starts make the prompt due once more.
        data.Init();
        games.SetGameStart();
        games.SetGameStart();
        Assert.True(data.IsShowRateUs());

        data.RateUsAction(true); // rated: off for good
        // Even after Init and two starts the prompt stays off, so the "yes" answer outlasts a new
        // Init.
        data.Init();
        games.SetGameStart();
        games.SetGameStart();
        Assert.False(data.IsShowRateUs());
    }

    [Fact]
    public void SoundAndMusicToggles_AreSaved_AndAMutedSoundDoesNotPlay()
    {
        Boot();
        var sound = Find<ButtonSound>();
        // The music button still plays the click sound because sound is on, then mutes the looping
        // music.
        Assert.Equal("[Sound] Button", Output(() => Host.Click("ButtonMusic")).Trim());
        Assert.Equal("music_off", Find<ButtonMusic>().Image.sprite.name);
        Assert.True(Music().mute);

        // Empty output: turning sound off silences this very click, and PlaySound then prints
        // nothing either.
        Assert.Equal("", Output(() => Host.Click("ButtonSound")));
        Assert.Equal("sound_off", sound.Image.sprite.name);
        Assert.Equal("", Output(() => Find<MKAudioManager>().PlaySound("BallHit")));

        // The next run starts with both muted.
        Engine.Reset();
        // Reset, scene registration and loading the bootstrap scene act as a fresh launch, while
        // PlayerPrefs keep the toggles.
        Scenes.Register();
        Engine.LoadScene(Scenes.Bootstrap);
        Engine.Run(1f);
        Assert.Equal("sound_off", Find<ButtonSound>().Image.sprite.name);
        Assert.Equal("music_off", Find<ButtonMusic>().Image.sprite.name);
        Assert.True(Music().mute);
        // Turning sound back on plays this click's sound, so the unmute takes effect before the
        // click sound plays.
        Assert.Equal("[Sound] Button", Output(() => Host.Click("ButtonSound")).Trim());
        Assert.False(Find<MKAudioManager>().IsSoundMute);
    }
}
