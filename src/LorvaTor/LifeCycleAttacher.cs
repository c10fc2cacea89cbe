using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Base of every component driven by the LifeCycleManager. While enabled it is registered and
    /// receives the events of each lifecycle interface it implements, in GetExecutionOrder order.
    /// The manager properties resolve through Managers and are null when that manager is missing.
    /// </summary>
    public abstract class LifeCycleAttacher : MonoBehaviour
    {
        /// <summary>
        /// Lower runs first; equal orders keep their registration order. Default 0.
        /// </summary>
        protected virtual int GetExecutionOrder()
        {
            return 0;
        }

        public int ExecutionOrder => GetExecutionOrder();

        public virtual void OnEnable()
        {
            LifeCycleManager.Instance?.Attach(this);
        }

        public virtual void OnDisable()
        {
            LifeCycleManager.Instance?.Detach(this);
        }

        ManagersGlobal m_Managers => Managers.Instance?.Global;

        protected GameManager GameManager => m_Managers?.Game;
        protected GameSceneManager GameSceneManager => m_Managers?.Scene;
        protected InputManager InputManager => m_Managers?.Input;
        protected MenuManager MenuManager => m_Managers?.Menu;
        protected StorageManager StorageManager => m_Managers?.Storage;
        protected HUDManager HUDManager => m_Managers?.HUD;
        protected LevelManager LevelManager => m_Managers?.Level;
        protected AnalyticsManager AnalyticsManager => m_Managers?.Analytics;
        protected RemoteSettingsManager RemoteSettingsManager => m_Managers?.RemoteSettings;
    }
}
