/*
 * Checks that a new game at a level between two configured ones blends their settings by where the
 * level falls between their ids. The level is read from PlayerPrefs, so it is set before
 * InitNewGame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelDataTests : World
{
    /// <summary>
    /// Max velocity is twice min, and the id doubles as a brick-row weight so the blend shows as an
    /// integer.
    /// </summary>
    static DifficultData Level(int i_Id, float i_Distance, float i_VelocityMin)
    {
        return new DifficultData
        {
            LevelId = i_Id,
            Distance = i_Distance,
            Velocity = new MKRangeValue(i_VelocityMin, i_VelocityMin * 2),
            EnemySnake = new DifficultData.EnemySnakeData(new MKRangeValue(1, 3), new MKChanceValue(0.5f), 0.5f, 1),
            CoinChance = new MKChanceValue(0.5f),
            PickupChance = new MKChanceValue(0.5f),
            SpeedArrowChance = new MKChanceValue(0.5f),
            BrickRowCountBegin = new DifficultData.BrickRowCountChance(i_Id, 0, 0, 0, 0),
            BrickRowCountFinish = new DifficultData.BrickRowCountChance(0, 0, i_Id, 0, 0),
            RowEmptyBegin = new MKRangeValue(1, 2),
            RowEmptyFinish = new MKRangeValue(1, 2),
        };
    }

    [Fact]
    public void InitNewGame_BlendsTheTwoNearestConfiguredLevels()
    {
        // Level 7 is 0.4 of the way from 5 to 10: distance 100 + 40 = 140, velocity 6 to 12,
        // Chance1 5 + 2 = 7.
        var levels = new _Game.LevelData { LevelDatas = new List<DifficultData> { Level(5, 100, 4), Level(10, 200, 9) } };
        PlayerPrefs.SetInt("LevelData.Level", 7);

        levels.InitNewGame(false);

        Assert.Equal(140f, levels.DistanceNow, 3);
        Assert.Equal(6f, levels.DifficultData.Velocity.Min, 3);
        Assert.Equal(7, levels.DifficultData.BrickRowCountBegin.Chance1);
        // Speed rises from Min to Max over the distance and stays at Max past it.
        Assert.Equal(9f, levels.GetVelocity(70), 3);
        // At 70, half of 140, speed is 6 + 0.5 × 6 = 9; 500 is past the distance, so it holds the
        // blended max of 12.
        Assert.Equal(12f, levels.GetVelocity(500), 3);
    }
}
