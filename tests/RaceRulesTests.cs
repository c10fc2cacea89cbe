/*
 * Tests the race rules: brick-row counts that shift from begin to finish weights with progress,
 * the place table, who may eat whom, ball scale, spacing and speed per ball, path sampling and
 * trimming, and name dealing. Tests that call Boot move snakes by setting z, then run Engine.Step
 * so the game updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using B = DifficultData.BrickRowCountChance;

/// <summary>The rules the race rests on: brick rows, places, eating, ball sizes and speed, paths, bot names.</summary>
public class RaceRulesTests : World
{
    /// <summary>
    /// Kinds reduces 300 rolls to their sorted distinct results, so any weighted count will almost
    /// surely show.
    /// </summary>
    static int[] Rolls(Func<int> i_Roll, int i_Count = 300) => Enumerable.Range(0, i_Count).Select(_ => i_Roll()).ToArray();
    static int[] Kinds(Func<int> i_Roll) => Rolls(i_Roll).Distinct().OrderBy(x => x).ToArray();

    /// <summary>
    /// Only z changes; places and progress are measured along it.
    /// </summary>
    static void MoveTo(Snake i_Snake, float i_Z) =>
        i_Snake.transform.position = new Vector3(i_Snake.transform.position.x, 0, i_Z);

    [Fact]
    public void BrickRowCount_PicksOnlyWeightedCounts_AndBlendsBeginToFinishByProgress()
    {
        // Weights map by position to counts 1 to 5, so only the weighted 3 appears; all-zero
        // weights fall back to 1.
        Assert.Equal(new[] { 3 }, Kinds(new B(0, 0, 5, 0, 0).GetCountEnemyRow));
        Assert.Equal(new[] { 1 }, Kinds(new B(0, 0, 0, 0, 0).GetCountEnemyRow));
        Assert.Equal(new[] { 2, 4 }, Kinds(new B(0, 3, 0, 1, 0).GetCountEnemyRow));
        // The roll runs 1..total, so each count takes its weight's share: 1 of 2 here.
        Assert.InRange(Rolls(new B(1, 0, 0, 0, 1).GetCountEnemyRow).Count(n => n == 1), 120, 180);

        Boot();
        GameConfiguration.Instance.GodMod = true;
        // Begin weights all go to 5 bricks, finish weights to 1; at the start only 5 comes up.
        var row = new DifficultData { BrickRowCountBegin = new B(0, 0, 0, 0, 4), BrickRowCountFinish = new B(4, 0, 0, 0, 0) };
        Assert.Equal(new[] { 5 }, Kinds(row.GetBrickCount));
        var player = Object.FindObjectOfType<PlayerSnake>();
        MoveTo(player, GameConfiguration.Instance.LevelData.DistanceNow * 0.5f);
        Engine.Step();
        // Halfway both counts appear; past the level distance only finish's 1 remains.
        Assert.Equal(new[] { 1, 5 }, Kinds(row.GetBrickCount));
        MoveTo(player, GameConfiguration.Instance.LevelData.DistanceNow * 2f);
        Engine.Step();
        Assert.Equal(new[] { 1 }, Kinds(row.GetBrickCount));
    }

    [Fact]
    public void PlaceTable_RanksByDistance_PutsTheDeadLast_NumbersFinishes_AndCompletesWhenAllAreDone()
    {
        Boot();
        var table = GameConfiguration.Instance.PlaceTableData;
        var player = Object.FindObjectOfType<PlayerSnake>();
        var bots = table.PlaceInfos.Select(i => i.Snake).Where(s => s != player).ToArray();
        int[] Places() => new[] { player, bots[0], bots[1], bots[2] }.Select(s => table.GetPlaceInfo(s).Place).ToArray();
        MoveTo(player, 10);
        MoveTo(bots[0], 5);
        MoveTo(bots[1], 20);
        MoveTo(bots[2], 15);
        Engine.Step();
        // Places are 0-based: z 20, 15, 10, 5 rank bots[1], bots[2], the player, bots[0].
        Assert.Equal(new[] { 2, 3, 0, 1 }, Places());

        while (bots[1].BallCount > 0) bots[1].RemoveBall(0);
        // Losing every ball finishes bots[1] with DiePlace 1 and drops it to last, moving the
        // others up.
        Assert.Equal((1, true), (table.GetPlaceInfo(bots[1]).DiePlace, table.GetPlaceInfo(bots[1]).IsFinished));
        Assert.Equal(new[] { 1, 2, 3, 0 }, Places());

        List<(int Place, int Finish)> completed = null;
        // Added through the type, not the table; it records place and finish place per snake in a
        // fixed order.
        PlaceTableData.TableCompletedListeners += i => completed = new[] { player, bots[0], bots[1], bots[2] }
            .Select(s => i.Single(p => p.Snake == s)).Select(p => (p.Place, p.FinishPlace)).ToList();
        // These z values count as past the finish: bots[2] finishes first, bots[0] second, and the
        // table stays open while the player is out.
        MoveTo(bots[2], 120.4f);
        Engine.Step();
        MoveTo(bots[0], 120.2f);
        Engine.Step();
        Assert.Equal((2, true), (table.GetPlaceInfo(bots[0]).FinishPlace, table.GetPlaceInfo(bots[0]).IsFinished));
        Assert.False(table.TableCompleted);
        Assert.Null(completed);

        MoveTo(player, 120f);
        Engine.Step();
        // Once the player finishes the event fires: finish places run 1, 2, 3 in arrival order,
        // the dead bot keeps 0, and places follow z with the dead last.
        Assert.Equal(new[] { (2, 3), (1, 2), (3, 0), (0, 1) }, completed);
        // The level finish keeps only the player's entry, reset for the next level.
        Assert.Equal(player, table.PlaceInfos.Single().Snake);
        Assert.False(table.PlaceInfos[0].IsFinished);
    }

    [Fact]
    public void Eat_LongPlayerWinsHeadOn_BotsBiteTails_OneBallHeadOnGoesToTheOneBehind_FlagsGate()
    {
        Boot();
        var player = Object.FindObjectOfType<PlayerSnake>();
        var bots = Object.FindObjectsOfType<EnemySnake>();
        SnakeBall pHead = player.SnakeBalls[0], pTail = player.SnakeBalls[2], aHead = bots[0].SnakeBalls[0], aTail = bots[0].SnakeBalls[2], bHead = bots[1].SnakeBalls[0];
        SnakeData.EatData Rule(bool i_Work = true, bool i_PlayerEats = true, bool i_BotsEatBots = true, bool i_BotsEatPlayer = true) =>
            new SnakeData.EatData { IsWork = i_Work, PlayerEatEnemy = i_PlayerEats, EnemyEatEnemy = i_BotsEatBots, EnemyEatPlayer = i_BotsEatPlayer };
        var all = Rule();

        Assert.False(Rule(i_Work: false).IsCanEat(pHead, aTail));
        // With three balls the player's head wins head-on and takes tails; a bot head loses
        // head-on yet still bites the player's tail.
        Assert.True(all.IsCanEat(pHead, aHead) && all.IsCanEat(pHead, aTail));
        Assert.False(all.IsCanEat(aHead, pHead));
        Assert.True(all.IsCanEat(aHead, pTail));
        Assert.False(Rule(i_PlayerEats: false).IsCanEat(pHead, aTail));
        // Without player eating, the head-on goes to the bot.
        Assert.True(Rule(i_PlayerEats: false).IsCanEat(aHead, pHead));
        Assert.False(Rule(i_BotsEatPlayer: false).IsCanEat(aHead, pTail));

        bool aEatsB = all.IsCanEat(aHead, bHead);
        // Bot against bot, the higher game-object instance id wins head-on, and never both ways.
        Assert.Equal(bots[0].gameObject.GetInstanceID() > bots[1].gameObject.GetInstanceID(), aEatsB);
        Assert.NotEqual(aEatsB, all.IsCanEat(bHead, aHead));
        Assert.True(all.IsCanEat(bHead, aTail));
        Assert.False(Rule(i_BotsEatBots: false).IsCanEat(bHead, aTail));

        while (player.BallCount > 1) player.RemoveBall(player.BallCount - 1);
        // With one ball the player no longer wins by length: the snake with the smaller z takes
        // the head-on, so at 10 against 12 the player eats.
        MoveTo(player, 10);
        MoveTo(bots[0], 12);
        Assert.True(all.IsCanEat(pHead, aHead));
        Assert.False(all.IsCanEat(aHead, pHead));
        MoveTo(bots[0], 8);
        Assert.False(all.IsCanEat(pHead, aHead));
        Assert.True(all.IsCanEat(aHead, pHead));
        // With bots barred from the player, the head-on falls to the player even from in front.
        Assert.True(Rule(i_BotsEatPlayer: false).IsCanEat(pHead, aHead));
    }

    [Fact]
    public void BallSizes_ShrinkPastTheStartBalls_AndPlayerSpeedGrowsPerBallUpToTheCap()
    {
        Boot(); // the spacing comes from the configuration: 0.6
        var size = new SnakeData.BallSizeData { StartBalls = 2, BallScale = 0.9f, MinScale = 0.7f };
        // Scale is 1 up to StartBalls, then 0.9 per ball beyond: index 4 gives 0.81, index 10
        // stops at 0.7.
        Assert.Equal(new[] { 1f, 1f, 0.81f, 0.7f }, new[] { 0, 2, 4, 10 }.Select(i => (float)Math.Round(size.GetScale(i), 4)));
        // Length to ball n is 0.6 times the scales of balls 1 to n: 0.6 × (1 + 1 + 0.9 + 0.81) =
        // 2.226.
        Assert.Equal(new[] { 0f, 1.2f, 2.226f }, new[] { 0, 2, 4 }.Select(i => (float)Math.Round(size.GetBallLength(i), 4)));
        // The spacing stops shrinking at MinScale, as the scale does.
        Assert.Equal(0.6f * 0.7f, size.GetBallLength(6) - size.GetBallLength(5), 4);

        var speed = new SnakeData.PlayerSnakeVelocityData { StartBalls = 3, multipleVelocityBall = 1.1f, MaxVelocity = 1.3f };
        // Speed grows 1.1 per ball past StartBalls 3: 5 balls give 1.21, and 10 stop at 1.3.
        Assert.Equal(new[] { 1f, 1f, 1.21f, 1.3f }, new[] { 1, 3, 5, 10 }.Select(i => (float)Math.Round(speed.GetVelocity(i), 4)));
    }

    [Fact]
    public void Path_SamplesForwardAndBack_KeepsAbout100Units_AndGivesZeroPastItsEnds()
    {
        var path = new PathData();
        path.AddFirstPoint(Vector3.zero);
        path.AddPoint(new Vector3(0, 0, 2));
        path.AddPoint(new Vector3(3, 0, 2));
        Assert.Equal(5f, path.Distance);
        Assert.Equal(new Vector3(0, 0, 1), path.GetPoint(1));
        // GetPoint walks from the first point, GetPointBack from the last: 3 forward is 1 into the
        // second segment, 4 back is 1 into the first.
        Assert.Equal(new Vector3(1, 0, 2), path.GetPoint(3));
        Assert.Equal(new Vector3(3, 0, 2), path.GetPoint(5));
        Assert.Equal(new Vector3(0, 0, 1), path.GetPointBack(4));
        Assert.Equal(Vector3.zero, path.GetPoint(6));
        Assert.Equal(Vector3.zero, path.GetPointBack(6));

        // One old segment is dropped per new point once the rest is over 100 long.
        path.AddPoint(new Vector3(3, 0, 52));
        // At z 52 the total is 55, so nothing drops; z 112 makes 115, and dropping the first
        // 2-long segment leaves 113 starting at (0, 0, 2).
        path.AddPoint(new Vector3(3, 0, 112));
        Assert.Equal(113f, path.Distance, 3);
        Assert.Equal(new Vector3(0, 0, 2), path.GetPoint(0));
    }

    [Fact]
    public void Names_AreDealtWithoutRepeats_ThenRepeat_UntilRefilled()
    {
        var names = new NamesData { Names = new List<string> { "A", "B", "C" } };
        names.InitNewIndexes();
        // The first three draws deal each name once.
        Assert.Equal(new[] { "A", "B", "C" }, Enumerable.Range(0, 3).Select(_ => names.GetNewName()).OrderBy(n => n));
        // Once the pool is used up, names repeat from the list.
        Assert.Contains(names.GetNewName(), names.Names);
        names.InitNewIndexes();
        Assert.Equal(3, Enumerable.Range(0, 3).Select(_ => names.GetNewName()).Distinct().Count());
    }
}
