/*
 * Player-controlled snake that moves sideways under drag or touch input and publishes its
 * position, origin, ball count and speed coefficient in static fields that enemy snakes read. Its
 * forward speed is derived from its ball count. On death it can offer a continue menu. At level
 * finish it moves the origin forward and steps the ball count to 3. A game restart repositions and
 * rebuilds it without destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSnake : Snake
{
	[System.Serializable]
	public class SwipeControllerData
	{
		public float SwipeKof;

		private Vector3 m_OldMousePosition;

		private Transform m_Snake;
		private float m_MaxPos;

		public SwipeControllerData()
		{
		}
		
		public void Init(Transform i_Snake)
		{
			// 99999 marks "no previous sample", so the first frame of a press only records the
			// position and nothing jumps.
			m_OldMousePosition.x = 99999;
			m_Snake = i_Snake;

			m_MaxPos = GameConfiguration.Instance.Grid.GetPosX(GameConfiguration.Instance.Grid.RowCellCount - 1);
		}

		public void Update()
		{
			Vector3 pos = m_Snake.position;

			if (Input.touchCount > 0 || Input.GetMouseButton(0))
			{
				if (m_OldMousePosition.x < 99998)
				{
					float delta = Input.mousePosition.x - m_OldMousePosition.x;
					// E.g. a 108-pixel drag on a 1080-wide screen with SwipeKof 10 moves 1 unit.
					delta = (delta / Screen.width) * SwipeKof;
					pos.x += delta;
				}

				m_OldMousePosition = Input.mousePosition;
			}
			else
				m_OldMousePosition.x = 99999;
			
			// Keeps x within plus or minus the x of the last lane.
			if (Mathf.Abs(pos.x) > m_MaxPos)
				pos.x = pos.x > 0 ? m_MaxPos : -m_MaxPos;

			m_Snake.position = pos;
		}

		public void Clear()
		{
			m_OldMousePosition.x = 99999;
		}
	}

	public SwipeControllerData SwipeController;

	public delegate void BallCountUpdateListener(int i_BallCount);
	/// <summary>
	/// Empty default handler lets ballCountUpdated invoke the event with no subscribers.
	/// </summary>
	static public event BallCountUpdateListener BallCountUpdateListeners = (int a) => { };

	public ContinueMenu ContinueMenu;

	public float LevelFinishBallCountDelay;

	private static int s_BallCount = 0;
	private static Vector3 s_PlayerPosition = Vector3.zero;
    private static Vector3 s_PlayerOrigin = Vector3.zero;

	private static float s_PlayerVelocityKof = 0;

	public PlayerSnake()
	{
	}
	public static int BallCountPlayer
	{
		get
		{
			return s_BallCount;
		}
	}
	public static Vector3 PlayerPosition
	{
		get
		{
			return s_PlayerPosition;
		}
	}
    public static Vector3 PlayerOriginPosition
    {
        get
        {
            return s_PlayerOrigin;
        }
    }
    public static float PlayerVelocityKof
	{
		get
		{
			return s_PlayerVelocityKof;
		}
	}

	public override SnakeType TypeSnake
	{
		get
		{
			return SnakeType.Player;
		}
	}

	private void Awake()
	{
		// Awake sets the statics before Start methods run, so enemies reading them at start see
		// this spawn point.
		s_PlayerPosition = transform.position;
        s_PlayerOrigin = transform.position;

		MKGameDataManager.Instance.GameRestartListeners += gameRestartCallback;
	}

	protected override void start()
	{
		// The integer Random.Range excludes its max, so the snake starts in lane 2 or 3.
		transform.position = new Vector3(GameConfiguration.Instance.Grid.GetPosX(Random.Range(2, 4)), transform.position.y, transform.position.z);

		base.start();
		SwipeController.Init(transform);

		Name = GameConfiguration.Instance.Names.PlayerName;

		VelocityZ.Kof = GameConfiguration.Instance.Snake.PlayerSnakeVelocity.GetVelocity(BallCount);

		ContinueMenu.ContinueListeners += continueCallback;
	}

	protected override void onDestroy()
	{
		base.onDestroy();

		MKGameDataManager.Instance.GameRestartListeners -= gameRestartCallback;
		ContinueMenu.ContinueListeners -= continueCallback;
	}

	protected override void update()
	{
		if (m_IsMove)
			SwipeController.Update();

		base.update();

		s_PlayerVelocityKof = VelocityZ.Kof;
		s_PlayerPosition = transform.position;
	}

	protected override void snakeDie()
	{
		// The continue offer needs the menu to allow it, a rewarded video ready and no game over;
		// movement stops while the menu is shown, and continueCallback resumes play or dies.
		if (ContinueMenu.IsCanShow && Mediator.Instance.IsRewardVideoReady() && !MKGameDataManager.Instance.IsGameOver())
		{
			m_IsMove = false;
			ContinueMenu.Show();
		}
		else
		{
			base.snakeDie();
			MKGameDataManager.Instance.SetGameOver(false);
		}
	}

	protected override void ballCountUpdated()
	{
		// The static count is updated before listeners fire, so they read the new value.
		s_BallCount = SnakeBalls.Count;

		VelocityZ.Kof = GameConfiguration.Instance.Snake.PlayerSnakeVelocity.GetVelocity(BallCount);

		BallCountUpdateListeners(s_BallCount);
		base.ballCountUpdated();
	}

	protected override void snakeFinished()
	{
		base.snakeFinished();

		PlaceTableData.PlaceInfoData placeInfo = GameConfiguration.Instance.PlaceTableData.GetPlayerPlaceInfo();



		// Enemies feed the player's distance from this origin into the level velocity, so moving
		// it forward by FreeDistance resets that distance for the next level.
		s_PlayerOrigin = transform.position;
        s_PlayerOrigin.z += GameConfiguration.Instance.NewLevelData.FreeDistance;

		// Max is read before LevelFinish() and written into Min after it.
		float velocityNow = GameConfiguration.Instance.LevelData.DifficultData.Velocity.Max;

		GameConfiguration.Instance.LevelData.LevelFinish();

		GameConfiguration.Instance.LevelData.DifficultData.Velocity.Min = velocityNow;


		StartCoroutine(setBallCountCoroutine(3, LevelFinishBallCountDelay));
	}

	/// <summary>
	/// Changes one ball per delay until the count matches, e.g. 6 balls with target 3 lose three
	/// over three delays.
	/// </summary>
	private IEnumerator setBallCountCoroutine(int i_FinishBallCount, float i_Delay)
	{
		while (BallCount != i_FinishBallCount)
		{
			if (BallCount > i_FinishBallCount)
				RemoveBall(BallCount - 1);
			else
				AddBalls(1);
			
			yield return new WaitForSeconds(i_Delay);
		}
	}

	private void continueCallback(bool i_IsContinue)
	{
		if (i_IsContinue)
		{
            AddBalls(3);
			m_ImmunityData.SetImmunity();
            SwipeController.Clear();
            m_IsMove = true;
		}
		else
		{
			snakeDie();
		}
	}

	protected override void gameOverCallback(bool i_IsGameWin)
	{
		base.gameOverCallback(i_IsGameWin);
	}

	protected override void gameStartCallback()
	{
		m_IsMove = true;
	}

	private void gameRestartCallback()
	{
		m_ColorIndex = GameConfiguration.Instance.Color.GetPlayerColor();

		transform.localPosition = Vector3.zero;
		// Restart picks a new colour and lane, resets the statics, rebuilds movement and trail,
		// adds three balls and leaves m_IsMove false until gameStartCallback sets it.
		transform.position = new Vector3(GameConfiguration.Instance.Grid.GetPosX(Random.Range(2, 4)), transform.position.y, transform.position.z);

		s_PlayerPosition = transform.position;
        s_PlayerOrigin = transform.position;

		m_Movement = GameConfiguration.Instance.Snake.Movement.CreateMovement(this);
		VelocityZ.Kof = GameConfiguration.Instance.Snake.PlayerSnakeVelocity.GetVelocity(BallCount);

		AddBalls(3);

		gameObject.SetActive(true);
		m_IsMove = false;

		m_SnakeTrail.Init(this);

		snakeSpawned();
	}
}
