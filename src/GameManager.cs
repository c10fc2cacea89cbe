using UnityEngine;

/// <summary>
/// Runs the race in the main scene: sets up each new game, places the level's start line and
/// finish, ticks the place table and the user data, and reports a lost game.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Public Variables
	/// <summary>
	/// Its position is an offset from the player's origin: the start line sits that far ahead.
	/// </summary>
	public GameObject LevelStartPrefab;

	/// <summary>
	/// Finish places itself at the level distance; the prefab gives x, y and rotation.
	/// </summary>
	public GameObject FinishPrefab;
	#endregion Public Variables

	#region Public Methods
	/// <summary>
	/// Share of the level the player has covered, from 0 at its origin to 1 at the finish.
	/// </summary>
	public static float ProgressNow()
	{
		float l_Distance = PlayerSnake.PlayerPosition.z - PlayerSnake.PlayerOriginPosition.z;
		return Mathf.Clamp01(l_Distance / GameConfiguration.Instance.LevelData.DistanceNow);
	}

	/// <summary>
	/// Restarts in place: new-game data first, then the restart event rebuilds the player, the rows
	/// and the menus and removes the old markers, then the new markers are placed.
	/// </summary>
	public void RestartGame()
	{
		initNewGame();
		MKGameDataManager.Instance.SetGameRestart();
		placeLevelMarkers();
	}
	#endregion Public Methods

	#region Behaviour Methods
	private void Awake()
	{
		initNewGame();

		GameConfiguration.Instance.LevelData.LevelFinishListeners += levelFinishCallback;
		MKGameDataManager.Instance.GameOverListeners += gameOverCallback;
	}

	/// <summary>
	/// The markers wait for Start, so the player's Awake has set its origin.
	/// </summary>
	private void Start()
	{
		placeLevelMarkers();
	}

	private void OnDestroy()
	{
		GameConfiguration.Instance.LevelData.LevelFinishListeners -= levelFinishCallback;
		MKGameDataManager.Instance.GameOverListeners -= gameOverCallback;
	}

	private void Update()
	{
		GameConfiguration.Instance.PlaceTableData.Update();
		UserDataManager.Instance.Update();
	}
	#endregion Behaviour Methods

	#region Private Methods
	private void initNewGame()
	{
		GameConfiguration.Instance.LevelData.InitNewGame(false);
		GameConfiguration.Instance.PlaceTableData.InitNewGame();
		GameConfiguration.Instance.Names.InitNewIndexes();
		GameConfiguration.Instance.LevelEnemy.InitNewLevel();
	}

	/// <summary>
	/// Both markers destroy themselves on the next restart.
	/// </summary>
	private void placeLevelMarkers()
	{
		Vector3 l_StartPosition = PlayerSnake.PlayerOriginPosition;
		l_StartPosition.x = LevelStartPrefab.transform.position.x;
		l_StartPosition.y = LevelStartPrefab.transform.position.y;
		l_StartPosition.z += LevelStartPrefab.transform.position.z;
		Instantiate(LevelStartPrefab, l_StartPosition, LevelStartPrefab.transform.rotation, transform);

		Instantiate(FinishPrefab, FinishPrefab.transform.position, FinishPrefab.transform.rotation, transform);
	}

	#region Callback
	/// <summary>
	/// The player's origin has already moved to the next level's start.
	/// </summary>
	private void levelFinishCallback()
	{
		placeLevelMarkers();
		GameConfiguration.Instance.LevelEnemy.InitNewLevel();
	}

	private void gameOverCallback(bool i_IsWin)
	{
		if (!i_IsWin)
		{
			PlaceTableData.PlaceInfoData l_PlayerPlaceInfo = GameConfiguration.Instance.PlaceTableData.GetPlayerPlaceInfo();
			int l_Place = l_PlayerPlaceInfo != null ? l_PlayerPlaceInfo.Place : 0;
			Mediator.Instance.LogLevelFailed(GameConfiguration.Instance.LevelData.Level, l_Place, ProgressNow());
		}
	}
	#endregion Callback
	#endregion Private Methods
}
