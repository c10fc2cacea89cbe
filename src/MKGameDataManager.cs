/// <summary>
/// Game state flags and the start / over / restart events. It lives for the whole run, so
/// subscribers from a scene must unsubscribe when they are destroyed.
/// </summary>
public class MKGameDataManager : MKSingletonMB<MKGameDataManager>
{
	public delegate void GameStartListener();
	public delegate void GameOverListener(bool i_IsWin);
	public delegate void GameRestartListener();

	/// <summary>
	/// Empty default handlers let these events fire with no subscribers.
	/// </summary>
	public event GameStartListener GameStartListeners = () => { };
	public event GameOverListener GameOverListeners = (bool a) => { };
	public event GameRestartListener GameRestartListeners = () => { };

	private bool m_IsGameStart;
	private bool m_IsGameOver;

	public bool IsGameStart()
	{
		return m_IsGameStart;
	}

	public bool IsGameOver()
	{
		return m_IsGameOver;
	}

	/// <summary>
	/// A new start clears the "over" flag left by the previous game.
	/// </summary>
	public void SetGameStart()
	{
		m_IsGameStart = true;
		m_IsGameOver = false;

		GameStartListeners();
	}

	/// <summary>
	/// Ends the game once: a second call before the next start or restart is ignored.
	/// </summary>
	public void SetGameOver(bool i_IsWin)
	{
		if (m_IsGameOver)
		{
			return;
		}

		m_IsGameOver = true;

		GameOverListeners(i_IsWin);
	}

	/// <summary>
	/// Back to the state before the first start; listeners rebuild the scene in place.
	/// </summary>
	public void SetGameRestart()
	{
		m_IsGameStart = false;
		m_IsGameOver = false;

		GameRestartListeners();
	}
}
