/*
 * Streams the playfield ahead of the player on a lane grid. Each frame Update may add one row,
 * placing bricks, speed arrows, balls and coins in distinct lanes of that row. Brick rows are
 * recorded in m_BrickCells so that rival snakes, spawned along the level at Init and after each
 * level finish, can take a lane free of bricks. While the player leads, place-table updates can
 * add a fresh rival ahead of the player. Restart moves the spawner back to its origin and rebuilds
 * everything through Init.
 */
using _Game;
using DG.Tweening;
using UnityEngine;

public class GridSpawner : MonoBehaviour
{
    /// <summary>
    /// Position of the newest row: z advances one cell height per row, and x is overwritten for
    /// each object placed.
    /// </summary>
    private Vector3 m_SpawnPosition;

    private Vector3 m_OriginPosition;

    /// <summary>
    /// Row index of m_SpawnPosition.z in cell units; it is stored in each BrickGridData.PositionZ.
    /// </summary>
    private int m_SpawnZ;

    public SnakeSpawnData SnakeSpawn;

    public EnemySpawnData EnemySpawn;

    public GameObject BallPrefab;

    public GameObject SpeedArrowPrefab;

    public EnemySnakeSpawnData EnemySnakeSpawn;

    /// <summary>
    /// Brick rows in the order they were spawned, so PositionZ ascends within one list; rival
    /// placement relies on that to find the first brick row at or past a given row.
    /// </summary>
    private System.Collections.Generic.List<BrickGridData> m_BrickCells;

    /// <summary>
    /// Lanes still free in the row being filled. The list is refilled with 0..RowCellCount-1 for
    /// each row, and every object placed removes its lane so that no two objects share one.
    /// </summary>
    private System.Collections.Generic.List<int> m_CellsHelper;

    private DifficultData m_DifficultData;

    /// <summary>
    /// True only from level start until level finish or game over; it gates the extra rival spawn
    /// in placeUpdatedCallback.
    /// </summary>
    private bool m_SpawnEnemyIfPlayerFirst;

    /// <summary>
    /// z of the last speed arrow; the -999 start lets the first arrow pass the spacing check.
    /// </summary>
    private float m_LastArrowPosZ = -999f;

    [System.Serializable]
    public class SnakeSpawnData
    {
        public Transform Snake;

        public float DeltaPositionSpawn;
    }

    [System.Serializable]
    public class EnemySpawnData
    {
        public GameObject EnemyPrefab;

        /// <summary>
        /// Rows still to go before the next brick row; Update counts it down once per row.
        /// </summary>
        [HideInInspector]
        public int EmptyZoneRowNow;
    }

    [System.Serializable]
    public class EnemySnakeSpawnData
    {
        public GameObject EnemyPrefab;

        public Transform Parent;
    }

    [System.Serializable]
    private class BrickGridData
    {
        public int PositionZ;

        public System.Collections.Generic.List<int> PositionsX;

        public BrickGridData(int i_PositionZ)
        {
            PositionZ = i_PositionZ;
            PositionsX = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Picks a random lane with no brick in this row; if every lane is blocked it falls back to
        /// lane index 2.
        /// </summary>
        public int GetSafeXIndex()
        {
            System.Collections.Generic.List<int> freeColumns = new System.Collections.Generic.List<int>();
            for (int i = 0; i < GameConfiguration.Instance.Grid.RowCellCount; i++)
            {
                bool isFree = true;
                foreach (int brickX in PositionsX)
                {
                    if (brickX == i)
                    {
                        isFree = false;
                        break;
                    }
                }

                if (isFree)
                {
                    freeColumns.Add(i);
                }
            }

            if (freeColumns.Count > 0)
            {
                return freeColumns[UnityEngine.Random.Range(0, freeColumns.Count)];
            }

            return 2;
        }
    }

    private void Start()
    {
        m_SpawnEnemyIfPlayerFirst = false;
        // Init runs before the subscriptions, so the first layout and rivals come from the level
        // data present at Start.
        Init();
        MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
        GameConfiguration.Instance.LevelData.LevelStartListeners += levelStartCallback;
        GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
        PlaceTableData.UpdatedListeners += placeUpdatedCallback;
        MKGameDataManager.Instance.GameRestartListeners += restartGameCallback;
    }

    private void OnDestroy()
    {
        MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
        GameConfiguration.Instance.LevelData.LevelStartListeners -= levelStartCallback;
        GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
        PlaceTableData.UpdatedListeners -= placeUpdatedCallback;
        MKGameDataManager.Instance.GameRestartListeners -= restartGameCallback;
    }

    public void Init()
    {
        m_CellsHelper = new System.Collections.Generic.List<int>();
        transform.RemoveAllChild();
        m_OriginPosition = transform.position;
        m_SpawnPosition = transform.position;
        spawnFirstBoxes();
        // The first rivals are spawned without StartMove, unlike those spawned after a level
        // finish.
        spawnEnemySnakes(0f, i_StartMove: false);
    }

    private void Update()
    {
        // At most one row is added per call. A row is added only while it is less than
        // DeltaPositionSpawn ahead of the tracked snake and more than 4 units short of the level
        // end (DistanceNow past the player's origin). Example: snake at z 10, delta 30, origin 0
        // and DistanceNow 100 allow rows while z stays below 40.
        if (!(m_SpawnPosition.z < SnakeSpawn.Snake.position.z + SnakeSpawn.DeltaPositionSpawn) || !(m_SpawnPosition.z < GameConfiguration.Instance.LevelData.DistanceNow +
                                                                                                 PlayerSnake.PlayerOriginPosition.z - 4f))
        {
            return;
        }

        // The row advances before spawning, so each new row lies one cell height past the previous
        // one.
        m_SpawnPosition.z += GameConfiguration.Instance.Grid.CellSize.y;
        m_SpawnZ++;
        EnemySpawn.EmptyZoneRowNow--;
        // When the countdown reaches zero, this row gets bricks and a new gap length is drawn; the
        // rows in between get only arrows, balls and coins.
        if (EnemySpawn.EmptyZoneRowNow <= 0)
        {
            EnemySpawn.EmptyZoneRowNow = m_DifficultData.GetEmptyZone();
            int brickCount = m_DifficultData.GetBrickCount();
            // Bricks claim their lanes first, then arrow, ball and coin draw from what is left,
            // each gated by its own chance value.
            initCellsHelper();
            if (brickCount > 0)
            {
                addBrick(brickCount);
            }

            if (m_DifficultData.SpeedArrowChance.Value)
            {
                addSpeedArrow();
            }

            if (m_DifficultData.PickupChance.Value)
            {
                addBall();
            }

            if (m_DifficultData.CoinChance.Value)
            {
                addCoin();
            }
        }
        else
        {
            initCellsHelper();
            if (m_DifficultData.SpeedArrowChance.Value)
            {
                addSpeedArrow();
            }

            if (m_DifficultData.PickupChance.Value)
            {
                addBall();
            }

            if (m_DifficultData.CoinChance.Value)
            {
                addCoin();
            }
        }
    }

    private void initCellsHelper()
    {
        m_CellsHelper.Clear();
        for (int i = 0; i < GameConfiguration.Instance.Grid.RowCellCount; i++)
        {
            m_CellsHelper.Add(i);
        }
    }

    private void addBall()
    {
        // Nothing spawns when every lane in the row is taken; pooled balls keep the prefab's
        // height.
        if (m_CellsHelper.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[index]);
            GameObject ballInstance = MKObjectPool.Instance.GetObjectForType(BallPrefab, transform);
            ballInstance.transform.position = new Vector3(m_SpawnPosition.x, BallPrefab.transform.position.y, m_SpawnPosition.z);
            ballInstance.SetActive(true);
            m_CellsHelper.RemoveAt(index);
        }
    }

    private void addCoin()
    {
        if (m_CellsHelper.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[index]);
            GameObject coinInstance = MKObjectPool.Instance.GetObjectForType(GameConfiguration.Instance.Coin.CoinPrefab, transform);
            coinInstance.transform.position = new Vector3(m_SpawnPosition.x, GameConfiguration.Instance.Coin.CoinPrefab.transform.position.y, m_SpawnPosition.z);
            coinInstance.SetActive(true);
            m_CellsHelper.RemoveAt(index);
        }
    }

    private void addBrick(int i_BrickCount)
    {
        BrickGridData brickGridData = new BrickGridData(m_SpawnZ);
        // Places up to i_BrickCount bricks in distinct random lanes, dropping any beyond the free
        // lanes; the row is recorded even when some bricks did not fit.
        while (i_BrickCount > 0)
        {
            i_BrickCount--;
            if (m_CellsHelper.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, m_CellsHelper.Count);
                m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[index]);
                GameObject enemyInstance = MKObjectPool.Instance.GetObjectForType(EnemySpawn.EnemyPrefab, transform);
                enemyInstance.transform.position = m_SpawnPosition;
                enemyInstance.SetActive(true);
                EnemyBox enemyBox = enemyInstance.GetComponent<EnemyBox>();
                // The brick receives its lane index, and the same index is logged so rivals can
                // avoid that lane.
                enemyBox.Init(m_CellsHelper[index]);
                brickGridData.PositionsX.Add(m_CellsHelper[index]);
                m_CellsHelper.RemoveAt(index);
            }
        }

        m_BrickCells.Add(brickGridData);
    }

    private void addSpeedArrow()
    {
        // An arrow needs a free lane and more than 1.25 cell heights from the last arrow. With
        // cell height 2 the limit is 2.5, so a neighbouring row 2 away is rejected and a row 4
        // away passes, which means arrows never sit in consecutive rows.
        if (m_CellsHelper.Count > 0 && Mathf.Abs(m_LastArrowPosZ - m_SpawnPosition.z) > GameConfiguration.Instance.Grid.CellSize.y * 1.25f)
        {
            int index = UnityEngine.Random.Range(0, m_CellsHelper.Count);
            m_SpawnPosition.x = GameConfiguration.Instance.Grid.GetPosX(m_CellsHelper[index]);
            // Unlike balls, coins and bricks, arrows are instantiated rather than taken from the
            // pool.
            Instantiate(SpeedArrowPrefab, new Vector3(m_SpawnPosition.x, SpeedArrowPrefab.transform.position.y, m_SpawnPosition.z),
                Quaternion.identity, transform);
            m_LastArrowPosZ = m_SpawnPosition.z;
            m_CellsHelper.RemoveAt(index);
        }
    }

    private void spawnFirstBoxes()
    {
        // Snaps the start to the grid: z 7.4 with cell height 2 rounds to row 4 at z 8.
        m_SpawnZ = Mathf.RoundToInt(m_SpawnPosition.z / GameConfiguration.Instance.Grid.CellSize.y);
        m_SpawnPosition.z = m_SpawnZ * GameConfiguration.Instance.Grid.CellSize.y;
        float deltaPositionSpawn = SnakeSpawn.DeltaPositionSpawn;
        // The huge delta lifts the snake-distance limit, so the 30 Update calls below pre-build up
        // to 30 rows, still capped by the level end; the real value is restored afterwards.
        SnakeSpawn.DeltaPositionSpawn = 9999f;
        m_BrickCells = new System.Collections.Generic.List<BrickGridData>();
        // Difficulty is re-read here so that a new level's settings apply to its rows and its
        // first gap.
        m_DifficultData = GameConfiguration.Instance.LevelData.DifficultData;
        EnemySpawn.EmptyZoneRowNow = m_DifficultData.GetEmptyZone();
        for (int i = 0; i < 30; i++)
        {
            Update();
        }

        SnakeSpawn.DeltaPositionSpawn = deltaPositionSpawn;
    }

    private void spawnEnemySnakes(float i_DeltaZPos, bool i_StartMove)
    {
        Vector3 playerOriginPosition = PlayerSnake.PlayerOriginPosition;
        // Rivals spread from the player's origin plus SpawnStart to an end at SpawnMaxToFinish of
        // the level length, then pulled back as described below and shifted into world z by the
        // origin.
        float endZ = GameConfiguration.Instance.LevelData.DistanceNow * GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.SpawnMaxToFinish;
        float velocity = GameConfiguration.Instance.LevelData.GetVelocity(GameConfiguration.Instance.LevelData.DistanceNow * 0.5f);
        // timeToEnd is the time to cover endZ at the velocity sampled halfway through the level; the
        // end point is then pulled back by the distance a rival covers in that time scaled by
        // VelocityZKof.
        float timeToEnd = endZ / velocity;
        // Velocity cancels out, so endZ becomes endZ * (1 - VelocityZKof): a level of 100 with
        // SpawnMaxToFinish 0.8 and VelocityZKof 0.25 gives 80 - 20 = 60.
        endZ -= timeToEnd * velocity * GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;
        endZ += playerOriginPosition.z;
        playerOriginPosition.z += GameConfiguration.Instance.LevelEnemy.SpawnStart.Value;
        int enemyCount = Mathf.RoundToInt(GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.Count.Value);
        for (int i = 0; i < enemyCount; i++)
        {
            // Rival i sits at fraction i/(count-1) between start and end, then is shifted by
            // i_DeltaZPos and snapped to a row; a lone rival goes to the end. Example: 3 rivals
            // from z 10 to 60 give 10, 35 and 60 before snapping.
            int rowZ = Mathf.RoundToInt(
                (Mathf.Lerp(playerOriginPosition.z, endZ, (enemyCount > 1) ? (float)i / (enemyCount - 1) : 1f) + i_DeltaZPos)
                / GameConfiguration.Instance.Grid.CellSize.y);
            BrickGridData brickGridData = null;
            // Takes the first brick row at or past the rival's row and picks a lane free in it;
            // with no such row, any lane is used.
            foreach (BrickGridData bricksCell in m_BrickCells)
            {
                if (bricksCell.PositionZ >= rowZ)
                {
                    brickGridData = bricksCell;
                    break;
                }
            }

            GameObject enemySnake = Instantiate(EnemySnakeSpawn.EnemyPrefab,
                new Vector3((brickGridData == null)
                        ? GameConfiguration.Instance.Grid.GetPosX(
                            UnityEngine.Random.Range(0, GameConfiguration.Instance.Grid.RowCellCount))
                        : GameConfiguration.Instance.Grid.GetPosX(brickGridData.GetSafeXIndex()),
                    playerOriginPosition.y, rowZ * GameConfiguration.Instance.Grid.CellSize.y),
                Quaternion.identity, EnemySnakeSpawn.Parent);
            if (i_StartMove)
            {
                enemySnake.GetComponent<Snake>().StartMove();
            }
        }
    }

    private System.Collections.IEnumerator levelFinishCallbackCoroutine()
    {
        // With spawn z at float.MaxValue, Update's first check fails and no rows are added until
        // the next frame. At that point the grid restarts FreeDistance ahead of the player, offset
        // by the spawner's own z.
        m_SpawnPosition.z = float.MaxValue;
        yield return null;
        m_SpawnPosition.z = PlayerSnake.PlayerPosition.z + GameConfiguration.Instance.NewLevelData.FreeDistance +
                            transform.position.z;
        spawnFirstBoxes();
        // With the player past the origin this time is negative, so the negated shift below moves
        // rivals forward. Example: player 50 past origin, Velocity.Min 10, VelocityZKof 0.5 and
        // EnemySpawnDistanceKof 1 give -5 s and a shift of 1*5*10*0.5 = 25.
        float timeToOrigin = (PlayerSnake.PlayerOriginPosition.z - PlayerSnake.PlayerPosition.z) / GameConfiguration.Instance.LevelData.DifficultData.Velocity.Min;
        spawnEnemySnakes(GameConfiguration.Instance.NewLevelData.EnemySpawnDistanceKof * -timeToOrigin *
                         GameConfiguration.Instance.LevelData.DifficultData.Velocity.Min *
                         GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof, i_StartMove: true);
    }

    private void gameOverCallback(bool i_IsWin)
    {
        m_SpawnEnemyIfPlayerFirst = false;
    }

    private void levelStartCallback()
    {
        // Only level start enables the extra rival spawn; game over and level finish turn it off.
        m_SpawnEnemyIfPlayerFirst = true;
    }

    private void levelFinishCallback()
    {
        m_SpawnEnemyIfPlayerFirst = false;
        StartCoroutine(levelFinishCallbackCoroutine());
    }

    /// <summary>
    /// Adds one rival SpawnNewBotDistance ahead of the player, but only when the player is in place
    /// 0 and has not finished, and every unfinished enemy trails by at least |SpawnNewBotDistance|
    /// + 4. With a distance of 20, an enemy only 23 behind cancels the spawn.
    /// </summary>
    private void placeUpdatedCallback(System.Collections.Generic.List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
    {
        if (!m_SpawnEnemyIfPlayerFirst)
        {
            return;
        }

        PlaceTableData.PlaceInfoData playerPlaceInfo = GameConfiguration.Instance.PlaceTableData.GetPlayerPlaceInfo();
        if (playerPlaceInfo.Place != 0 || playerPlaceInfo.IsFinished)
        {
            return;
        }

        foreach (PlaceTableData.PlaceInfoData placeInfo in i_PlaceInfos)
        {
            if (placeInfo.Snake.TypeSnake != Snake.SnakeType.Enemy || placeInfo.IsFinished)
            {
                continue;
            }

            if (Mathf.Abs(GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpawnNewBotDistance) + 4f >
                PlayerSnake.PlayerPosition.z - placeInfo.Snake.transform.position.z)
            {
                return;
            }
        }

        Vector3 playerPosition = PlayerSnake.PlayerPosition;
        playerPosition.z += GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpawnNewBotDistance;
        // The target is snapped to a row, and the brick lookup and lane choice then follow
        // spawnEnemySnakes.
        int rowZ = Mathf.RoundToInt(playerPosition.z / GameConfiguration.Instance.Grid.CellSize.y);
        playerPosition.z = rowZ * GameConfiguration.Instance.Grid.CellSize.y;
        BrickGridData brickGridData = null;
        foreach (BrickGridData bricksCell in m_BrickCells)
        {
            if (bricksCell.PositionZ >= rowZ)
            {
                brickGridData = bricksCell;
                break;
            }
        }

        Snake enemySnake = Instantiate(EnemySnakeSpawn.EnemyPrefab,
            new Vector3((brickGridData == null)
                    ? GameConfiguration.Instance.Grid.GetPosX(
                        UnityEngine.Random.Range(0, GameConfiguration.Instance.Grid.RowCellCount))
                    : GameConfiguration.Instance.Grid.GetPosX(brickGridData.GetSafeXIndex()), playerPosition.y,
                rowZ * GameConfiguration.Instance.Grid.CellSize.y), Quaternion.identity, EnemySnakeSpawn.Parent)
            .GetComponent<Snake>();
        enemySnake.StartMove();
    }

    private void restartGameCallback()
    {
        // The spawner is moved back to the position Init first recorded, so the rebuilt rows and
        // rivals start from the original origin.
        transform.position = m_OriginPosition;
        Init();
    }
}
