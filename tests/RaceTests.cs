/*
 * Plays the race end to end through the engine harness from World, which gives each test a fresh
 * world, restored statics and a random seed of 1. Most tests call Race to boot, empty the first
 * rows and press Play. They then use Clear to strip the track around a snake and Meet or Brick to
 * set one chosen item right in front of it. Frames are stepped with Engine.Step or Engine.Run, and
 * the checks read found components, UI text and the PlayerPrefs file. Tests that set Config.GodMod
 * do so, per their own comments and names, so that stray collisions do not end the run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The race as the player plays it: launch, start line, steering, track rows, pickups, bots, places, finish.</summary>
public class RaceTests : World
{
    /// <summary>
    /// Looked up again on each access, so after a level change it returns the player object the
    /// scene holds at that moment.
    /// </summary>
    internal static PlayerSnake Player => Object.FindObjectOfType<PlayerSnake>();
    internal static GameConfiguration Config => GameConfiguration.Instance;
    /// <summary>
    /// Single throws when no Text or more than one Text has the name, so a missing or duplicated
    /// label fails the test.
    /// </summary>
    static string TextOf(string i_Name) => Object.FindObjectsOfType<Text>().Single(t => t.name == i_Name).text;
    /// <summary>
    /// Builds a new array on each call; tests keep an early snapshot to compare against later
    /// calls, as in the pacing and finish tests.
    /// </summary>
    static EnemySnake[] Bots => Object.FindObjectsOfType<EnemySnake>();

    /// <summary>Boots, clears the first rows, presses Play and runs the player over the start line.</summary>
    static PlayerSnake Race()
    {
        Boot();
        // Empties the rows between z -5 and 10 so nothing is hit while the player runs to the
        // start line.
        Clear(-5f, 10f);
        Assert.True(Host.Click("ButtonPlay"));
        Engine.Run(0.6f);
        return Player;
    }

    /// <summary>The active track items: bricks, balls, coins and arrows.</summary>
    static Component[] TrackItems() => new Component[0].Concat(Object.FindObjectsOfType<EnemyBox>()).Concat(Object.FindObjectsOfType<BallCollectable>())
        .Concat(Object.FindObjectsOfType<Coin>()).Concat(Object.FindObjectsOfType<SpeedArrow>()).ToArray();

    /// <summary>Takes every track item between the two z values off the track, so only placed items are met.</summary>
    static void Clear(float i_From, float i_To)
    {
        foreach (var c in TrackItems())
            if (c.transform.position.z > i_From && c.transform.position.z < i_To) c.gameObject.SetActive(false);
    }

    /// <summary>Puts the item just ahead of the snake's head and runs a few frames.</summary>
    static void Meet(Snake i_Snake, Component i_Item, int i_Frames = 3)
    {
        // Reactivates first, because the item may have been turned off by Clear.
        i_Item.gameObject.SetActive(true);
        // Placed 0.3 ahead of the head ball rather than the snake's transform, so contact comes
        // within the next few frames.
        i_Item.transform.position = i_Snake.SnakeBalls[0].transform.position + new Vector3(0, 0, 0.3f);
        // Three frames by default; the coin test passes 1 so the flying coin can be caught before
        // it lands.
        for (int i = 0; i < i_Frames; i++) Engine.Step();
    }

    /// <summary>
    /// Takes a brick from the pool, puts it at the lane's x and the given z, activates it and inits
    /// it with the lane; Meet later moves it to the snake anyway.
    /// </summary>
    static EnemyBox Brick(int i_Lane, float i_Z)
    {
        var brick = MKObjectPool.Instance.GetObjectForType(Scenes.Prefabs.Brick);
        brick.transform.position = new Vector3(Config.Grid.GetPosX(i_Lane), 0, i_Z);
        brick.SetActive(true);
        var box = brick.GetComponent<EnemyBox>();
        box.Init(i_Lane);
        return box;
    }

    [Fact]
    public void Launch_ShowsTitleMenuAndHudWithTheSavedCoinsAndLevel_AndTheSnakesWaiting()
    {
        // Written before Boot so the loading code reads them.
        PlayerPrefs.SetInt("MKCoinManager.CoinCount", 7);
        PlayerPrefs.SetInt("LevelData.Level", 3);
        Boot();
        Assert.True(Object.FindObjectOfType<MainMenu>().Root.activeInHierarchy);
        Assert.True(Object.FindObjectOfType<GameMenu>().Root.activeInHierarchy);
        Assert.False(Object.FindObjectOfType<ContinueMenu>().Root.activeInHierarchy || Object.FindObjectOfType<GameOverMenu>().Root.activeInHierarchy);
        // Saved level 3 shows as 3 on the left and the next level, 4, on the right.
        Assert.Equal(("7", "3", "4"), (TextOf("CoinCountText"), TextOf("LevelLeftText"), TextOf("LevelRightText")));
        Assert.False(MKGameDataManager.Instance.IsGameStart());
        Assert.Equal(("You", 3, 0f), (Player.Name, Player.BallCount, Player.transform.position.z));
        Assert.NotEmpty(Bots);
        // Every bot waits past the start trigger at z 3 with three balls and a name.
        Assert.All(Bots, b => Assert.True(b.transform.position.z > 3f && b.Name.Length > 0 && b.BallCount == 3));
    }

    [Fact]
    public void Play_RunsThePlayerToTheStartLine_WhichStartsTheBots()
    {
        Boot();
        var p = Player;
        var bot = Bots[0];
        float botZ = bot.transform.position.z;
        // Before Play nothing moves: after half a second the player is still at z 0.
        Engine.Run(0.5f);
        Assert.Equal(0f, p.transform.position.z);

        Assert.True(Host.Click("ButtonPlay"));
        Assert.False(Object.FindObjectOfType<MainMenu>().Root.activeInHierarchy);
        Assert.Equal(3f, Object.FindObjectOfType<LevelStartTrigger>().transform.position.z);
        Engine.Run(0.3f);
        // After 0.3 s the player has left z 0 but not reached the start trigger at z 3, and the
        // bot has not moved.
        Assert.InRange(p.transform.position.z, 1f, 2.4f);
        Assert.Equal(botZ, bot.transform.position.z);

        Engine.Run(0.5f);
        // Once the player passes z 3, the bot is more than one unit ahead of where it waited.
        Assert.True(p.transform.position.z > 3f);
        Assert.True(bot.transform.position.z > botZ + 1f);
    }

    [Fact]
    public void Drag_MovesOneLanePer270Pixels_AndStopsAtTheOuterLanes()
    {
        var p = Race();
        Config.GodMod = true;
        float x = p.transform.position.x;
        // 270 pixels left moves one lane, 1.5 units of x.
        Host.Drag(-270);
        Assert.Equal(x - 1.5f, p.transform.position.x, 3);
        Host.Drag(5000);
        // An oversized drag stops at x 3; with -9000 it stops at -3. Lanes of 1.5 between -3 and 3
        // make five lanes, matching the lane indices 0 to 4 used in the sidestep test.
        Assert.Equal(3f, p.transform.position.x, 3);
        Host.Drag(-9000);
        Assert.Equal(-3f, p.transform.position.x, 3);
        Engine.Run(0.2f);
        // The head ball catches up with the transform's x within 0.2 s.
        Assert.Equal(-3f, p.SnakeBalls[0].transform.position.x, 3);
    }

    [Fact]
    public void TrackRows_SpawnAheadOfThePlayer_AndGoBackToThePoolBehindTheCamera()
    {
        var p = Race();
        Config.GodMod = true;
        float MaxZ() => TrackItems().Max(c => c.transform.position.z);
        Assert.NotEmpty(Object.FindObjectsOfType<EnemyBox>());
        Assert.NotEmpty(Object.FindObjectsOfType<BallCollectable>());
        Assert.NotEmpty(Object.FindObjectsOfType<Coin>());
        Assert.NotEmpty(Object.FindObjectsOfType<SpeedArrow>());
        float far = MaxZ();
        Engine.Run(4f);
        // In 4 s the farthest item must move at least 4 further, yet never lie more than 42 past
        // the player.
        Assert.InRange(MaxZ(), far + 4f, p.transform.position.z + 42f);

        // 51 units behind the camera, far enough back for both items to be recycled.
        float behind = Camera.main.transform.position.z - 51f;
        var brick = Object.FindObjectsOfType<EnemyBox>()[0];
        var arrow = Object.FindObjectsOfType<SpeedArrow>()[0];
        brick.transform.position = new Vector3(0, 0, behind);
        arrow.transform.position = new Vector3(0, 0, behind);
        Engine.Run(1.5f);
        Assert.False(brick.gameObject.activeSelf);
        Assert.Same(MKObjectPool.Instance.transform, brick.transform.parent);
        // Unity's overloaded == is true for a destroyed object, so the arrow is destroyed while
        // the brick goes back to the pool.
        Assert.True(arrow == null);
        // The next pool request hands back the very brick that was returned.
        Assert.Same(brick.gameObject, MKObjectPool.Instance.GetObjectForType(Scenes.Prefabs.Brick));

        // Every item of a row takes a cell of its own, the arrows included.
        var level = Config.LevelData.DifficultData;
        // Setting every chance to 1 fills each row as fully as it can be filled, which is the
        // worst case for two items landing in one cell.
        level.SpeedArrowChance.Chance = level.PickupChance.Chance = level.CoinChance.Chance = 1f;
        far = MaxZ();
        // Moving the player to the current far edge makes fresh rows spawn beyond far.
        p.transform.position = new Vector3(p.transform.position.x, 0, far);
        Engine.Run(1f);
        // Rounds to 0.1 so small float differences do not split one cell into two keys.
        var cells = TrackItems().Where(c => c.transform.position.z > far).Select(c => (MathF.Round(c.transform.position.x, 1), MathF.Round(c.transform.position.z, 1))).ToList();
        Assert.InRange(cells.Count, 40, 200);
        Assert.Equal(cells.Count, cells.Distinct().Count());
    }

    [Fact]
    public void SameColourBall_GrowsAndSpeedsThePlayer_OtherColoursAreJustUsedUp()
    {
        var p = Race();
        // Gathered before Clear, which may deactivate them and so hide them from
        // FindObjectsOfType; Meet reactivates them.
        var balls = Object.FindObjectsOfType<BallCollectable>().Where(b => b.transform.position.z > p.transform.position.z + 4).ToList();
        var same = balls.First(b => b.ColorIndex == p.ColorIndex);
        var other = balls.First(b => b.ColorIndex != p.ColorIndex);
        Clear(p.transform.position.z - 2, p.transform.position.z + 3);
        // The speed factor starts at 1.
        Assert.Equal(1f, p.VelocityZ.Kof);

        Meet(p, other);
        // A ball of another colour leaves the count at its starting 3 and is still used up.
        Assert.Equal(3, p.BallCount);
        Assert.False(other.gameObject.activeSelf);

        Meet(p, same);
        Assert.Equal(4, p.BallCount);
        Assert.Equal("4", p.Text.BallCount.text);
        // One same-colour ball raises the factor from 1 to 1.04, and the static player factor
        // follows it.
        Assert.Equal(1.04f, p.VelocityZ.Kof, 4);
        Assert.Equal(1.04f, PlayerSnake.PlayerVelocityKof, 4);
        Assert.False(same.gameObject.activeSelf);
    }

    [Fact]
    public void Brick_TakesTheHeadBall_ButNotWhileImmune()
    {
        var p = Race();
        Clear(p.transform.position.z - 2, p.transform.position.z + 6);
        var head = p.SnakeBalls[0];
        var brick = Brick(0, 0);
        Meet(p, brick);
        Assert.Equal(2, p.BallCount);
        // Losing a ball destroys the head ball's object: 3 balls become 2.
        Assert.True(head == null);
        Assert.False(brick.gameObject.activeSelf);

        while (p.BallCount > 0) Meet(p, Brick(0, 0));
        Assert.True(Host.Click("ButtonContinueYes"));
        Engine.Step();
        Assert.True(p.IsImmunite);
        Meet(p, Brick(0, 0));
        // After the continue the test expects 3 balls even with a brick met, so an immune snake
        // loses nothing.
        Assert.Equal(3, p.BallCount);
    }

    [Fact]
    public void Coin_FliesToTheCounter_AddsOneSavedCoin_OnlyForThePlayer()
    {
        var p = Race();
        // Taken before Clear so that cleared coins can still be reached through this array.
        var coins = Object.FindObjectsOfType<Coin>();
        Clear(p.transform.position.z - 2, p.transform.position.z + 16);
        var icon = Object.FindObjectOfType<CoinIconUi>();

        // One frame only, so the CoinPickup is found while it is still flying.
        Meet(p, coins[0], 1);
        Assert.False(coins[0].gameObject.activeSelf);
        var flying = Object.FindObjectOfType<CoinPickup>();
        Assert.Same(icon.transform, flying.transform.parent);
        // The count changes only when the flight ends, not on contact.
        Assert.Equal(0, MKCoinManager.Instance.CoinCount);

        // Steps until the count changes, capped at 60 frames so a coin that never lands fails the
        // test instead of hanging it.
        for (int i = 0; i < 60 && MKCoinManager.Instance.CoinCount == 0; i++) Engine.Step();
        Engine.Step();
        // The counter icon pulses above scale 1 as the coin arrives.
        Assert.True(icon.CoinImage.localScale.x > 1f);
        Assert.False(flying.gameObject.activeSelf);
        Assert.Equal(1, MKCoinManager.Instance.CoinCount);
        Assert.Equal("1", TextOf("CoinCountText"));
        // The saved count lands in the per-test prefs file that World points PLAYERPREFS_FILE at.
        Assert.Contains("\"MKCoinManager.CoinCount\": 1", File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));

        var bot = Bots[0];
        Meet(bot, coins[1], 1);
        Assert.False(coins[1].gameObject.activeSelf);
        Engine.Run(0.8f);
        // A bot's coin is used up but adds nothing to the player's saved count.
        Assert.Equal(1, MKCoinManager.Instance.CoinCount);
    }

    [Fact]
    public void SpeedArrow_BoostsTheHeadsSnakeForAWhile()
    {
        var p = Race();
        var arrow = Object.FindObjectsOfType<SpeedArrow>()[0];
        Clear(p.transform.position.z - 2, p.transform.position.z + 6);
        Meet(p, arrow);
        Assert.Equal(1.5f, p.VelocityZ.Boost.BoostKof);
        float z = p.transform.position.z;
        Engine.Run(1f);
        // Precision 0 compares after rounding to whole units: with a level speed of 4 the snake
        // should be about 6 further on after one boosted second.
        Assert.Equal(z + 1.5f * Config.LevelData.GetVelocity(z), p.transform.position.z, 0);
        Engine.Run(1f);
        // Another second on, the boost factor is back to 1.
        Assert.Equal(1f, p.VelocityZ.Boost.BoostKof);
    }

    [Fact]
    public void Bot_SidestepsABrickWall_IntoTheFreeLane()
    {
        Race();
        Config.GodMod = true;
        var bot = Bots.OrderBy(b => b.transform.position.z).First();
        // The free lane is the right-hand neighbour unless the bot is in the last lane, 4: lane 2
        // gives 3, lane 4 gives 3.
        int lane = Config.Grid.GetIndexX(bot.transform.position.x), free = lane < 4 ? lane + 1 : lane - 1;
        float z = bot.transform.position.z;
        Clear(z - 2, z + 10);
        // A wall of four bricks five units ahead, leaving only the free lane open.
        for (int i = 0; i < 5; i++) if (i != free) Brick(i, z + 5f);
        Engine.Run(1.2f);
        // The bot ends at the x the grid gives for the free lane with 1.2 as second argument,
        // still holding its three balls.
        Assert.Equal(Config.Grid.GetPosX(free, 1.2f), bot.transform.position.x, 2);
        Assert.Equal(3, bot.BallCount);
    }

    [Fact]
    public void Bots_PaceALeadingPlayer_AndANewBotJoinsBehindIt()
    {
        var p = Race();
        Config.GodMod = true;
        var bots = Bots;
        // Bots start at a speed factor of 0.8.
        Assert.All(bots, b => Assert.Equal(0.8f, b.VelocityZ.Kof, 4));
        var lead = bots.OrderByDescending(b => b.transform.position.z).First();
        Vector3 leadAt = lead.transform.position;
        float z = leadAt.z + 20f;
        // Clears from 14 behind to 10 past the player's new spot so that nothing is hit there.
        Clear(z - 14f, z + 10f);
        // The player jumps ahead behind the leader for a frame, then the leader drops back: the player takes the lead.
        p.transform.position = new Vector3(p.transform.position.x, 0, z);
        lead.transform.position = new Vector3(3f, 0, z + 1f);
        Engine.Step();
        lead.transform.position = leadAt;
        Engine.Run(0.2f);
        // With the player leading, every bot's factor stays within 3% of the player's.
        Assert.All(bots, b => Assert.InRange(b.VelocityZ.Kof / PlayerSnake.PlayerVelocityKof, 0.97f, 1.03f));
        // Compared with the snapshot taken before, exactly one bot is new.
        var joined = Bots.Except(bots).Single();
        // The new bot appears about 12 units behind the player.
        Assert.Equal(z - 12f, joined.transform.position.z, 0);
    }

    [Fact]
    public void PlayerEatsABotBallByBall_AndABotHeadEatsThePlayersTail()
    {
        var p = Race();
        var bots = Bots.OrderBy(b => b.transform.position.z).ToArray();
        Clear(p.transform.position.z - 2, p.transform.position.z + 20);
        var panel = Object.FindObjectOfType<EnemyEatenPanel>();

        bots[0].transform.position = p.SnakeBalls[0].transform.position + new Vector3(0, 0, 1.5f);
        Engine.Run(1.5f);
        Assert.False(bots[0].gameObject.activeSelf);
        // A bot placed 1.5 ahead of the head is eaten within 1.5 s: its 3 balls join the player's
        // 3, giving 6.
        Assert.Equal(6, p.BallCount);
        Assert.True(panel.Root.activeSelf);
        Assert.Equal(bots[0].Name + " was Eaten", panel.Text.text);

        // Index 5 is the last of the six balls.
        var tail = p.SnakeBalls[5];
        bots[1].transform.position = tail.transform.position;
        Engine.Step();
        // A bot head on the player's tail moves one ball across: the player drops from 6 to 5 and
        // the bot grows from 3 to 4.
        Assert.Equal((5, 4), (p.BallCount, bots[1].BallCount));
        Assert.True(tail == null);
    }

    [Fact]
    public void Places_FollowTheRace_AndTheLeaderboardListsThemAtGameOver()
    {
        var p = Race();
        Config.GodMod = true;
        var table = Config.PlaceTableData;
        // The place table fills on the frame after the race starts.
        Engine.Step();
        Assert.Equal(4, table.PlaceInfos.Count);
        // Places count from 0 in order of z, so the snake farthest ahead holds place 0.
        Assert.Equal(new[] { 0, 1, 2, 3 }, table.PlaceInfos.OrderByDescending(i => i.Snake.transform.position.z).Select(i => i.Place));
        Assert.Equal("4th", p.Text.Place.text);

        var lead = Bots.OrderByDescending(b => b.transform.position.z).First();
        p.transform.position = lead.transform.position + new Vector3(0, 0, 2f);
        Engine.Step();
        // Two units ahead of the leader, the player shows 1st and the old leader 2nd.
        Assert.Equal(("1st", "2nd"), (p.Text.Place.text, lead.Text.Place.text));

        p.transform.position = lead.transform.position - new Vector3(0, 0, 2f);
        Engine.Step();
        Config.GodMod = false;
        while (p.BallCount > 0) p.RemoveBall(0);
        Assert.True(Host.Click("ButtonContinueNo"));
        Engine.Step();
        var rows = Object.FindObjectOfType<PlaceTable>().SnakePlaceInfos.OrderBy(r => r.PlaceInfo.Place).ToList();
        Assert.Equal(4, rows.Count);
        // The table shows places counted from 1.
        Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(r => r.Place.text));
        Assert.Equal((lead.Name, "+50"), (rows[0].Name.text, rows[0].Prize.Prize.text));
        // The test expects the ball-less player in the last row, highlighted and with no prize,
        // while the leader's row takes the +50 prize without a highlight.
        Assert.Equal(("You", true, false), (rows[3].Name.text, rows[3].BackgroundActive.activeSelf, rows[3].Prize.Root.activeSelf));
        Assert.False(rows[0].BackgroundActive.activeSelf);
    }

    [Fact]
    public void Finish_SavesTheNextLevel_ShowsYouWon_LaysTheCoinTrailAndTheNextRace()
    {
        var p = Race();
        Config.GodMod = true;
        // 3 balls become 5, so the later check that the count is 3 shows the next race resets it.
        p.AddBalls(2);
        var bots = Bots;
        Clear(100f, 200f);
        p.transform.position = new Vector3(p.transform.position.x, 0, 117f);
        // Steps until the level leaves 1, capped at 60 frames.
        for (int i = 0; i < 60 && Config.LevelData.Level == 1; i++) Engine.Step();
        float z = p.transform.position.z;
        Assert.Equal(2, PlayerPrefs.GetInt("LevelData.Level"));
        var won = Object.FindObjectOfType<YouWonPanel>();
        Assert.True(won.Root.activeSelf);
        Assert.Equal("You Won!\n Level 1", won.Text.text);
        // Only coins parented to the spawner count as the trail, which keeps out the track's own
        // coins.
        var trail = Object.FindObjectsOfType<Coin>().Where(c => c.transform.parent == Object.FindObjectOfType<NewLevelCoinSpawner>().transform).ToList();
        Assert.InRange(trail.Count, 8, 12);
        // The trail lies from 2.5 to 14 units past the point where the player finished, and some
        // coins start raised.
        Assert.All(trail, c => Assert.InRange(c.transform.position.z, z + 2.5f, z + 14f));
        Assert.Contains(trail, c => c.transform.position.y > 0.5f);

        Engine.Step();
        Engine.Step();
        // Two frames later, rows for the next race already lie more than 50 past the finish point.
        Assert.Contains(Object.FindObjectsOfType<BallCollectable>(), b => b.transform.position.z > z + 50f);
        Engine.Run(1f);
        // After a second every active trail coin has come down to y 0.
        Assert.All(trail.Where(c => c.gameObject.activeSelf), c => Assert.Equal(0f, c.transform.position.y));
        // The old bots are destroyed and a fresh set waits past the finish point.
        Assert.All(bots, b => Assert.True(b == null));
        Assert.NotEmpty(Bots);
        Assert.All(Bots, b => Assert.True(b.transform.position.z > z));
        Assert.Equal(3, p.BallCount);
        float origin = PlayerSnake.PlayerOriginPosition.z;
        // The next race starts 14.5 to 15 past the finish point.
        Assert.InRange(origin, z + 14.5f, z + 15f);
        // Its start trigger sits 3 past the new origin, as the first trigger sat at z 3 from
        // origin 0, and its finish lies the level's distance beyond that origin.
        Assert.Equal(origin + 3f, Object.FindObjectsOfType<LevelStartTrigger>().Max(t => t.transform.position.z), 3);
        Assert.Equal(origin + Config.LevelData.DistanceNow, Object.FindObjectsOfType<Finish>().Max(f => f.transform.position.z), 3);
    }
}
