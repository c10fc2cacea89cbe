/*
 * Runs a computer-controlled snake that dodges sideways into lanes free of differently coloured
 * boxes and changes its forward speed based on the player's. Trigger enter and exit events keep a
 * list of nearby EnemyBox objects. The first box starts the lane choice, and a box leaving
 * schedules a new choice after a delay based on speed. When the player is ahead at a place update,
 * a catch-up mode begins: update ties this snake's speed to the player's, and setKofCoroutine
 * eases a multiplier between configured values through the one handle m_SetKofCoroutine. Level
 * finish ends that mode, removes balls one at a time and destroys the parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemySnake : Snake
{
	public float VelocityX;

	/// <summary>
	/// Catch-up state: IsWork is cleared on level finish or game over, IsNormalSpeed turns false
	/// once the player pulls ahead, TryWin picks which gap threshold update checks, and Kof
	/// multiplies the player's speed coefficient.
	/// </summary>
	private class Player01SpeedData
	{
		public bool IsWork;
		public bool IsNormalSpeed;
		public float Kof;
		public float SpeedBoostWork;
		public bool TryWin;

		public Player01SpeedData()
		{
			IsWork = true;
			IsNormalSpeed = true;
			TryWin = true;
			Kof = GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;
		}
	}

	private List<EnemyBox> m_Enemies;
	private Tweener m_MoveTween;

	/// <summary>
	/// Lane index the snake stands in or is tweening toward; start replaces the -99 with the grid
	/// index of its spawn x.
	/// </summary>
	private int m_IndexPosNow = -99;

	private Player01SpeedData m_Player01Speed;
	private IEnumerator m_SetKofCoroutine;


    public EnemySnake()
    {
    }
	public override SnakeType TypeSnake
	{
		get
		{
			return SnakeType.Enemy;
		}
	}



	protected override void start()
	{
		m_Player01Speed = new Player01SpeedData();
		// Gap in z past which the enemy eases off; with ChanceToWin it must lead by more than 999,
		// otherwise by more than -1.5, so e.g. enemy z 100 against player z 101 (gap -1) already
		// counts.
		m_Player01Speed.SpeedBoostWork = GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.ChanceToWin.Value ? 999 : -1.5f;
		base.start();
		m_Enemies = new List<EnemyBox>();
		Name = GameConfiguration.Instance.Names.GetNewName();
		VelocityZ.Kof = GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;

		m_IndexPosNow = GameConfiguration.Instance.Grid.GetIndexX(transform.position.x);

		StartCoroutine(setRandomKofCoroutine());

		GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
		MKGameDataManager.Instance.GameRestartListeners += gameRestartCallback;
	}
	protected override void onDestroy()
	{
		base.onDestroy();
		if (m_MoveTween != null)
			m_MoveTween.Kill(false);

		transform.DOKill(false);

		GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
		MKGameDataManager.Instance.GameRestartListeners -= gameRestartCallback;
	}

	protected override void update()
	{
		base.update();

		// In catch-up mode speed follows the player: e.g. player kof 1.2 times multiplier 0.9
		// gives 1.08 every frame.
		if (m_Player01Speed.IsWork && !m_Player01Speed.IsNormalSpeed)
		{
			VelocityZ.Kof = PlayerSnake.PlayerVelocityKof * m_Player01Speed.Kof;

			// Two thresholds keep the modes from flipping each frame: lead past SpeedBoostWork
			// eases back to the difficulty default, and falling more than 3 behind ramps toward
			// SpeedKof again. The running coroutine is stopped first so two ramps never write Kof
			// at once.
			if (m_Player01Speed.TryWin)
			{
				if (transform.position.z - PlayerSnake.PlayerPosition.z > m_Player01Speed.SpeedBoostWork)
				{
					m_Player01Speed.TryWin = false;
					if (m_SetKofCoroutine != null)
						StopCoroutine(m_SetKofCoroutine);

					m_SetKofCoroutine = setKofCoroutine(
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeDelay.Value,
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeToSpeed.Value,
						GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof
						);
					StartCoroutine(m_SetKofCoroutine);
				}
			}
			else
			{
				if (transform.position.z - PlayerSnake.PlayerPosition.z < -3)
				{
					m_Player01Speed.TryWin = true;
					if (m_SetKofCoroutine != null)
						StopCoroutine(m_SetKofCoroutine);

					m_SetKofCoroutine = setKofCoroutine(
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeDelay.Value,
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeToSpeed.Value,
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpeedKof.Value
						);
					StartCoroutine(m_SetKofCoroutine);
				}
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		EnemyBox brick = other.gameObject.GetComponent<EnemyBox>();

		// m_Enemies is null until start runs, so early triggers are ignored.
		if (m_Enemies != null && brick != null)
		{
			m_Enemies.Add(brick);

			// Only the first box starts a lane choice; later boxes just join the list it reads.
			if (m_Enemies.Count == 1)
				StartCoroutine(startAICoroutine());
		}
	}

	private void OnTriggerExit(Collider other)
	{
		EnemyBox brick = other.gameObject.GetComponent<EnemyBox>();

		if (brick != null && brick.gameObject != null && brick.transform != null)
		{
			checkNull();

			bool isRemoved = false;

			// Drops every tracked box within 1 unit in z of the leaving one, i.e. its whole row;
			// a-- revisits the index that shifted down.
			for (int a = 0; a < m_Enemies.Count; a++)
			{
				if (Mathf.Abs(m_Enemies[a].transform.position.z - brick.transform.position.z) < 1)
				{
					isRemoved = true;
					m_Enemies.RemoveAt(a);
					a--;
				}
			}

			// Delay is distance over speed: e.g. DistanceStart 6, Kof 1.5 and level velocity 4
			// wait 1 second. The velocity comes from the player's distance since the origin.
			if (isRemoved && gameObject.activeSelf)
                StartCoroutine(moveToSafePlaceCoroutine(GameConfiguration.Instance.LevelEnemy.MoveWhenBrickOut.DistanceStart.Value / (VelocityZ.Kof * GameConfiguration.Instance.LevelData.GetVelocity(PlayerSnake.PlayerPosition.z - PlayerSnake.PlayerOriginPosition.z)),
															  GameConfiguration.Instance.LevelEnemy.MoveWhenBrickOut.IgnoreSafePlace.Value));
		}
	}

	/// <summary>
	/// Takes the row with the smallest z and marks a lane unsafe when a box of another colour sits
	/// in it. The snake stays put if its lane is safe, unless i_IgnoreSafePlace is set. If no lane
	/// is safe, it retries after three frames. With no tracked boxes every lane counts as safe.
	/// </summary>
	private void moveToSafePlace(bool i_IgnoreSafePlace)
	{
		List<EnemyBox> enemies = new List<EnemyBox>();

		checkNull();

		if (m_Enemies.Count > 0)
		{
			EnemyBox bestEnemy = m_Enemies[0];

			foreach (EnemyBox enemy in m_Enemies)
			{
				if (enemy.transform.position.z < bestEnemy.transform.position.z)
					bestEnemy = enemy;
			}

            enemies.Add(bestEnemy);

			foreach (EnemyBox enemy in m_Enemies)
			{
				if (enemy.gameObject.GetInstanceID() != bestEnemy.gameObject.GetInstanceID())
				{
					if (Mathf.Abs(enemy.transform.position.z - bestEnemy.transform.position.z) < 1)
						enemies.Add(enemy);
				}
			}
		}

		List<int> safePlaceNumbers = new List<int>();

		for (int a = 0; a < GameConfiguration.Instance.Grid.RowCellCount; a++)
		{
			bool isSafe = true;

			for (int b = 0; b < enemies.Count; b++)
			{
				// A box of the snake's own colour leaves its lane safe.
				if (enemies[b].GridIndexX == a && enemies[b].ColorIndex != ColorIndex)
				{
					isSafe = false;
					break;
				}
			}

			if (isSafe)
				safePlaceNumbers.Add(a);
		}

		if (gameObject.activeSelf && safePlaceNumbers.Count > 0)
		{
			bool canSet = false;

			foreach (int placeNumber in safePlaceNumbers)
			{
				if (placeNumber == m_IndexPosNow)
					canSet = true;
			}

			if (!canSet || i_IgnoreSafePlace)
			{
				int indexX = safePlaceNumbers[Random.Range(0, safePlaceNumbers.Count)];

				float positionX = GameConfiguration.Instance.Grid.GetPosX(indexX, 1.2f);

				if (m_MoveTween != null)
					m_MoveTween.Kill(false);
				
				// Duration is distance over VelocityX so sideways speed is constant, e.g. 2.4
				// units at 4 takes 0.6 s. The index is set at tween start so later checks treat
				// the target as current.
				m_MoveTween = transform.DOMoveX(positionX, Mathf.Abs(positionX - transform.position.x) / VelocityX).OnComplete(moveComplete);
				m_IndexPosNow = indexX;
			}
		}
		else
		{
			// While inactive nothing is retried.
			if (gameObject.activeSelf)
				StartCoroutine(startAICoroutine());
		}
	}

	private void moveComplete()
	{
		m_MoveTween = null;
	}


	/// <summary>
	/// Three end-of-frame waits let boxes arriving over those frames enter m_Enemies before lanes
	/// are judged.
	/// </summary>
	private IEnumerator startAICoroutine()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		moveToSafePlace(false);
	}

	private IEnumerator moveToSafePlaceCoroutine(float i_Delay, bool i_IgnoreSafePlace)
	{
		yield return new WaitForSeconds(i_Delay);

		moveToSafePlace(i_IgnoreSafePlace);
	}

	/// <summary>
	/// Removes the tail ball every 0.05 s until none remain, then destroys the parent; clearing
	/// IsWork first halts the catch-up logic in update.
	/// </summary>
	private IEnumerator stopAndDestroyCoroutine()
	{
		m_Player01Speed.IsWork = false;

		float timeNow = 0;

		float time = 0.05f;

		while (BallCount != 0)
		{
			while (timeNow < time)
			{
				timeNow += Time.deltaTime;
				yield return null;
			}

            timeNow = 0;

			RemoveBall(BallCount - 1, false);
		}

		Destroy(transform.parent.gameObject);
	}


	/// <summary>
	/// Waits i_Delay, then lerps the multiplier from its value at that moment to i_Kof over i_Time
	/// and mirrors it into VelocityZ.Kof; the final lines snap both exactly, and a non-positive
	/// i_Time skips the loop.
	/// </summary>
	private IEnumerator setKofCoroutine(float i_Delay, float i_Time, float i_Kof)
	{
		yield return new WaitForSeconds(i_Delay);
         
		float timeNow = 0;
		float kof = m_Player01Speed.Kof;

		while (timeNow < i_Time)
		{
			timeNow += Time.deltaTime;
            
			m_Player01Speed.Kof = Mathf.Lerp(kof, i_Kof, timeNow / i_Time);
            VelocityZ.Kof = m_Player01Speed.Kof;
			yield return null;
		}

		VelocityZ.Kof = i_Kof;
		m_Player01Speed.Kof = i_Kof;
	}

	private void checkNull()
	{
		// Entries whose Unity objects were destroyed compare equal to null; removing them with a--
		// keeps later loops from touching them.
		for (int a = 0; a < m_Enemies.Count; a++)
		{
			if (m_Enemies[a] == null || m_Enemies[a].gameObject == null || m_Enemies[a].transform == null)
			{
				m_Enemies.RemoveAt(a);
				a--;
			}
		}
	}

	/// <summary>
	/// After Delay, lerps m_RandomVelocity.Kof to VelocityKof over TimeUpdate, then restarts itself
	/// as long as the object is active in the hierarchy.
	/// </summary>
	private IEnumerator setRandomKofCoroutine()
	{
		yield return new WaitForSeconds(GameConfiguration.Instance.LevelEnemy.RandomVelocity.Delay.Value);

		float timeNow = 0;
		float time = GameConfiguration.Instance.LevelEnemy.RandomVelocity.TimeUpdate.Value;

		float kof = m_RandomVelocity.Kof;
		float newKof = GameConfiguration.Instance.LevelEnemy.RandomVelocity.VelocityKof.Value;

		while (timeNow < time)
		{
			timeNow += Time.deltaTime;

			m_RandomVelocity.Kof = Mathf.Lerp(kof, newKof, timeNow / time);

			yield return null;
		}

		m_RandomVelocity.Kof = newKof;


		if (gameObject.activeInHierarchy)
			StartCoroutine(setRandomKofCoroutine());
	}

	private void gameRestartCallback()
	{
		Destroy(transform.parent.gameObject);
	}

	protected override void gameStartCallback()
	{
		base.gameStartCallback();
	}

	protected override void gameOverCallback(bool i_IsGameWin)
	{
		m_Player01Speed.IsWork = false;

		base.gameOverCallback(i_IsGameWin);
	}

	private void levelFinishCallback()
	{
		m_Player01Speed.IsWork = false;

        // An inactive object cannot run the removal coroutine, so it is destroyed at once.
        if (gameObject.activeSelf)
        {
            if (m_SetKofCoroutine != null)
                StopCoroutine(m_SetKofCoroutine);
            StartCoroutine(stopAndDestroyCoroutine());
        }
        else
		    Destroy(transform.parent.gameObject);
	}

	protected override void levelStartCallback()
	{
		base.levelStartCallback();

        // A new level drops catch-up mode and restores the difficulty's default coefficient.
        if (!m_Player01Speed.IsNormalSpeed)
        {
            m_Player01Speed.IsNormalSpeed = true;
            if (m_SetKofCoroutine != null)
                StopCoroutine(m_SetKofCoroutine);
            m_SetKofCoroutine = null;

            VelocityZ.Kof = GameConfiguration.Instance.LevelData.DifficultData.EnemySnake.VelocityZKof;
        }
	}

	protected override void placeUpdatedCallback(List<PlaceTableData.PlaceInfoData> i_PlaceInfos)
	{
		base.placeUpdatedCallback(i_PlaceInfos);

		// Engages only when the player's place number is at most PlayerPlaceIdNow and the player
		// is ahead in z.
		if (gameObject.activeSelf && m_Player01Speed.IsWork && GameConfiguration.Instance.PlaceTableData.GetPlayerPlaceInfo().Place <= GameConfiguration.Instance.LevelEnemy.PlayerFirst.PlayerPlaceIdNow)
		{
			if (PlayerSnake.PlayerPosition.z > transform.position.z && m_Player01Speed.IsNormalSpeed)
			{	
				m_Player01Speed.IsNormalSpeed = false;
				if (m_SetKofCoroutine != null)
					StopCoroutine(m_SetKofCoroutine);

				// A large lead switches almost instantly: e.g. SpawnNewBotDistance -20 gives a
				// threshold of 19, so a 25-unit lead ramps in 0.01 s instead of the configured
				// delay and time.
				if (PlayerSnake.PlayerPosition.z - transform.position.z > Mathf.Abs(GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpawnNewBotDistance) - 1)
				{
					m_SetKofCoroutine = setKofCoroutine(
					0.01f,
					0.01f,
					GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpeedKof.Value
					);
				}
				else
				{
					m_SetKofCoroutine = setKofCoroutine(
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeDelay.Value,
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.TimeToSpeed.Value,
						GameConfiguration.Instance.LevelEnemy.PlayerFirst.SpeedKof.Value
					);
				}

				StartCoroutine(m_SetKofCoroutine);
			}
		}
	}
}
