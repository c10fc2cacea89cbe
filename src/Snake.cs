/*
 * Runs one snake: a chain of ball objects whose head advances along z at the level speed, while
 * each ball places itself from its slot index through the shared movement object. Snakes react to
 * static events raised by balls, pickups, speed arrows and the place table. Every snake subscribes
 * to the same static events, so the ball, pickup, arrow and place handlers first check that the
 * reporting ball or collider belongs to this snake. Hits, eating and pickups add or remove balls,
 * re-index the rest and move the trail to the tail, and a snake left with no balls dies. start()
 * builds the movement, immunity and speed helpers before subscribing, so no callback runs without
 * them.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Snake : MonoBehaviour
{
	public enum SnakeType
	{
		Base,
		Player,
		Enemy
	}

	public delegate void BoostActivatedListener(Snake i_Snake);

	public delegate void BoostStopListener(Snake i_Snake);

	public delegate void SnakeDieListener(Snake i_Snake);

	public delegate void SnakeEatSnakeListener(Snake i_SnakeA, Snake i_SnakeB);

	public delegate void SnakeFinishListener(Snake i_Snake);

	public delegate void SnakeSpawnListener(Snake i_Snake);

	/// <summary>
	/// Holds the snake's speed multipliers: Kof, and a boost factor that stays raised for the
	/// configured boost time after InitNewBoost, then holds through a further 0.3 s wind-down
	/// before returning to 1.
	/// </summary>
	public class VelocityZData
	{
		public class BoostData
		{
			public float BoostKof;
			public float BoostTimeNow;
		}

		private const float k_BoostOffTime = 0.3f;

		[HideInInspector]
		public float Kof;

		public BoostData Boost;

		private float m_BoostOffTimeNow;

		private Snake m_Snake;

		public void Init(Snake i_Snake)
		{
			m_Snake = i_Snake;
			Boost = new BoostData();
			Boost.BoostKof = 1f;
		}

		/// <summary>
		/// Resetting the wind-down counter here lets a new arrow renew a boost even while the
		/// previous one is winding down.
		/// </summary>
		public void InitNewBoost()
		{
			m_BoostOffTimeNow = 0f;
			Boost.BoostKof = GameConfiguration.Instance.SpeedArrow.Boost;
			Boost.BoostTimeNow = GameConfiguration.Instance.SpeedArrow.TimeBoost;
		}

		public void Update()
		{
			Boost.BoostTimeNow -= Time.deltaTime;
			if (Boost.BoostTimeNow < 0f)
			{
				// The multiplier goes back to 1 one frame after the stop event, and stays there on
				// every later frame.
				if (m_BoostOffTimeNow > k_BoostOffTime)
				{
					Boost.BoostKof = 1f;
					return;
				}
				m_BoostOffTimeNow += Time.deltaTime;
				Mathf.Lerp(GameConfiguration.Instance.SpeedArrow.Boost, 1f, m_BoostOffTimeNow / k_BoostOffTime);
				// True only on the frame the counter first passes the limit, since later frames
				// return early above, so the stop event fires once per expiry.
				if (m_BoostOffTimeNow > k_BoostOffTime)
				{
					BoostStopListeners(m_Snake);
				}
			}
		}
	}

	[System.Serializable]
	public class TextData
	{
		public TextMeshPro BallCount;

		public TextMeshPro Name;

		public TextMeshPro Place;
	}

	/// <summary>
	/// Tracks immunity after SetImmunity: for the configured time, visibility toggles every
	/// TimeBlink seconds. When the time runs out, immunity ends and the snake is forced visible, so
	/// it never stays hidden.
	/// </summary>
	protected class ImmunityData
	{
		private bool m_IsImmunity;

		private float m_ImmunityTimeNow;

		private float m_TimeBlinkNow;

		private bool m_IsBlink;

		private Snake m_Snake;

		public bool IsImmunity => m_IsImmunity;

		public ImmunityData(Snake i_Snake)
		{
			m_IsImmunity = false;
			m_Snake = i_Snake;
		}

		public void SetImmunity()
		{
			m_IsImmunity = true;
			m_ImmunityTimeNow = 0f;
			m_TimeBlinkNow = 0f;
			// Blink starts true, so the first toggle hides the snake.
			m_IsBlink = true;
		}

		public void Update()
		{
			if (m_IsImmunity)
			{
				m_ImmunityTimeNow += Time.deltaTime;
				if (m_ImmunityTimeNow > GameConfiguration.Instance.Snake.Immunity.Time)
				{
					m_IsImmunity = false;
					m_Snake.SetVisable(i_Value: true);
					return;
				}
				m_TimeBlinkNow += Time.deltaTime;
				if (m_TimeBlinkNow > GameConfiguration.Instance.Snake.Immunity.TimeBlink)
				{
					m_TimeBlinkNow = 0f;
					m_IsBlink = !m_IsBlink;
					m_Snake.SetVisable(m_IsBlink);
				}
			}
		}
	}

	/// <summary>
	/// Per-snake speed factor used in update(); starting at 1 leaves the level speed unchanged.
	/// </summary>
	protected class RandomVelocityData
	{
		public float Kof;

		public RandomVelocityData()
		{
			Kof = 1f;
		}
	}

	public List<SnakeBall> SnakeBalls;

	public GameObject SnakeBallPrefab;

	public VelocityZData VelocityZ;

	public TextData Text;

	protected SnakeTrail m_SnakeTrail;

	protected bool m_IsMove;

	protected int m_ColorIndex;

	protected string m_Name;

	private string m_placeTextSuffix = "th";

	/// <summary>
	/// Set once the head touches the finish; from then on, update() drops the Kof and boost
	/// multipliers. StartMove clears it.
	/// </summary>
	private bool m_IsFinished;

	protected ImmunityData m_ImmunityData;

	protected RandomVelocityData m_RandomVelocity;

	protected MovementBase m_Movement;

	/// <summary>
	/// All snake events are static and start with an empty delegate, so raising them needs no null
	/// check, and every listener hears every snake.
	/// </summary>
	public static event SnakeEatSnakeListener SnakeEatSnakeListeners = delegate
	{
	};

	public static event BoostActivatedListener BoostActivatedListeners = delegate
	{
	};

	public static event BoostStopListener BoostStopListeners = delegate
	{
	};

	public static event SnakeSpawnListener SnakeSpawnListeners = delegate
	{
	};

	public static event SnakeDieListener SnakeDieListeners = delegate
	{
	};

	public static event SnakeFinishListener SnakeFinishListeners = delegate
	{
	};

	public virtual SnakeType TypeSnake => SnakeType.Base;

	public int BallCount => SnakeBalls.Count;

	public int ColorIndex => m_ColorIndex;

	/// <summary>
	/// The setter also writes the name into its label, so Text.Name must be assigned before it is
	/// used.
	/// </summary>
	public string Name
	{
		get
		{
			return m_Name;
		}
		set
		{
			m_Name = value;
			Text.Name.text = m_Name;
		}
	}

	public bool IsImmunite => m_ImmunityData.IsImmunity;

	/// <summary>
	/// Level speed for the player's distance from its origin, scaled by Kof and the boost. Unlike
	/// the step in update(), it leaves out the random factor and ignores the finished state.
	/// </summary>
	public float VelocityNow => GameConfiguration.Instance.LevelData.GetVelocity(PlayerSnake.PlayerPosition.z - PlayerSnake.PlayerOriginPosition.z) * VelocityZ.Kof * VelocityZ.Boost.BoostKof;

	private void Start()
	{
		start();
	}

	protected virtual void start()
	{
		// A new container, named after the snake and placed at its position, becomes the snake's
		// parent; the tail balls are moved into it below.
		GameObject parent = new GameObject(name);
		parent.transform.parent = transform.parent;
		parent.transform.position = transform.position;
		transform.parent = parent.transform;
		m_Movement = GameConfiguration.Instance.Snake.Movement.CreateMovement(this);
		m_ImmunityData = new ImmunityData(this);
		m_RandomVelocity = new RandomVelocityData();
		foreach (SnakeBall snakeBall in SnakeBalls)
		{
			snakeBall.Snake = this;
		}
		// Balls from index 1 become siblings of the snake under the container, each BallDeltaZPos
		// behind the previous one in z. For example, with the head at z 10 and a gap of 0.5, balls
		// 1 and 2 go to 9.5 and 9.
		for (int i = 1; i < SnakeBalls.Count; i++)
		{
			SnakeBalls[i].transform.parent = transform.parent;
			SnakeBalls[i].transform.position = new Vector3(SnakeBalls[i].transform.position.x, SnakeBalls[i].transform.position.y, SnakeBalls[i - 1].transform.position.z - GameConfiguration.Instance.Snake.BallDeltaZPos);
			SnakeBalls[i].IsFirstBall = false;
		}
		SnakeBalls[0].IsFirstBall = true;
		// The player takes the player color; other snakes draw a new palette index from the color
		// config.
		m_ColorIndex = (TypeSnake == SnakeType.Player) ? GameConfiguration.Instance.Color.GetPlayerColor() : GameConfiguration.Instance.Color.GetNewSnakeColorIndex();
		for (int j = 0; j < SnakeBalls.Count; j++)
		{
			SnakeBalls[j].MeshColor.SetColor(GameConfiguration.Instance.Color.SnakeColors[m_ColorIndex]);
			SnakeBalls[j].InitIndex(j, m_Movement);
		}
		// VelocityZ is replaced here, so any earlier value is discarded; Kof is set back to 1
		// after the trail is built.
		VelocityZ = new VelocityZData();
		VelocityZ.Init(this);
		ballCountUpdated();
		// The trail is attached to the last ball, the tail, at zero local offset.
		m_SnakeTrail = Instantiate(GameConfiguration.Instance.Snake.TrailPrefab).GetComponent<SnakeTrail>();
		m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
		m_SnakeTrail.transform.localPosition = Vector3.zero;
		m_SnakeTrail.Init(this);
		VelocityZ.Kof = 1f;
		snakeSpawned();
		// Labels the place from the table's current data at once, rather than waiting for the
		// first update event.
		placeUpdatedCallback(GameConfiguration.Instance.PlaceTableData.PlaceInfos);
		// These subscriptions last until onDestroy removes the same set.
		MKGameDataManager.Instance.GameStartListeners += gameStartCallback;
		MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
		SnakeBall.SnakeBallHitListeners += snakeBallHitCallback;
		SnakeBall.SnakeBallFinishListeners += snakeBallFinishCallback;
		SnakeBall.SnakeHitSnakeListeners += snakeHitSnakeCallback;
		BallCollectable.BallPickupListeners += ballPickupCallback;
		SpeedArrow.SpeedActivateListeners += speedActivateCallback;
		PlaceTableData.UpdatedListeners += placeUpdatedCallback;
		GameConfiguration.Instance.LevelData.LevelStartListeners += levelStartCallback;
	}

	private void OnDestroy()
	{
		onDestroy();
	}

	protected virtual void onDestroy()
	{
		MKGameDataManager.Instance.GameStartListeners -= gameStartCallback;
		MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
		SnakeBall.SnakeBallHitListeners -= snakeBallHitCallback;
		SnakeBall.SnakeBallFinishListeners -= snakeBallFinishCallback;
		SnakeBall.SnakeHitSnakeListeners -= snakeHitSnakeCallback;
		BallCollectable.BallPickupListeners -= ballPickupCallback;
		SpeedArrow.SpeedActivateListeners -= speedActivateCallback;
		PlaceTableData.UpdatedListeners -= placeUpdatedCallback;
		GameConfiguration.Instance.LevelData.LevelStartListeners -= levelStartCallback;
	}

	protected void snakeSpawned()
	{
		SnakeSpawnListeners(this);
	}

	private void Update()
	{
		update();
	}

	protected virtual void update()
	{
		// Nothing moves until StartMove, which the level start triggers.
		if (!m_IsMove)
		{
			return;
		}
		m_ImmunityData.Update();
		// The head advances only while the first ball is not easing to a new index, so a snake
		// that just lost its head pauses until the new head has settled.
		if (SnakeBalls.Count > 0 && !SnakeBalls[0].IsIndexMove)
		{
			// deltaZ is level speed times the random factor times frame time, then times Kof and
			// the boost unless finished. For example, speed 10, factors of 1 and a 1.5 boost over
			// 0.02 s give 0.3.
			float deltaZ = GameConfiguration.Instance.LevelData.GetVelocity(PlayerSnake.PlayerPosition.z - PlayerSnake.PlayerOriginPosition.z) * m_RandomVelocity.Kof * Time.deltaTime;
			VelocityZ.Update();
			if (!m_IsFinished)
			{
				deltaZ *= VelocityZ.Kof * VelocityZ.Boost.BoostKof;
			}
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + deltaZ);
			// The movement is told after the head moves; then every ball, head included, re-places
			// itself.
			m_Movement.SnakeUpdated();
		}
		foreach (SnakeBall snakeBall in SnakeBalls)
		{
			snakeBall.UpdateMove();
		}
	}

	/// <summary>
	/// Removes the ball at i_Index, pulls the following balls forward one slot, keeps the trail on
	/// the new tail, and kills the snake when no balls remain.
	/// </summary>
	public void RemoveBall(int i_Index, bool i_PlaySound = true)
	{
		if (SnakeBalls.Count <= 0)
		{
			return;
		}
		// The trail is parked on the snake first, because the tail ball may be the one destroyed
		// and would take its child trail with it.
		m_SnakeTrail.transform.parent = transform;
		SnakeBalls[i_Index].RemoveFromSnake(GameConfiguration.Instance.Color.SnakeColors[ColorIndex], i_PlaySound);
		SnakeBalls.RemoveAt(i_Index);
		if (SnakeBalls.Count > 0)
		{
			float time = GameConfiguration.Instance.Snake.BallMoveEatTime;
			// Losing the head gives the new head the time needed to cover one gap at current
			// speed; for example, a gap of 0.5 at speed 5 gives 0.1 s. Other removals use
			// BallMoveEatTime.
			if (i_Index == 0)
			{
				SnakeBalls[0].IsFirstBall = true;
				time = GameConfiguration.Instance.Snake.BallDeltaZPos / VelocityNow;
			}
			for (int j = i_Index; j < SnakeBalls.Count; j++)
			{
				SnakeBalls[j].SetIndex(j, time);
			}
			m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
			m_SnakeTrail.transform.localPosition = Vector3.zero;
			m_SnakeTrail.transform.localScale = Vector3.one;
		}
		// The death event fires before the count label is updated.
		if (SnakeBalls.Count == 0)
		{
			snakeDie();
		}
		ballCountUpdated();
	}

	/// <summary>
	/// The length limit is tested once on entry; after that, each requested ball is appended at the
	/// tail in turn.
	/// </summary>
	public void AddBalls(int i_Value)
	{
		if (SnakeBalls.Count >= GameConfiguration.Instance.Snake.BallSize.MaxBallsLength)
		{
			return;
		}
		while (i_Value > 0)
		{
			i_Value--;
			// An empty snake gets its ball at the snake's position, as the snake's child.
			// Otherwise the ball goes BallDeltaZPos behind the tail, under the container like the
			// other tail balls.
			GameObject ballObject = (SnakeBalls.Count <= 0) ? Instantiate(SnakeBallPrefab, transform.position, Quaternion.identity, transform) : Instantiate(SnakeBallPrefab, new Vector3(SnakeBalls[SnakeBalls.Count - 1].transform.position.x, SnakeBalls[SnakeBalls.Count - 1].transform.position.y, SnakeBalls[SnakeBalls.Count - 1].transform.position.z - GameConfiguration.Instance.Snake.BallDeltaZPos), Quaternion.identity, transform.parent);
			SnakeBall snakeBall = ballObject.GetComponent<SnakeBall>();
			snakeBall.Snake = this;
			snakeBall.IsFirstBall = SnakeBalls.Count == 0;
			SnakeBalls.Add(snakeBall);
			snakeBall.InitIndex(SnakeBalls.Count - 1, m_Movement);
			// The trail moves to the newest tail after each addition.
			m_SnakeTrail.transform.parent = SnakeBalls[SnakeBalls.Count - 1].transform;
			m_SnakeTrail.transform.localPosition = Vector3.zero;
			m_SnakeTrail.transform.localScale = Vector3.one;
			snakeBall.MeshColor.SetColor(GameConfiguration.Instance.Color.SnakeColors[m_ColorIndex]);
		}
		ballCountUpdated();
	}

	public void SetVisable(bool i_Value)
	{
		foreach (SnakeBall snakeBall in SnakeBalls)
		{
			snakeBall.SetVisable(i_Value);
		}
		Text.BallCount.gameObject.SetActive(i_Value);
		Text.Name.gameObject.SetActive(i_Value);
		Text.Place.gameObject.SetActive(i_Value);
		m_SnakeTrail.TrailRenderer.gameObject.SetActive(i_Value);
	}

	public void StartMove()
	{
		m_IsMove = true;
		m_IsFinished = false;
	}

	/// <summary>
	/// Raises the death event, then deactivates the object; deactivation does not run OnDestroy, so
	/// the subscriptions remain.
	/// </summary>
	protected virtual void snakeDie()
	{
		SnakeDieListeners(this);
		gameObject.SetActive(false);
	}

	protected virtual void ballCountUpdated()
	{
		Text.BallCount.text = $"{SnakeBalls.Count}";
	}

	protected virtual void snakeFinished()
	{
		SnakeFinishListeners(this);
		m_IsFinished = true;
	}

	protected virtual void levelStartCallback()
	{
		StartMove();
	}

	protected virtual void gameStartCallback()
	{
	}

	protected virtual void gameOverCallback(bool i_IsGameWin)
	{
	}

	/// <summary>
	/// Every snake runs this on every enemy hit, so it acts only when the ball is this snake's
	/// head.
	/// </summary>
	private void snakeBallHitCallback(SnakeBall i_SnakeBall, Collider i_Collider)
	{
		if (SnakeBalls.Count <= 0)
		{
			return;
		}
		if (SnakeBalls[0].gameObject.GetInstanceID() != i_SnakeBall.gameObject.GetInstanceID())
		{
			return;
		}
		EnemyBox enemyBox = i_Collider.gameObject.GetComponent<EnemyBox>();
		// A box of the snake's own color lets the head pass. Anything else costs the head ball and
		// hits the box, unless the snake is immune or is the player in god mode.
		if (enemyBox == null || enemyBox.ColorIndex != ColorIndex)
		{
			if ((TypeSnake != SnakeType.Player || !GameConfiguration.Instance.GodMod) && !IsImmunite)
			{
				RemoveBall(0);
				if (enemyBox != null)
				{
					enemyBox.Hit();
				}
				ballCountUpdated();
			}
		}
	}

	/// <summary>
	/// The collider is whichever ball touched the pickup, and only the snake that owns it acts. A
	/// matching color grows the snake by one, but the pickup is finished either way.
	/// </summary>
	private void ballPickupCallback(BallCollectable i_BallCollectable, Collider i_Collider)
	{
		if (SnakeBalls.Count <= 0)
		{
			return;
		}
		GameObject colliderObject = i_Collider.gameObject;
		bool isOwnBall = false;
		foreach (SnakeBall snakeBall in SnakeBalls)
		{
			if (snakeBall.gameObject.GetInstanceID() == colliderObject.GetInstanceID())
			{
				isOwnBall = true;
				break;
			}
		}
		if (isOwnBall)
		{
			if (i_BallCollectable.ColorIndex == ColorIndex)
			{
				AddBalls(1);
			}
			i_BallCollectable.PickupFinish();
		}
	}

	/// <summary>
	/// Only the head reaching the finish marks the snake finished.
	/// </summary>
	private void snakeBallFinishCallback(SnakeBall i_SnakeBall)
	{
		if (SnakeBalls.Count > 0 && SnakeBalls[0].gameObject.GetInstanceID() == i_SnakeBall.gameObject.GetInstanceID())
		{
			snakeFinished();
		}
	}

	/// <summary>
	/// Acts only when A is this snake's head, B's snake is not immune, and the eat rule allows it.
	/// </summary>
	private void snakeHitSnakeCallback(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB)
	{
		if (!i_SnakeBallA.IsFirstBall || i_SnakeBallA.Snake.gameObject.GetInstanceID() != gameObject.GetInstanceID() || i_SnakeBallB.Snake.IsImmunite || !GameConfiguration.Instance.Snake.Eat.IsCanEat(i_SnakeBallA, i_SnakeBallB))
		{
			return;
		}
		int ballIndex = -1;
		for (int i = 0; i < i_SnakeBallB.Snake.SnakeBalls.Count; i++)
		{
			if (i_SnakeBallB.gameObject.GetInstanceID() == i_SnakeBallB.Snake.SnakeBalls[i].gameObject.GetInstanceID())
			{
				ballIndex = i;
				break;
			}
		}
		// The eater grows by one and the victim loses the touched ball. If that empties the
		// victim, its death event fires inside RemoveBall before the eat event here.
		if (ballIndex >= 0)
		{
			AddBalls(1);
			i_SnakeBallB.Snake.RemoveBall(ballIndex);
			if (i_SnakeBallB.Snake.BallCount == 0)
			{
				SnakeEatSnakeListeners(this, i_SnakeBallB.Snake);
			}
		}
	}

	/// <summary>
	/// Only a head touching the arrow starts a boost; it plays the sound, restarts the boost timers
	/// and raises the boost event.
	/// </summary>
	private void speedActivateCallback(SpeedArrow i_SpeedArrow, Collider i_Collider)
	{
		if (SnakeBalls.Count > 0)
		{
			GameObject colliderObject = i_Collider.gameObject;
			if (SnakeBalls[0].gameObject.GetInstanceID() != colliderObject.GetInstanceID())
			{
				return;
			}
			MKAudioManager.Instance.PlaySound("SpeedPickup", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
			VelocityZ.InitNewBoost();
			BoostActivatedListeners(this);
		}
	}

	/// <summary>
	/// Place is zero-based: 0, 1 and 2 become 1st, 2nd and 3rd, and 4, for example, becomes 5th.
	/// </summary>
	protected virtual void placeUpdatedCallback(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
	{
		foreach (PlaceTableData.PlaceInfoData placeInfo in i_PlaceInfos)
		{
			if (placeInfo.Snake.gameObject.GetInstanceID() == gameObject.GetInstanceID())
			{
				m_placeTextSuffix = "th";
				if (placeInfo.Place == 0)
				{
					m_placeTextSuffix = "st";
				}
				if (placeInfo.Place == 1)
				{
					m_placeTextSuffix = "nd";
				}
				if (placeInfo.Place == 2)
				{
					m_placeTextSuffix = "rd";
				}
				Text.Place.text = $"{placeInfo.Place + 1}{m_placeTextSuffix}";
				break;
			}
		}
	}
}
