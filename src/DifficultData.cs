/*
 * Per-level difficulty settings that LevelData matches by LevelId, clones, or blends between two
 * levels. Each Begin/Finish pair is blended by GameManager.ProgressNow() at call time, so
 * GetEmptyZone and GetBrickCount return values that move from the Begin setting toward the Finish
 * setting as that progress grows. Clone calls Clone on every nested value. LevelData relies on
 * this before it changes the copy.
 */
using UnityEngine;

[System.Serializable]
public class DifficultData 
{
    #region Internal Classes
    [System.Serializable]
    public class EnemySnakeData
    {
        public MKRangeValue Count;
        public MKChanceValue ChanceToWin;

        public float SpawnMaxToFinish;
        public float VelocityZKof;

        /// <summary>
        /// The parameterless constructor lets LevelData.createMiddleDifficult build an empty
        /// instance and then fill its fields one by one.
        /// </summary>
        public EnemySnakeData()
        { }

        public EnemySnakeData(MKRangeValue i_Count, MKChanceValue i_ChanceToWin, float i_SpawnMaxToFinish, float i_VelocityZKof)
        {
            Count = i_Count;
            ChanceToWin = i_ChanceToWin;
            SpawnMaxToFinish = i_SpawnMaxToFinish;
            VelocityZKof = i_VelocityZKof;
        }

        /// <summary>
        /// The two floats are copied directly, and Count and ChanceToWin come from their own Clone,
        /// so scaling VelocityZKof on the result leaves this instance unchanged.
        /// </summary>
        public EnemySnakeData Clone()
        {
            return new EnemySnakeData(Count.Clone(), ChanceToWin.Clone(), SpawnMaxToFinish, VelocityZKof);
        }
    }

    [System.Serializable]
    public class BrickRowCountChance
    {
        /// <summary>
        /// These are relative weights for rows of 1 to 5 bricks. Only their sum matters; they need
        /// not add up to a fixed total such as 100.
        /// </summary>
        public int Chance1;
        public int Chance2;
        public int Chance3;
        public int Chance4;
        public int Chance5;

        public BrickRowCountChance()
        { }

        public BrickRowCountChance(int i_Chance1, int i_Chance2, int i_Chance3, int i_Chance4, int i_Chance5)
        {
            Chance1 = i_Chance1;
            Chance2 = i_Chance2;
            Chance3 = i_Chance3;
            Chance4 = i_Chance4;
            Chance5 = i_Chance5;
        }

        /// <summary>
        /// Weighted pick of 1 to 5 bricks. Int Random.Range excludes its upper bound, so the roll
        /// is 1..total. Example: weights 2,0,3,0,0 give a roll of 1..5, where 1..2 returns 1 and
        /// 3..5 returns 3.
        /// </summary>
        public int GetCountEnemyRow()
        {
            int l_AllChance = Chance1 + Chance2 + Chance3 + Chance4 + Chance5;
            // If every weight is 0, the roll is Random.Range(1, 1), which returns 1. No branch
            // then subtracts anything, and the final return gives 1.
            int l_RandomChance = Random.Range(1, l_AllChance + 1);

            // A weight of 0 is skipped, so a count whose weight is 0 is never returned by its own
            // branch.
            if (Chance1 > 0)
            {
                l_RandomChance -= Chance1;

                if(l_RandomChance <= 0)
                {
                    return 1;
                }
            }

            if (Chance2 > 0)
            {
                l_RandomChance -= Chance2;

                if (l_RandomChance <= 0)
                {
                    return 2;
                }
            }

            if (Chance3 > 0)
            {
                l_RandomChance -= Chance3;

                if (l_RandomChance <= 0)
                {
                    return 3;
                }
            }

            if (Chance4 > 0)
            {
                l_RandomChance -= Chance4;

                if (l_RandomChance <= 0)
                {
                    return 4;
                }
            }

            if (Chance5 > 0)
            {
                l_RandomChance -= Chance5;

                if (l_RandomChance <= 0)
                {
                    return 5;
                }
            }

            // This is reached only when no weight brought the roll to zero, as happens when all
            // weights are 0.
            return 1;
        }

        public BrickRowCountChance Clone()
        {
            return new BrickRowCountChance(Chance1, Chance2, Chance3, Chance4, Chance5);
        }
    }
    #endregion Internal Classes

    /// <summary>
    /// Matched against LevelData.Level. A blended instance built by LevelData leaves this at 0.
    /// </summary>
    public int LevelId;
    /// <summary>
    /// Level length. LevelData.GetVelocity divides the distance already run by this value to get
    /// the progress used for speed.
    /// </summary>
    public float Distance;

    /// <summary>
    /// Min is the speed at the level start and Max the speed at Distance. LevelData.GetVelocity
    /// interpolates between them.
    /// </summary>
    public MKRangeValue Velocity;
    public EnemySnakeData EnemySnake;

    public MKChanceValue CoinChance;
    public MKChanceValue PickupChance;
    public MKChanceValue SpeedArrowChance;

    /// <summary>
    /// The Begin and Finish weights are blended on every GetBrickCount call rather than stored
    /// pre-blended.
    /// </summary>
    public BrickRowCountChance BrickRowCountBegin;
    public BrickRowCountChance BrickRowCountFinish;

    /// <summary>
    /// Bounds for the random empty-row count at the start and at the finish of progress.
    /// GetEmptyZone blends them.
    /// </summary>
    public MKRangeValue RowEmptyBegin;
    public MKRangeValue RowEmptyFinish;

    #region Puplic Methods
    public int GetEmptyZone()
    {
        // Both bounds are blended by the same progress, which Lerp clamps to 0..1. A float is then
        // picked, inclusive of both ends, and rounded. Example: Begin 2..4, Finish 0..2 and
        // progress 0.5 give a pick in 1..3.
        float l_Result = Random.Range(Mathf.Lerp(RowEmptyBegin.Min, RowEmptyFinish.Min, GameManager.ProgressNow()), 
        Mathf.Lerp(RowEmptyBegin.Max, RowEmptyFinish.Max, GameManager.ProgressNow()));
        return Mathf.RoundToInt(l_Result);
    }

    public int GetBrickCount()
    {
        // A temporary weight set is built for this call, so the stored Begin and Finish weights
        // are never altered.
        BrickRowCountChance l_ChanceCount = new BrickRowCountChance();
        // Each weight is blended and rounded to an int. For example, Begin 10, Finish 0 and
        // progress 0.3 give a Lerp of 7, so Chance1 becomes 7.
        l_ChanceCount.Chance1 =
            Mathf.RoundToInt(Mathf.Lerp(BrickRowCountBegin.Chance1, BrickRowCountFinish.Chance1, GameManager.ProgressNow()));
        l_ChanceCount.Chance2 =
            Mathf.RoundToInt(Mathf.Lerp(BrickRowCountBegin.Chance2, BrickRowCountFinish.Chance2, GameManager.ProgressNow()));
        l_ChanceCount.Chance3 =
            Mathf.RoundToInt(Mathf.Lerp(BrickRowCountBegin.Chance3, BrickRowCountFinish.Chance3, GameManager.ProgressNow()));
        l_ChanceCount.Chance4 =
            Mathf.RoundToInt(Mathf.Lerp(BrickRowCountBegin.Chance4, BrickRowCountFinish.Chance4, GameManager.ProgressNow()));
        l_ChanceCount.Chance5 =
            Mathf.RoundToInt(Mathf.Lerp(BrickRowCountBegin.Chance5, BrickRowCountFinish.Chance5, GameManager.ProgressNow()));

        return l_ChanceCount.GetCountEnemyRow();
    }

    /// <summary>
    /// Nested values go through their own Clone, so LevelData can change the result without
    /// touching the entry in LevelDatas. It does this with EnemySnake.VelocityZKof.
    /// </summary>
    public DifficultData Clone()
    {
        return new DifficultData()
        {
            LevelId = LevelId,
            Distance = Distance,
            Velocity = Velocity.Clone(),
            EnemySnake = EnemySnake.Clone(),
            CoinChance = CoinChance.Clone(),
            PickupChance = PickupChance.Clone(),
            SpeedArrowChance = SpeedArrowChance.Clone(),
            BrickRowCountBegin = BrickRowCountBegin.Clone(),
            BrickRowCountFinish = BrickRowCountFinish.Clone(),
            RowEmptyBegin = RowEmptyBegin.Clone(),
            RowEmptyFinish = RowEmptyFinish.Clone(),
        };
    }
    #endregion Puplic Methods
}
