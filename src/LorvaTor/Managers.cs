using System;
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Entry point to the app-wide managers (Global) and the game's own settings holder (Local).
    /// </summary>
    [ExecutionOrder(-4000)]
    public class Managers : Singleton<Managers>
    {
        public ManagersGlobal Global = new ManagersGlobal();

        public ManagersLocal Local = new ManagersLocal();
    }

    /// <summary>
    /// Each reference may be set in the inspector; an unset or destroyed one is looked up among the
    /// loaded objects on access and stays null while no such manager exists.
    /// </summary>
    [Serializable]
    public class ManagersGlobal
    {
        [SerializeField] GameManager m_Game;
        [SerializeField] GameSceneManager m_Scene;
        [SerializeField] InputManager m_Input;
        [SerializeField] MenuManager m_Menu;
        [SerializeField] StorageManager m_Storage;
        [SerializeField] HUDManager m_HUD;
        [SerializeField] LevelManager m_Level;
        [SerializeField] AnalyticsManager m_Analytics;
        [SerializeField] RemoteSettingsManager m_RemoteSettings;
        [SerializeField] AdsMediationManager m_Ads;
        [SerializeField] SoundManager m_Sound;
        [SerializeField] SocialManager m_Social;
        [SerializeField] NotificationsManager m_Notifications;
        [SerializeField] PoolManager m_Pool;
        [SerializeField] iAPManager m_IAP;

        public GameManager Game => find(ref m_Game);
        public GameSceneManager Scene => find(ref m_Scene);
        public InputManager Input => find(ref m_Input);
        public MenuManager Menu => find(ref m_Menu);
        public StorageManager Storage => find(ref m_Storage);
        public HUDManager HUD => find(ref m_HUD);
        public LevelManager Level => find(ref m_Level);
        public AnalyticsManager Analytics => find(ref m_Analytics);
        public RemoteSettingsManager RemoteSettings => find(ref m_RemoteSettings);
        public AdsMediationManager Ads => find(ref m_Ads);
        public SoundManager Sound => find(ref m_Sound);
        public SocialManager Social => find(ref m_Social);
        public NotificationsManager Notifications => find(ref m_Notifications);
        public PoolManager Pool => find(ref m_Pool);
        public iAPManager IAP => find(ref m_IAP);

        static T find<T>(ref T i_Manager) where T : UnityEngine.Object
        {
            if (i_Manager == null)
            {
                i_Manager = UnityEngine.Object.FindObjectOfType<T>();
            }

            return i_Manager == null ? null : i_Manager;
        }
    }
}
