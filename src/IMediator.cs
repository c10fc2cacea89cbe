/*
 * Declares a contract for restarting a level, checking and showing reward videos, showing full
 * ads, handling rate-us, and logging continue choices and the start, failure and finish of levels.
 */
using UnityEngine;

public interface IMediator {

	void RestartLevel ();

	bool IsRewardVideoReady ();

	void LogContinueYes ();

	void LogContinueNo ();

	void LogLevelStart (int i_LevelId);

	void LogLevelFailed (int i_LevelId, int i_Place, float i_Progress);

	void LogLevelFinished (int i_LevelId, int i_Place);

	void RateUs (bool i_IsRateUs);

	void ShowFullAds ();

	void ShowRewardVideo (string i_Reward, System.Action<string> i_Callback);
}
