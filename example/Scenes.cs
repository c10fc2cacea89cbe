// The engine's part of the game: the two scenes Unity would load, built as the editor would have saved them.
// "Bootstrap" (stays loaded): the LorvaTor framework managers and menu screens, the run-long MK managers, the
// GameConfiguration tuning data and the prefab assets. "Main" (loaded additively by GameSceneManager, reloaded on
// restart): the race world, the player snake with the camera, the spawners and the game's canvas.
// Every serialized field is filled and every Button's onClick calls its component's method, as the inspector would.
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using L = LorvaTor;

/// <summary>
/// Builds the two scenes as object hierarchies in code. Register hands one builder per scene name
/// to Engine, and each builder creates GameObjects and fills their components' fields directly.
/// Bootstrap's builder also fills the static Prefabs and the GameSettings instance, and Main's
/// builder reads the prefabs, so Main gets real references only once Bootstrap has been built.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These strings are the keys given to Engine.RegisterScene and also the value FillSettings
    /// stores as the additive scene, so using the constants keeps the two in step.
    /// </summary>
    public const string Bootstrap = "Bootstrap", Main = "Main";

    /// <summary>Build settings: Bootstrap is build index 0, Main is 1.</summary>
    public static void Register()
    {
        // Each scene is registered with its builder method rather than built now. Program calls
        // Register before Engine.LoadScene(Bootstrap), so the name is known by the time it is
        // loaded.
        Engine.RegisterScene(Bootstrap, BuildBootstrap);
        Engine.RegisterScene(Main, BuildMain);
    }

    /// <summary>Prefab assets, made with the bootstrap scene (Unity's project assets: never woken, cloned live).</summary>
    public static class Prefabs
    {
        /// <summary>
        /// Static fields that stay null until MakePrefabs runs inside BuildBootstrap. SetupBall,
        /// MakeSnake, BuildConfiguration and BuildMain copy these references into components, so
        /// anything built before MakePrefabs stores null.
        /// </summary>
        public static GameObject SnakeBall, EnemySnake, Brick, PickupBall, Coin, FlyingCoin, ClaimCoin, SpeedArrow,
            Trail, Particles, Decoration, PlaceRow, LevelStart, Finish;
    }

    // Lanes and spacing shared by the prefabs and the tuning data.
    const float LaneWidth = 1.5f, RowLength = 2f, BallSpacing = 0.6f, BallSize = 0.5f;

    // ------------------------------------------------------------------ Bootstrap
    static void BuildBootstrap()
    {
        // The settings come first, then the prefabs. BuildConfiguration at the end stores
        // Prefabs.Coin, FlyingCoin, ClaimCoin and Trail in the tuning data, so moving MakePrefabs
        // below it would leave those fields null.
        FillSettings();
        MakePrefabs();

        Go("LifeCycleManager").AddComponent<L.LifeCycleManager>();
        Go("Managers").AddComponent<L.Managers>();
        Go("Game Manager").AddComponent<L.GameManager>();
        Go("Game Scene Manager").AddComponent<GameSceneManager>();
        Go("Remote Settings Manager").AddComponent<L.RemoteSettingsManager>();
        // The debug container is a child of the ads object. It is deactivated before the manager
        // is added, so it starts hidden.
        var ads = Go("Ads Mediation Manager");
        var debugButtons = Go("Ads Debug Buttons", ads.transform);
        // Host.Click matches only objects that are active in the hierarchy, so a script cannot
        // click the Test Suite button under this container until something activates DebugButtons.
        debugButtons.SetActive(false);
        var adsManager = ads.AddComponent<AdsMediationManager>();
        adsManager.DebugButtons = debugButtons;
        // Test Suite's onClick calls ShowTestSuite on the manager created just above, and the
        // button sits at the container's origin.
        Btn("Test Suite", debugButtons.transform, adsManager.ShowTestSuite, 0, 0);
        Go("Analytics Manager").AddComponent<AnalyticsManager>();
        Go("Storage Manager").AddComponent<StorageManager>();
        Go("Input Manager").AddComponent<InputManager>();
        Go("Menu Manager").AddComponent<MenuManager>();
        BuildMenuScreens();
        // BuildFrameworkHud receives adsManager so that its debug tap button calls into the same
        // instance that owns DebugButtons.
        BuildFrameworkHud(adsManager);
        Go("Level Manager").AddComponent<LevelManager>();
        Go("Sound Manager").AddComponent<SoundManager>();
        Go("Social Manager").AddComponent<SocialManager>();
        Go("Notifications Manager").AddComponent<NotificationsManager>();
        Go("Pool Manager").AddComponent<PoolManager>();
        Go("iAP Manager").AddComponent<iAPManager>();

        Go("MKGameDataManager").AddComponent<MKGameDataManager>();
        Go("MKCoinManager").AddComponent<MKCoinManager>();
        BuildAudio();
        // The configuration is built last because it needs every prefab from MakePrefabs.
        BuildConfiguration();
    }

    /// <summary>The GameSettings asset (Resources/GameSettings), as Unity loads it.</summary>
    static void FillSettings()
    {
        // GameSettings.Instance is filled in place rather than loaded from a file, and every
        // assignment below changes that one static instance.
        var s = GameSettings.Instance;
        // This must equal the name registered for BuildMain, which is why the constant is used
        // here instead of a literal.
        s.SceneSelection.AdditiveScene = Main;
        s.General.GameName = "Snake Race";
        s.General.IsMediatorSDKEnabled = false; // editor play mode uses the project mediator (restart in place)
        // Every sprite in this method comes from MakeSprite, which makes a blank 64×64 texture
        // named after its argument.
        s.About.WebsiteSprite = MakeSprite("website");
        s.About.WebsiteLink = "https://example.com/snake-race";
        s.About.GooglePlayId = "com.example.snakerace";
        s.About.AppStoreId = "1000000001";
        // Three store entries, each with a display name, a MakeSprite sprite and one store id for
        // each platform.
        s.About.PelteNixList = new List<GameSettings.StoreApp>
        {
            new GameSettings.StoreApp { Name = "Ball Run", Sprite = MakeSprite("ballrun"), AndroidStoreId = "com.example.ballrun", iOSStoreId = "1000000002" },
            new GameSettings.StoreApp { Name = "Brick Rush", Sprite = MakeSprite("brickrush"), AndroidStoreId = "com.example.brickrush", iOSStoreId = "1000000003" },
            new GameSettings.StoreApp { Name = "Coin Tower", Sprite = MakeSprite("cointower"), AndroidStoreId = "com.example.cointower", iOSStoreId = "1000000004" },
        };
        s.AdsMediation.UnityIDAndroid = "1234567";
        s.AdsMediation.UnityIDIOS = "1234568";
        s.AdsMediation.HeyZapID = "0123456789abcdef0123456789abcdef";
    }

    /// <summary>LorvaTor menu screens: each a "Canvas Group" (hidden) holding a "Screen" panel with its named children.</summary>
    static void BuildMenuScreens()
    {
        // Every screen is a child of "Menu Screens". The MenuScreensRefs component is added to
        // this root only after all the screens exist.
        var root = Go("Menu Screens");
        Transform p = root.transform;

        // The lambda runs after the Screen_Welcome component exists, so s.TapToStart and the other
        // method groups bind to that instance. The buttons are stacked down the panel 120 apart,
        // starting at y 0.
        MenuScreen<Screen_Welcome>("Screen_Welcome", p, "Welcome Close Button", (s, panel) =>
        {
            Label("Welcome Text", panel, "Welcome!", 0, 200);
            Btn("Tap To Start Button", panel, s.TapToStart, 0, 0);
            Btn("Settings Button", panel, s.OpenSettings, 0, -120);
            Btn("Quit Button", panel, s.CloseGame, 0, -240);
            // This opens Screen_About by the same name string that MenuScreen gives that screen's
            // object. The global menu manager is looked up when the button is clicked, not while
            // the scene is built.
            Btn("About Button", panel, () => L.Managers.Instance.Global.Menu.OpenMenuScreen("Screen_About"), 0, -360);
        });
        MenuScreen<Screen_Settings>("Screen_Settings", p, "Settings Close Button", (s, panel) =>
        {
            // Each toggle binds to one of the settings screen's handlers. Each also gets On and
            // Off sprites named from the toggle, for example "Music Button Toggle On".
            Toggle("Music Button Toggle", panel, s.OnMusicButtonClick, 0, 120);
            Toggle("SFX Button Toggle", panel, s.OnSFXButtonClick, 0, 0);
            Toggle("Vibration Button Toggle", panel, s.VibrationButtonClick, 0, -120);
        });
        MenuScreen<Screen_Pause>("Screen_Pause", p, "Pause Close Button", (s, panel) =>
        {
            // The pause buttons use ExtendedButton and get no listener here, so invoking them
            // through Host.Click runs no handler added by this builder.
            Btn<L.ExtendedButton>("Restart Button", panel, null, 0, 240);
            Toggle<L.ExtendedButton>("Sound Button", panel, null, 0, 120);
            Btn<L.ExtendedButton>("Star Button", panel, null, 0, 0);
            // The two store buttons sit side by side at x −150 and 150, both at y −150.
            Btn<L.ExtendedButton>("Store Button", panel, null, -150, -150);
            Btn<L.ExtendedButton>("Store Button 2", panel, null, 150, -150);
        });
        MenuScreen<Screen_About>("Screen_About", p, "About Close Button", (s, panel) =>
        {
            // The about buttons get no listener here either. The three store buttons are spaced
            // 250 apart along y 0.
            Btn("Website", panel, null, 0, 200);
            Btn("Store", panel, null, -250, 0);
            Btn("Store 2", panel, null, 0, 0);
            Btn("Store 3", panel, null, 250, 0);
        });
        MenuScreen<Screen_Continue1>("Screen_Continue1", p, "Continue1 Close Button", (s, panel) =>
        {
            // The score labels start at "0". The two continue buttons call the screen's
            // ContinueWithVideo and ContinueWithDiamonds.
            Label("Score Text", panel, "0", 0, 200);
            Label("HighScore Text", panel, "0", 0, 120);
            Btn("Continue Video Button", panel, s.ContinueWithVideo, 0, 0);
            Btn("Continue Diamonds Button", panel, s.ContinueWithDiamonds, 0, -120);
        });
        MenuScreen<Screen_Continue2>("Screen_Continue2", p, "Continue2 Close Button", (s, panel) =>
        {
            Btn("Ads Video Button", panel, null, 0, 100);
            // A 400×20 image sits between the video button and No Thanks. NoContinue is the only
            // handler wired on this screen.
            Img("Progress Bar", panel, 0, 0, 400, 20);
            Btn("No Thanks Button", panel, s.NoContinue, 0, -120);
        });
        // MessageBox passes null for the close button, so MenuScreen skips creating one and leaves
        // CloseButton unset.
        MenuScreen<L.MessageBox>("MessageBox", p, null, (s, panel) =>
        {
            // The backdrop is parented to the Canvas Group instead of the Screen panel and covers
            // the whole 1080×1920 group.
            var modal = Img("Bg Modal", panel.parent, 0, 0, 1080, 1920).gameObject;
            // Sibling index 0 makes the backdrop the first child, so Unity UI draws it behind the
            // panel.
            modal.transform.SetSiblingIndex(0);
            Label("Message Text", panel, "", 0, 100);
            // Ok, Yes, No and Next get no listener here. Yes and No sit either side of Ok at the
            // same height.
            Btn("Ok Button", panel, null, 0, -100);
            Btn("Yes Button", panel, null, -150, -100);
            Btn("No Button", panel, null, 150, -100);
            Btn("Next Button", panel, null, 0, -220);
        });

        // Added last, once every screen object exists under the root.
        root.AddComponent<L.MenuScreensRefs>();
    }

    /// <summary>The framework HUD (HUDManager shows / hides HUDRefs.HUDParent) holding the timed gift and the ads debug tap target.</summary>
    static void BuildFrameworkHud(AdsMediationManager i_Ads)
    {
        // HUDManager and HUDRefs live on separate objects. HUDRefs only records which transform is
        // the HUD's parent.
        Go("HUD Manager").AddComponent<HUDManager>();
        var refs = Go("HUD Refs");
        // A full-screen 1080×1920 rect. The gift sits near the top right at (400, 850), and the
        // debug tap mirrors it at the top left at (−400, 850).
        var parent = Ui("HUD Canvas", refs.transform, 0, 0, 1080, 1920);
        var gift = Go("Gift", parent.transform, 400, 850);
        var giftText = Label("Gift Text", gift.transform, "", 0, -60);
        var progress = Img("Gift Progress", gift.transform, 0, 0, 100, 100);
        var glow = Img("Gift Glow", gift.transform, 0, 0, 140, 140);
        // Text, Progress and Glow are created as children before the Gift component, so they can
        // be assigned right away.
        var g = gift.AddComponent<Gift>();
        g.Text = giftText;
        g.Progress = progress;
        g.Glow = glow;
        g.GiftWaitSeconds = 30f; // a short wait, so a run sees the gift become ready
        // This button is added after the component so its listener can point at g.ResetGiftTime.
        // It sits at the gift's origin, over the progress image.
        Btn("Gift Button", gift.transform, g.ResetGiftTime, 0, 0);
        Btn("Ads Debug Tap", parent.transform, i_Ads.ShowTestSuiteDebugClick, -400, 850);
        // Assigned last, after all the HUD children exist.
        refs.AddComponent<HUDRefs>().HUDParent = parent.transform;
    }

    static void BuildAudio()
    {
        // Each sound is a clip of 22050 samples at 44100 Hz with one channel: half a second of
        // mono with no data written. Each gets volume 1.
        var audio = Go("MKAudioManager").AddComponent<MKAudioManager>();
        foreach (var name in new[] { "Button", "BallHit", "BallPickup", "EnemyDie", "SpeedPickup", "CoinPickUp01", "Firework", "PlayerEatSnake" })
            audio.Sounds.Add(new MKAudioManager.SoundData { Name = name, Clip = AudioClip.Create(name, 22050, 1, 44100, false), Volume = 1f });
        // 44100 × 60 samples at 44100 Hz gives a 60-second, two-channel clip.
        audio.Music = AudioClip.Create("Music", 44100 * 60, 2, 44100, false);
    }

    /// <summary>The game's tuning data (GameConfiguration's inspector values).</summary>
    static void BuildConfiguration()
    {
        // Everything below is written to fields of one GameConfiguration component. The prefab
        // references it stores need MakePrefabs to have run earlier in BuildBootstrap.
        var c = Go("GameConfiguration").AddComponent<GameConfiguration>();
        // Five cells per row, each LaneWidth wide and RowLength long, so a row spans 5 × 1.5 = 7.5
        // units across and 2 units along the track.
        c.Grid = new GridData { RowCellCount = 5, CellSize = new Vector2(LaneWidth, RowLength) };
        // Eight snake colours and three colour schemes, each scheme setting only a brick colour.
        c.Color = new ColorData
        {
            SnakeColors = new List<Color>
            {
                new Color(0.95f, 0.25f, 0.25f), new Color(0.25f, 0.8f, 0.3f), new Color(0.25f, 0.5f, 1f), new Color(1f, 0.85f, 0.2f),
                new Color(0.85f, 0.35f, 0.9f), new Color(0.2f, 0.85f, 0.9f), new Color(1f, 0.55f, 0.15f), new Color(0.55f, 0.35f, 0.2f),
            },
            CoinColor = new Color(1f, 0.8f, 0.1f),
            ColorSchemes = new List<ColorData.ColorSchemeData>
            {
                new ColorData.ColorSchemeData { BrickColor = new Color(0.5f, 0.5f, 0.55f) },
                new ColorData.ColorSchemeData { BrickColor = new Color(0.6f, 0.35f, 0.25f) },
                new ColorData.ColorSchemeData { BrickColor = new Color(0.2f, 0.25f, 0.45f) },
            },
        };
        c.AudioData = new AudioData { DistanceFull = 10f, DistanceMute = 40f };
        // Coins use the Coin prefab in the world and FlyingCoin for the pickup animation, whose
        // time is drawn from R(0.5, 0.7).
        c.Coin = new CoinData
        {
            CoinPrefab = Prefabs.Coin,
            CoinGrantCount = new MKRangeIntValue(1, 1),
            PickupAnimation = new CoinData.PickupAnimationData { CoinPickupPrefab = Prefabs.FlyingCoin, Time = R(0.5f, 0.7f) },
        };
        c.CurveData = new CurveData { IsWork = false };
        c.SpeedArrow = new SpeedArrowData { Boost = 1.5f, TimeBoost = 1.5f };
        c.AdsSettingsData = new AdsSettingsData();
        c.FadeData = new FadeData { Time = 0.3f, Alpha = 0.8f, Color = Color.black };
        c.Names = new NamesData
        {
            PlayerName = "You",
            Names = new List<string> { "Viper", "Noodle", "Slinky", "Zigzag", "Rattler", "Pretzel", "Sprinkles", "Twister", "Mamba", "Wiggles", "Scales", "Bolt" },
        };
        // Every time, delay and factor here is a float range built by R. PlayerPlaceId is the
        // integer range (0, 0).
        c.LevelEnemy = new LevelEnemyData
        {
            SpawnStart = R(4f, 8f),
            RandomVelocity = new LevelEnemyData.RandomVelocityData { VelocityKof = R(0.92f, 1.08f), Delay = R(1f, 3f), TimeUpdate = R(1f, 2f) },
            PlayerFirst = new LevelEnemyData.PlayerFirstData
            {
                PlayerPlaceId = new MKRangeIntValue(0, 0), SpeedKof = R(0.97f, 1.03f), TimeDelay = R(0.5f, 1.5f), TimeToSpeed = R(1f, 2f),
                SpawnNewBotDistance = -12f,
            },
            MoveWhenBrickOut = new LevelEnemyData.MoveWhenBrickOutData { DistanceStart = R(2f, 4f), IgnoreSafePlace = new MKChanceValue(0.1f) },
        };
        // BallDeltaZPos uses the same BallSpacing constant (0.6) that MakeSnake uses to lay out
        // the prefab snakes' balls, so the two stay equal if the constant changes.
        c.Snake = new SnakeData
        {
            TrailPrefab = Prefabs.Trail,
            BallDeltaZPos = BallSpacing,
            BallMoveEatTime = 0.15f,
            Movement = new SnakeData.MovementData
            {
                Type = MovementBase.MovementType.Damping,
                Damping = new SnakeData.MovementData.DampingData { Damping = 12f, MaxXDelta = 0.5f },
            },
            Immunity = new SnakeData.ImmunityData { Time = 3f, TimeBlink = 0.2f },
            Eat = new SnakeData.EatData { IsWork = true, PlayerEatEnemy = true, EnemyEatEnemy = true, EnemyEatPlayer = true },
            PlayerSnakeVelocity = new SnakeData.PlayerSnakeVelocityData { StartBalls = 3, multipleVelocityBall = 1.04f, MaxVelocity = 1.4f },
            BallSize = new SnakeData.BallSizeData { StartBalls = 3, BallScale = 0.95f, MinScale = 0.6f, MaxBallsLength = 15 },
        };
        // Three difficulty entries, built by Level, with level ids 1, 5 and 10. For example, the
        // second gets Distance 250, Velocity R(8, 12) and an enemy count of R(5, 5).
        c.LevelData = new _Game.LevelData
        {
            LevelDatas = new List<DifficultData>
            {
                Level(1, 120f, 6f, 9f, 3, 0.8f, 0.2f, 0.9f, 0.9f, B(1, 0, 0, 0, 0), B(1, 0, 0, 0, 0), R(7f, 9f), R(6f, 8f)),
                Level(5, 250f, 8f, 12f, 5, 0.85f, 0.4f, 0.9f, 0.5f, B(2, 2, 1, 0, 0), B(1, 2, 2, 1, 0), R(3f, 5f), R(2f, 3f)),
                Level(10, 400f, 10f, 15f, 6, 0.9f, 0.6f, 1f, 0.4f, B(1, 2, 2, 1, 0), B(0, 1, 2, 2, 1), R(2f, 4f), R(1f, 2f)),
            },
        };
        c.NewLevelData = new NewLevelData
        {
            FreeDistance = 15f,
            EnemySpawnDistanceKof = 0.5f,
            EnemyVelocityKof = 1.02f,
            CoinSpawn = new NewLevelData.CoinSpawnData { DistanceStart = 3f, DistanceFinish = 14f, Count = new MKRangeIntValue(8, 12), TurnCount = new MKRangeIntValue(3, 4) },
        };
        // Prizes holds three amounts, in the order 50, 30, 20.
        c.PlaceData = new PlaceData { PlaceToNextLevel = 3, Prizes = new List<int> { 50, 30, 20 } };
        c.RateUsData = new RateUsData { GameStartCountToShow = 3 };
        // The claim animation clones ClaimCoin, with Count as the integer range 3..5 and a
        // 1-second DelayToRestart.
        c.GameOverCanvasData = new GameOverCanvasData
        {
            ClaimAnimation = new GameOverCanvasData.ClaimAnimationData
            {
                CoinPrefab = Prefabs.ClaimCoin, Delay = R(0.1f, 0.2f), Count = new MKRangeIntValue(3, 5), DelayToRestart = 1f,
            },
        };
        c.GodMod = false;
    }

    /// <summary>
    /// Maps positional arguments onto one DifficultData. vMin and vMax become the Velocity range,
    /// and enemies becomes a range with equal ends. EnemySnakeData takes enemyKof last, even though
    /// Level takes it before chanceToWin. CoinChance (0.3) and SpeedArrowChance (0.08) are the same
    /// at every level. Tracing the level-1 call gives Velocity R(6, 9), an enemy count of R(3, 3)
    /// and PickupChance 0.9.
    /// </summary>
    static DifficultData Level(int id, float distance, float vMin, float vMax, int enemies, float enemyKof, float chanceToWin, float spawnToFinish, float pickups,
        DifficultData.BrickRowCountChance bricksBegin, DifficultData.BrickRowCountChance bricksFinish, MKRangeValue emptyBegin, MKRangeValue emptyFinish) =>
        new DifficultData
        {
            LevelId = id, Distance = distance, Velocity = R(vMin, vMax),
            EnemySnake = new DifficultData.EnemySnakeData(R(enemies, enemies), new MKChanceValue(chanceToWin), spawnToFinish, enemyKof),
            CoinChance = new MKChanceValue(0.3f), PickupChance = new MKChanceValue(pickups), SpeedArrowChance = new MKChanceValue(0.08f),
            BrickRowCountBegin = bricksBegin, BrickRowCountFinish = bricksFinish, RowEmptyBegin = emptyBegin, RowEmptyFinish = emptyFinish,
        };

    /// <summary>
    /// Shorthand for a float range, used throughout this file.
    /// </summary>
    static MKRangeValue R(float min, float max) => new MKRangeValue(min, max);
    /// <summary>
    /// Passes the five integers to BrickRowCountChance in the same order.
    /// </summary>
    static DifficultData.BrickRowCountChance B(int a, int b, int c, int d, int e) => new DifficultData.BrickRowCountChance(a, b, c, d, e);

    // ------------------------------------------------------------------ prefabs (blank placeholders with the game's components)
    static void MakePrefabs()
    {
        // Particles must come first. SetupBall stores Prefabs.Particles, and the brick, pickup and
        // coin store this local as their particle prefab.
        var particles = Prefabs.Particles = Engine.CreatePrefab("Particles");
        particles.AddComponent<ParticleSystem>();

        // The snake ball must exist before MakeSnake runs for the enemy below, because MakeSnake
        // stores Prefabs.SnakeBall as the snake's ball prefab.
        var ball = Prefabs.SnakeBall = Engine.CreatePrefab("SnakeBall");
        SetupBall(ball);

        var trail = Prefabs.Trail = Engine.CreatePrefab("SnakeTrail");
        var line = Go("Trail Line", trail.transform).AddComponent<TrailRenderer>();
        // The trail fades along its length from white at 0.8 alpha to fully transparent.
        line.startColor = new Color(1, 1, 1, 0.8f);
        line.endColor = new Color(1, 1, 1, 0f);
        var trailParticles = Go("Trail Particles", trail.transform).AddComponent<ParticleSystem>();
        // SnakeTrail gets references to both children, which are created first so they can be
        // assigned.
        var snakeTrail = trail.AddComponent<SnakeTrail>();
        snakeTrail.TrailRenderer = line;
        snakeTrail.ParticleSystem = trailParticles;

        var enemy = Prefabs.EnemySnake = Engine.CreatePrefab("EnemySnake");
        var sensor = enemy.AddComponent<BoxCollider>(); // looks ahead for brick walls across all lanes
        sensor.isTrigger = true;
        // A centre of z 2 with depth 10 covers from 3 units behind to 7 units ahead of the enemy's
        // origin. The 16-unit width is wider than the 7.5-unit grid row.
        sensor.center = new Vector3(0, 0, 2f);
        sensor.size = new Vector3(16f, 2f, 10f);
        // MakeSnake lays out three balls and adds EnemySnake with its labels, and VelocityX is set
        // on the component it returns.
        MakeSnake<EnemySnake>(enemy, 3).VelocityX = 5f;

        var brick = Prefabs.Brick = Engine.CreatePrefab("Brick");
        brick.tag = "Enemy";
        // A 1.2 × 1 × 1 trigger, slightly narrower than the 1.5-unit lane.
        Trigger(brick, new Vector3(1.2f, 1f, 1f));
        var box = brick.AddComponent<EnemyBox>();
        box.HealthBallMultiple = R(1f, 1f);
        box.MeshColor = Paint(brick);
        box.DestroyParticlePrefab = particles;
        // Bricks, pickups and coins set ToPool = true. The speed arrow and the clouds below set it
        // to false.
        brick.AddComponent<DistanceDestroyer>().ToPool = true;

        var pickup = Prefabs.PickupBall = Engine.CreatePrefab("PickupBall");
        // Pickups and coins share a 0.8-unit cube trigger.
        Trigger(pickup, new Vector3(0.8f, 0.8f, 0.8f));
        var collectable = pickup.AddComponent<BallCollectable>();
        collectable.MeshColor = Paint(pickup);
        collectable.PickUpParticlePrefab = particles;
        // BallCollectable has its own ToPool field, set here as well as the one on its
        // DistanceDestroyer.
        collectable.ToPool = true;
        pickup.AddComponent<DistanceDestroyer>().ToPool = true;

        var coin = Prefabs.Coin = Engine.CreatePrefab("Coin");
        Trigger(coin, new Vector3(0.8f, 0.8f, 0.8f));
        // The coin's MeshColor sits on the child "Coin Mesh", which is also the transform given to
        // RotationAnimation. This keeps the turning part separate from the object that holds the
        // trigger.
        var coinMesh = Go("Coin Mesh", coin.transform);
        var coinComp = coin.AddComponent<Coin>();
        coinComp.MeshColors = new List<MeshColor> { Paint(coinMesh) };
        coinComp.PickUpParticlePrefab = particles;
        coinComp.RotationAnimation = new Coin.RotationAnimationData { RotationTransfor = coinMesh.transform, Velocity = 180f };
        coin.AddComponent<DistanceDestroyer>().ToPool = true;

        var arrow = Prefabs.SpeedArrow = Engine.CreatePrefab("SpeedArrow");
        Trigger(arrow, new Vector3(1.2f, 1f, 1.5f));
        arrow.AddComponent<MeshRenderer>();
        var filter = arrow.AddComponent<MeshFilter>();
        // A quad lying flat at y 0, spanning x −0.5..0.5 and z −0.75..0.75 (1 × 1.5 units), with
        // its corners mapped to UVs 0..1. SpeedArrow receives this MeshFilter.
        filter.sharedMesh = new Mesh
        {
            name = "ArrowQuad",
            vertices = new[] { new Vector3(-0.5f, 0, -0.75f), new Vector3(0.5f, 0, -0.75f), new Vector3(-0.5f, 0, 0.75f), new Vector3(0.5f, 0, 0.75f) },
            uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) },
        };
        var speedArrow = arrow.AddComponent<SpeedArrow>();
        speedArrow.AnimationSpeed = 1f;
        speedArrow.UVScale = 2f;
        speedArrow.MeshFilter = filter;
        var chevrons = new List<MeshColor>();
        // Three chevrons at z −0.5, 0 and 0.5, raised 0.01 above the quad. Each Paint call gives a
        // chevron its own MeshColor, and they are collected in order for SpeedArrow03.
        for (int i = 0; i < 3; i++) chevrons.Add(Paint(Go("Chevron " + i, arrow.transform, 0, 0.01f, -0.5f + 0.5f * i)));
        var blink = arrow.AddComponent<SpeedArrow03>(); // the chevrons light up in turn
        blink.MeshColors = chevrons;
        blink.Animation = new SpeedArrow03.AnimationData { TimeBlink = 0.15f, ColorBlink = Color.white, ColorNormal = new Color(1f, 0.6f, 0.1f) };
        arrow.AddComponent<DistanceDestroyer>().ToPool = false;

        // The decoration prefab is named "Cloud" and gets only a renderer, a MeshColor and a
        // DistanceDestroyer.
        var deco = Prefabs.Decoration = Engine.CreatePrefab("Cloud");
        Paint(deco);
        deco.AddComponent<DistanceDestroyer>().ToPool = false;

        var flying = Prefabs.FlyingCoin = Engine.CreatePrefab("FlyingCoin");
        // FlyingCoin and ClaimCoin are UI objects with a RectTransform and an Image. CoinPickup is
        // handed the RectTransform added here.
        var flyingRect = flying.AddComponent<RectTransform>();
        flying.AddComponent<Image>();
        flying.AddComponent<CoinPickup>().RectTransform = flyingRect;

        var claim = Prefabs.ClaimCoin = Engine.CreatePrefab("ClaimCoin");
        claim.AddComponent<RectTransform>();
        claim.AddComponent<Image>();
        // CoinClaim gets a velocity range of 2000..2500.
        claim.AddComponent<CoinClaim>().Velocity = R(2000f, 2500f);

        var row = Prefabs.PlaceRow = Engine.CreatePrefab("SnakePlaceInfo");
        // Each place row is 600×60, the same size as its highlight. PlaceTable in BuildCanvas
        // spaces its items 60 apart.
        row.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 60);
        var highlight = Img("Highlight", row.transform, 0, 0, 600, 60).gameObject;
        // Within the 600-wide row, Place sits at x −250, Name at −50 and Prize at 220. Place and
        // Prize Text are bare TextMeshProUGUI, while Name is a UI Text made by Label.
        var place = Go("Place", row.transform, -250, 0).AddComponent<TextMeshProUGUI>();
        var rowName = Label("Name", row.transform, "", -50, 0);
        var prize = Go("Prize", row.transform, 220, 0);
        var prizeText = Go("Prize Text", prize.transform).AddComponent<TextMeshProUGUI>();
        var info = row.AddComponent<SnakePlaceInfo>();
        info.Place = place;
        info.Name = rowName;
        // The same prize object serves as Prize.Root, and its transform serves as CoinCentre.
        info.Prize = new SnakePlaceInfo.PrizeData { Root = prize, Prize = prizeText };
        info.BackgroundActive = highlight;
        info.CoinCentre = prize.transform;

        var start = Prefabs.LevelStart = Engine.CreatePrefab("LevelStart");
        start.transform.position = new Vector3(0, 0, 3f); // the start line sits 3 units ahead of the player's origin
        // The start trigger is 20 units wide, far wider than the 7.5-unit row, and 0.5 deep.
        Trigger(start, new Vector3(20f, 4f, 0.5f));
        start.AddComponent<LevelStartTrigger>();

        var finish = Prefabs.Finish = Engine.CreatePrefab("Finish");
        // Tagged "FinishGO" and placed at the origin with a 1-unit-deep trigger. GameManager
        // receives this prefab in BuildMain.
        finish.tag = "FinishGO";
        finish.transform.position = Vector3.zero;
        Trigger(finish, new Vector3(20f, 4f, 1f));
        finish.AddComponent<Finish>();
    }

    /// <summary>A snake ball: tagged "Snake", a trigger box, a tinted renderer.</summary>
    static SnakeBall SetupBall(GameObject g)
    {
        // SetupBall builds both the SnakeBall prefab and every ball MakeSnake creates, so all of
        // them share the tag, the 0.5-unit cube trigger and the particle prefab. Prefabs.Particles
        // must already be set.
        g.tag = "Snake";
        Trigger(g, new Vector3(BallSize, BallSize, BallSize));
        var b = g.AddComponent<SnakeBall>();
        b.MeshColor = Paint(g);
        b.DestroyParticlePrefab = Prefabs.Particles;
        return b;
    }

    /// <summary>A snake: its balls one spacing apart behind the head and its three labels.</summary>
    static T MakeSnake<T>(GameObject g, int balls) where T : Snake
    {
        var list = new List<SnakeBall>();
        // Ball i sits at z = −i × BallSpacing, so three balls sit at 0, −0.6 and −1.2, with the
        // first at the snake's origin.
        for (int i = 0; i < balls; i++)
            list.Add(SetupBall(Go("Ball " + i, g.transform, 0, 0, -i * BallSpacing)));
        // Three world-space TextMeshPro labels stacked above the snake at heights 1, 1.6 and 2.2.
        var text = new Snake.TextData
        {
            BallCount = Go("BallCount", g.transform, 0, 1f).AddComponent<TextMeshPro>(),
            Name = Go("Name", g.transform, 0, 1.6f).AddComponent<TextMeshPro>(),
            Place = Go("Place", g.transform, 0, 2.2f).AddComponent<TextMeshPro>(),
        };
        // The component is added after its children exist and is then given the list, the prefab
        // and the labels. T is EnemySnake or PlayerSnake in this file.
        var s = g.AddComponent<T>();
        s.SnakeBalls = list;
        s.SnakeBallPrefab = Prefabs.SnakeBall;
        s.Text = text;
        return s;
    }

    // ------------------------------------------------------------------ Main
    static void BuildMain()
    {
        var world = Go("World").transform;
        var gm = Go("GameManager", world).AddComponent<GameManager>();
        // The level-start and finish prefabs go to the Main scene's GameManager, which is a
        // separate type from the framework's GameManager in Bootstrap.
        gm.LevelStartPrefab = Prefabs.LevelStart;
        gm.FinishPrefab = Prefabs.Finish;
        Go("ObjectPool", world).AddComponent<MKObjectPool>();

        // The canvas is built first so that its ContinueMenu can be handed to the player below.
        var continueMenu = BuildCanvas();

        var playerObj = Go("PlayerSnake", world);
        // The camera is a child of the player object, 7 up and 9 back, so it moves with the snake.
        // The speed particles hang 12 units ahead of the camera and 2 below it.
        var camera = Go("Main Camera", playerObj.transform, 0, 7f, -9f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var speedParticles = Go("Speed Particles", camera.transform, 0, -2f, 12f);
        var ps = speedParticles.AddComponent<ParticleSystem>();
        // ps.main and ps.emission are Unity module structs that write through to the system, so
        // setting fields on these copies changes the particle system.
        var psMain = ps.main;
        psMain.startSpeed = new ParticleSystem.MinMaxCurve(5f, 8f);
        var psEmission = ps.emission;
        psEmission.rateOverTime = 20f;
        var sp = speedParticles.AddComponent<SpeedParticles>();
        sp.RateOverTimeKof = 1.5f;
        sp.StartSpeedKof = 2f;
        // The player snake is built on the same object that parents the camera, with three
        // starting balls.
        var player = MakeSnake<PlayerSnake>(playerObj, 3);
        player.SwipeController = new PlayerSnake.SwipeControllerData { SwipeKof = 6f };
        player.ContinueMenu = continueMenu;
        player.LevelFinishBallCountDelay = 0.3f;

        var enemies = Go("Enemies", world);
        var grid = Go("GridSpawner", world).AddComponent<GridSpawner>();
        // The grid spawner follows the player's transform with a spawn distance of 40. The cloud
        // spawner below uses 60.
        grid.SnakeSpawn = new GridSpawner.SnakeSpawnData { Snake = playerObj.transform, DeltaPositionSpawn = 40f };
        grid.EnemySpawn = new GridSpawner.EnemySpawnData { EnemyPrefab = Prefabs.Brick };
        grid.BallPrefab = Prefabs.PickupBall;
        grid.SpeedArrowPrefab = Prefabs.SpeedArrow;
        // Enemy snakes spawned by the grid are parented under "Enemies".
        grid.EnemySnakeSpawn = new GridSpawner.EnemySnakeSpawnData { EnemyPrefab = Prefabs.EnemySnake, Parent = enemies.transform };

        var clouds = Go("Cloud Spawner", world, 0, 12f).AddComponent<DistanceSpawner>();
        clouds.GameObjectPrefab = Prefabs.Decoration;
        clouds.MaxXSpawn = 15f;
        // Clouds start at y 12, spread up to 15 across, and are spaced along z by a random 6..12.
        clouds.DeltaSpawnZ = R(6f, 12f);
        clouds.SnakeSpawn = new DistanceSpawner.SnakeSpawnData { Snake = playerObj.transform, DeltaPositionSpawn = 60f };

        var coins = Go("NewLevelCoinSpawner", world).AddComponent<NewLevelCoinSpawner>();
        coins.DeltaYPos = 2f;
        coins.TimeAnimation = 0.6f;
    }

    /// <summary>The game's canvas: main menu, HUD, game over with the place table, continue, rate us, effect panels.</summary>
    static ContinueMenu BuildCanvas()
    {
        // The canvas has no parent. Each menu below is an object with a full-size Root child, and
        // that child is handed to the menu's component.
        var canvas = Ui("Canvas", null, 0, 0, 1080, 1920).transform;

        // Main menu: Play and the audio toggles.
        var main = Go("MainMenu", canvas);
        var mainRoot = Ui("MainMenuRoot", main.transform, 0, 0, 1080, 1920).transform;
        Label("TitleText", mainRoot, "Snake Race", 0, 400);
        // ButtonOf returns the ButtonPlay component, and the pulse TweenScale goes on the same
        // object.
        var pulse = ButtonOf<ButtonPlay>("ButtonPlay", mainRoot, 0, -300).gameObject.AddComponent<TweenScale>();
        pulse.IsOnEnable = true;
        pulse.IsSetLoops = true;
        pulse.IgnoreTimeScale = true;
        pulse.Duration = 0.6f;
        pulse.Ease = Ease.InOutSine;
        // Scales between 1 and 1.1 over 0.6 s with InOutSine, looping, ignoring time scale, and
        // starting when enabled.
        pulse.ScaleBegin = new TweenScale.ScaleBeginData { IsWork = true, Scale = 1f };
        pulse.ScaleEnd = 1.1f;
        var sound = ButtonOf<ButtonSound>("ButtonSound", mainRoot, -200, -600);
        // AudioIcons reads the Image that Btn already added, and assigns sprites named "sound_on"
        // and "sound_off".
        AudioIcons(sound, "sound");
        var music = ButtonOf<ButtonMusic>("ButtonMusic", mainRoot, 200, -600);
        AudioIcons(music, "music");
        main.AddComponent<MainMenu>().Root = mainRoot.gameObject;

        // In-game HUD: coin counter, coin icon (target of the flying coins), level progress bar.
        var hud = Go("GameMenu", canvas);
        var hudRoot = Ui("GameMenuRoot", hud.transform, 0, 0, 1080, 1920).transform;
        var icon = Ui("CoinIconUi", hudRoot, -450, 850, 80, 80);
        // The icon's scaling target is its child image, not the icon object itself. The coin
        // counter sits beside it at (−330, 850).
        var coinImage = Img("CoinImage", icon.transform, 0, 0, 80, 80);
        var iconUi = icon.AddComponent<CoinIconUi>();
        iconUi.CoinImage = coinImage.transform;
        iconUi.Animation = new CoinIconUi.AnimationData { Time = 0.1f, Scale = 1.3f };
        var counter = Label("CoinCountText", hudRoot, "0", -330, 850);
        var counterComp = counter.gameObject.AddComponent<CoinCountText>();
        counterComp.CoinText = counter;
        counterComp.Animation = new CoinCountText.AnimationData { Time = 0.1f, Scale = 1.3f };
        BuildLevelProgress(hudRoot);
        var fps = Label("FpsText", hudRoot, "", 450, 900);
        fps.gameObject.AddComponent<FpsText>().Text = fps;
        // Pauses the game first, then opens Screen_Pause. Both managers are reached through the
        // global instance when the button is clicked.
        Btn("Pause Button", hudRoot, () => { L.Managers.Instance.Global.Game.OnGame_Pause(); L.Managers.Instance.Global.Menu.OpenMenuScreen("Screen_Pause"); }, 450, 800);
        hud.AddComponent<GameMenu>().Root = hudRoot.gameObject;

        // Game over: the place table, Restart or Claim by place.
        var over = Go("GameOverMenu", canvas);
        var overRoot = Ui("GameOverRoot", over.transform, 0, 0, 1080, 1920).transform;
        Label("GameOverTitle", overRoot, "Race Results", 0, 600);
        // The view and the table inside it are both 600×500. The 60-unit row spacing matches the
        // place-row prefab's height.
        var view = Ui("PlaceTableView", overRoot, 0, 200, 600, 500);
        var tableObj = Ui("PlaceTable", view.transform, 0, 0, 600, 500);
        var table = tableObj.AddComponent<PlaceTable>();
        table.ScrollView = view.GetComponent<RectTransform>();
        table.ItemInfoPrefab = Prefabs.PlaceRow;
        table.IndentBegin = 10f;
        table.IndentItemBetween = 60f;
        table.IndentEnd = 10f;
        // Restart and Claim are placed at the same spot (0, −400), and GameOverMenu holds
        // references to both objects.
        var restart = ButtonOf<ButtonRestart>("ButtonRestart", overRoot, 0, -400);
        var claim = ButtonOf<ButtonClaim>("ButtonClaim", overRoot, 0, -400);
        claim.PlaceTable = table;
        var overMenu = over.AddComponent<GameOverMenu>();
        overMenu.Root = overRoot.gameObject;
        overMenu.RestartButton = restart.gameObject;
        overMenu.ClaimButton = claim.gameObject;

        // Continue offer: Yes (reward video) / No, with the countdown bar.
        var cont = Go("ContinueMenu", canvas);
        var contRoot = Ui("ContinueRoot", cont.transform, 0, 0, 1080, 1920).transform;
        Label("ContinueText", contRoot, "Continue?", 0, 300);
        var revive = Img("ReviveProgress", contRoot, 0, 150, 400, 30);
        // ContinueMenu is added before its buttons so they can bind DownYes and DownNo. The same
        // component is returned and becomes the player's ContinueMenu.
        var continueMenu = cont.AddComponent<ContinueMenu>();
        Btn("ButtonContinueYes", contRoot, continueMenu.DownYes, 0, 0);
        Btn("ButtonContinueNo", contRoot, continueMenu.DownNo, 0, -150);
        continueMenu.Root = contRoot.gameObject;
        continueMenu.TimeToContinue = 5f;
        continueMenu.ReviveProgress = revive;

        // Rate us.
        var rate = Go("RateUsMenu", canvas);
        var rateRoot = Ui("RateUsRoot", rate.transform, 0, 0, 1080, 1920).transform;
        Label("RateUsText", rateRoot, "Enjoying the race? Rate us!", 0, 200);
        // RateUsMenu is added before its buttons so they can bind DownYes and DownNo.
        var rateMenu = rate.AddComponent<RateUsMenu>();
        Btn("ButtonRateUsYes", rateRoot, rateMenu.DownYes, -150, 0);
        Btn("ButtonRateUsNo", rateRoot, rateMenu.DownNo, 150, 0);
        rateMenu.Root = rateRoot.gameObject;

        // The wire callback sets Text and ParticleSystems on the concrete panel type. Panel itself
        // sets only the EffectPanel fields.
        Panel<YouWonPanel>("YouWonPanel", canvas, (p, text, fx) => { p.Text = text; p.ParticleSystems = fx; });
        Panel<EnemyEatenPanel>("EnemyEatenPanel", canvas, (p, text, fx) => { p.Text = text; p.ParticleSystems = fx; });
        return continueMenu;
    }

    static void BuildLevelProgress(Transform parent)
    {
        var lp = Ui("LevelProgress", parent, 0, 780, 700, 60);
        var bar = Ui("ProgressBar", lp.transform, 0, 0, 500, 30);
        // With anchors at 0 and 1 and a zero size, the fill stretches to exactly the bar's 500×30
        // rect.
        var fill = Ui("ProgressFill", bar.transform, 0, 0, 0, 0).GetComponent<RectTransform>();
        fill.anchorMin = Vector2.zero;
        fill.anchorMax = Vector2.one;
        var barComp = bar.AddComponent<ProgressBarUIRect>();
        barComp.Progress = fill;
        barComp.Animation = new ProgressBarUIBase.AnimationData { Velocity = 1f, Time = 0.3f, UseVelocity = false };
        var left = Img("LevelLeft", lp.transform, -300, 0, 60, 60);
        var right = Img("LevelRight", lp.transform, 300, 0, 60, 60);
        // The left level badge is gold with "1", and the right one is grey with "2" in lighter
        // grey text.
        left.color = new Color(1f, 0.8f, 0.1f);
        right.color = new Color(0.4f, 0.4f, 0.4f);
        var leftText = Label("LevelLeftText", left.transform, "1", 0, 0);
        var rightText = Label("LevelRightText", right.transform, "2", 0, 0);
        rightText.color = new Color(0.8f, 0.8f, 0.8f);
        var comp = lp.AddComponent<LevelProgress>();
        comp.ProgressBar = barComp;
        comp.Left = new LevelProgress.LevelTextData { BackImage = left, LevelText = leftText };
        comp.Right = new LevelProgress.LevelTextData { BackImage = right, LevelText = rightText };
    }

    /// <summary>A celebration panel: Root (hidden) holding the scaled part with the text, plus fireworks.</summary>
    static void Panel<T>(string name, Transform canvas, System.Action<T, Text, List<ParticleSystem>> wire) where T : EffectPanel
    {
        var g = Go(name, canvas);
        var root = Ui(name + "Root", g.transform, 0, 200, 800, 300);
        var scale = Go(name + "Scale", root.transform);
        var text = Label(name + "Text", scale.transform, "", 0, 0);
        var fireworks = Go(name + "Fireworks", root.transform).AddComponent<ParticleSystem>();
        // Root is deactivated after its children are made and before the panel component is added,
        // so every panel starts hidden.
        root.SetActive(false);
        var panel = g.AddComponent<T>();
        panel.Root = root;
        // The show/hide animation scales the inner "Scale" child rather than Root, so the
        // fireworks sitting under Root are not scaled.
        panel.ScaleAnimation = new EffectPanel.ScaleShowAnimationData
        {
            AnimationTransform = scale.transform, TimeToShow = 0.3f, TimeDelay = 1.2f, TimeToHide = 0.3f, EaseShow = Ease.OutBack,
        };
        wire(panel, text, new List<ParticleSystem> { fireworks });
    }

    static void AudioIcons(ButtonAudioBase button, string what)
    {
        // Relies on the Image that Btn added to the button's object.
        button.Image = button.GetComponent<Image>();
        button.NormalImage = MakeSprite(what + "_on");
        button.MuteImage = MakeSprite(what + "_off");
    }

    // ------------------------------------------------------------------ building blocks
    /// <summary>A GameObject, parented before any component is added (prefab children stay asleep).</summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // SetParent with false keeps local values, and localPosition is set afterwards, so x, y
        // and z are always relative to the parent.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Ui(string name, Transform parent, float x, float y, float w, float h)
    {
        var g = Go(name, parent);
        // A RectTransform added after Go. Only the anchored x and y are set, and Go leaves z at 0.
        var rt = g.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        return g;
    }

    static Text Label(string name, Transform parent, string text, float x, float y)
    {
        // Every label is 400×60, whatever its text.
        var t = Ui(name, parent, x, y, 400, 60).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, float x, float y, float w, float h) => Ui(name, parent, x, y, w, h).AddComponent<Image>();

    static Button Btn(string name, Transform parent, UnityAction onClick, float x, float y) => Btn<Button>(name, parent, onClick, x, y);

    static T Btn<T>(string name, Transform parent, UnityAction onClick, float x, float y) where T : Button
    {
        // Every button is 240×90, with an Image added before the Button component.
        var g = Ui(name, parent, x, y, 240, 90);
        g.AddComponent<Image>();
        var b = g.AddComponent<T>();
        // With a null onClick the button gets no listener. Host.Click still invokes onClick and
        // reports success if the button is active and interactable.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A button whose MK component's Down is its onClick.</summary>
    static T ButtonOf<T>(string name, Transform parent, float x, float y) where T : ButtonBase
    {
        var b = Btn(name, parent, null, x, y);
        var c = b.gameObject.AddComponent<T>();
        // Wiring Down as the onClick listener means both UI clicks and Host.Click reach the
        // component.
        b.onClick.AddListener(c.Down);
        return c;
    }

    static void Toggle(string name, Transform parent, UnityAction onClick, float x, float y) => Toggle<Button>(name, parent, onClick, x, y);

    static void Toggle<T>(string name, Transform parent, UnityAction onClick, float x, float y) where T : Button
    {
        var b = Btn<T>(name, parent, onClick, x, y);
        // ImageToggle swaps the Image that Btn added, using sprites named from the toggle, for
        // example "Sound Button On".
        var t = b.gameObject.AddComponent<L.ImageToggle>();
        t.Image = b.GetComponent<Image>();
        t.OnSprite = MakeSprite(name + " On");
        t.OffSprite = MakeSprite(name + " Off");
    }

    /// <summary>A menu screen: hidden "Canvas Group" > "Screen" panel with the content and its close button.</summary>
    static void MenuScreen<T>(string name, Transform parent, string closeButton, System.Action<T, Transform> content) where T : L.MenuScreenBase
    {
        var g = Go(name, parent);
        var group = Ui("Canvas Group", g.transform, 0, 0, 1080, 1920);
        group.AddComponent<CanvasGroup>();
        var panel = Ui("Screen", group.transform, 0, 0, 800, 1000).transform;
        // The screen component goes on the outer object, which stays active, while everything
        // visible is under the Canvas Group.
        var screen = g.AddComponent<T>();
        // (330, 430) inside the 800×1000 panel, whose half-extents are 400 and 500, puts the close
        // button 70 in from the right edge and 70 in from the top.
        if (closeButton != null) screen.CloseButton = Btn(closeButton, panel, null, 330, 430);
        content(screen, panel);
        // The group is hidden only after the content is built. Host.Click cannot find a screen's
        // buttons until something activates the group again.
        group.SetActive(false);
    }

    static BoxCollider Trigger(GameObject g, Vector3 size)
    {
        // Every collider made here is a trigger box of the given size, centred on the object.
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    static MeshColor Paint(GameObject g)
    {
        // The MeshColor and its MeshRenderer live on the same object.
        var mc = g.AddComponent<MeshColor>();
        mc.Renderer = g.AddComponent<MeshRenderer>();
        return mc;
    }

    /// <summary>
    /// The sprite covers the whole 64×64 texture, with its pivot at the centre.
    /// </summary>
    static Sprite MakeSprite(string name) =>
        Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
}
