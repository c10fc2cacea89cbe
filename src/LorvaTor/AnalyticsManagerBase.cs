/*
 * Every logging path goes through LogEvent, which calls InitAllNetworks first, so GameAnalytics is
 * initialized once per instance before its first event. The three level callbacks share logLevel,
 * which sends a design event naming the level and rank and then a progression event with the
 * matching status. The execution order appears both in the attribute and in the GetExecutionOrder
 * override.
 */
using System.Globalization;
using GameAnalyticsSDK;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Sends design events ("Category:Action:Label", with an optional value) and level progression
    /// events to GameAnalytics. The networks start on the first event or InitAllNetworks call.
    /// </summary>
    [ExecutionOrder(-1700)]
    public class AnalyticsManagerBase : LifeCycleAttacher, ILevelEvents
    {
        /// <summary>
        /// Set before Initialize is called, so every later call returns at once.
        /// </summary>
        bool m_IsInit;

        protected override int GetExecutionOrder()
        {
            // Must stay equal to the ExecutionOrder attribute value on the class.
            return -1700;
        }

        public void InitAllNetworks()
        {
            if (m_IsInit)
            {
                return;
            }

            m_IsInit = true;
            GameAnalytics.Initialize();
        }

        public void LogEvent(string i_Category, string i_Action, string i_Label = "None", float i_Value = 0)
        {
            InitAllNetworks();
            // LogRateUsEvent(true) builds "RateUs:Yes:None", since the label defaults to "None".
            string eventId = string.Format("{0}:{1}:{2}", i_Category, i_Action, i_Label);

            // A value of exactly 0 goes out as an event with no value.
            if (i_Value != 0)
            {
                GameAnalytics.NewDesignEvent(eventId, i_Value);
            }
            else
            {
                GameAnalytics.NewDesignEvent(eventId);
            }
        }

        /// <summary>
        /// For failures the app cannot work around: logged as an error and sent as a "Critical"
        /// event.
        /// </summary>
        public void LogEventCritical(string i_Event, string i_Label = "None")
        {
            Debug.LogError(string.Format("[Analytics] Critical: {0} ({1})", i_Event, i_Label));
            LogEvent("Critical", i_Event, i_Label);
        }

        public void LogRateUsEvent(bool i_IsRateUs)
        {
            LogEvent("RateUs", i_IsRateUs ? "Yes" : "No");
        }

        public virtual void OnLevel_Start(LevelData i_LevelData)
        {
            logLevel(i_LevelData, "LevelStarted", GAProgressionStatus.Start);
        }

        public virtual void OnLevel_Complete(LevelData i_LevelData)
        {
            logLevel(i_LevelData, "LevelCompleted", GAProgressionStatus.Complete);
        }

        public virtual void OnLevel_Fail(LevelData i_LevelData)
        {
            logLevel(i_LevelData, "LevelFailed", GAProgressionStatus.Fail);
        }

        void logLevel(LevelData i_LevelData, string i_Category, GAProgressionStatus i_Status)
        {
            if (i_LevelData == null)
            {
                // With no level data nothing is sent, and the networks are not started.
                return;
            }

            // A level named "L5" with rank 2 starting gives "LevelStarted:LevelId:Level: L5 Rank:
            // 2".
            LogEvent(i_Category, "LevelId", string.Format("Level: {0} Rank: {1}", i_LevelData.Name, i_LevelData.Rank));
            GameAnalytics.NewProgressionEvent(i_Status, i_LevelData.Name);
        }
    }
}
