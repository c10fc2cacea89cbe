using UnityEngine;

/// <summary>
/// All game tuning data in one place. It lives for the whole run (bootstrap scene), so the place
/// table and the rate-us counter made here keep their subscriptions across games.
/// </summary>
public class GameConfiguration : MKSingletonMB<GameConfiguration>
{
	#region Public Variables
	public GridData Grid;
	public ColorData Color;
	public AudioData AudioData;
	public CoinData Coin;
	public CurveData CurveData;
	public SpeedArrowData SpeedArrow;
	public AdsSettingsData AdsSettingsData;
	public FadeData FadeData;
	public NamesData Names;
	public LevelEnemyData LevelEnemy;
	public SnakeData Snake;
	public _Game.LevelData LevelData;
	public NewLevelData NewLevelData;
	public PlaceData PlaceData;
	public RateUsData RateUsData;
	public GameOverCanvasData GameOverCanvasData;

	/// <summary>
	/// Runtime only: the coin icon registers itself here.
	/// </summary>
	[System.NonSerialized]
	public GameMenuCanvasData GameMenuCanvasData = new GameMenuCanvasData();

	/// <summary>
	/// The player loses no ball on bricks.
	/// </summary>
	public bool GodMod;
	#endregion Public Variables

	#region Private Variables
	private PlaceTableData m_PlaceTableData;
	#endregion Private Variables

	#region Public Properties
	/// <summary>
	/// The one race table of the run, made on first use.
	/// </summary>
	public PlaceTableData PlaceTableData
	{
		get
		{
			if (m_PlaceTableData == null)
			{
				m_PlaceTableData = new PlaceTableData();
			}

			return m_PlaceTableData;
		}
	}
	#endregion Public Properties

	#region Behaviour Methods
	private void Awake()
	{
		RateUsData.Init();
	}
	#endregion Behaviour Methods
}
