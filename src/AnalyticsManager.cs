/*
 * Reports a failed level to analytics: a null level is ignored, otherwise the networks are
 * initialised, a "LevelFailed" event carrying the level's name and rank is logged, and a
 * GameAnalytics fail progression is sent with the level name.
 */
using LorvaTor;
using GameAnalyticsSDK;

[ExecutionOrderAttribute(-1700)]
public class AnalyticsManager : AnalyticsManagerBase
{
	public override void OnLevel_Fail(LevelData i_Level)
	{
		if (i_Level == null) return;

		InitAllNetworks();
		LogEvent("LevelFailed", "LevelId", string.Format("Level: {0} Rank: {1}", i_Level.Name, i_Level.Rank));

		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, i_Level.Name);
	}
}
