/*
 * Shared state is the sorted attacher list plus a set of the same attachers. Attach and Detach
 * keep the two in step and are called from LifeCycleAttacher.OnEnable and OnDisable. Each public
 * event method passes a lambda to raise, which walks the list and calls the lambda on every
 * matching attacher. Update and FixedUpdate stay silent until the launch flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    /// <summary>
    /// Keeps the enabled LifeCycleAttachers sorted by execution order and forwards each event to
    /// every attacher implementing its interface. Events raised by a manager (game loop by the game
    /// manager, input by the input manager, remote settings by the remote settings manager, scenes
    /// by the scene manager, storage by the storage manager) skip that manager, which has already
    /// handled them. OnInit_AppLaunch is raised once, at Start or before the first OnInit_Init;
    /// each OnInit_Init is followed by OnCoreLoop_Awake and OnCoreLoop_Start.
    /// </summary>
    [ExecutionOrder(-5000)]
    public class LifeCycleManager : Singleton<LifeCycleManager>
    {
        /// <summary>
        /// Sorted ascending by ExecutionOrder. Attachers with equal orders stay in the order they
        /// were attached.
        /// </summary>
        readonly List<LifeCycleAttacher> m_Attachers = new List<LifeCycleAttacher>();
        /// <summary>
        /// Membership set for the list. It rejects a second Attach quickly, and raise checks it to
        /// skip attachers detached while an event is running.
        /// </summary>
        readonly HashSet<LifeCycleAttacher> m_Attached = new HashSet<LifeCycleAttacher>();

        /// <summary>
        /// Set once, by the first OnInit_AppLaunch, and never cleared.
        /// </summary>
        bool m_IsAppLaunched;

        public void Attach(LifeCycleAttacher i_Attacher)
        {
            // A repeated Attach is ignored, so an attacher can never be listed, and called, twice.
            if (!m_Attached.Add(i_Attacher))
            {
                return;
            }

            int order = i_Attacher.ExecutionOrder;
            // The new attacher goes after the last one whose order is at most its own. Example:
            // with orders [-2700, -1500, -1500, 0], a new -1500 gives FindLastIndex 2, so it is
            // inserted at index 3, after the existing -1500 entries. When no order is that low,
            // FindLastIndex returns -1 and the index becomes 0. The order is read only here, so a
            // later change is not re-sorted.
            int index = m_Attachers.FindLastIndex(x => x.ExecutionOrder <= order) + 1;
            m_Attachers.Insert(index, i_Attacher);
        }

        public void Detach(LifeCycleAttacher i_Attacher)
        {
            // Detaching an attacher that is not attached does nothing.
            if (m_Attached.Remove(i_Attacher))
            {
                m_Attachers.Remove(i_Attacher);
            }
        }

        /// <summary>
        /// Walks a copy, so attachers enabled during the event wait for the next one and attachers
        /// disabled or destroyed during it are skipped.
        /// </summary>
        void raise<T>(Action<T> i_Event, Type i_Raiser = null) where T : class
        {
            foreach (LifeCycleAttacher attacher in m_Attachers.ToArray())
            {
                // The null test uses Unity's overloaded equality, so it also catches destroyed
                // components still held in the copied array.
                if (attacher == null || !m_Attached.Contains(attacher))
                {
                    continue;
                }

                // Skips any attacher whose type is the raiser type or derives from it, so the
                // manager that raised the event is not called again.
                if (i_Raiser != null && i_Raiser.IsInstanceOfType(attacher))
                {
                    continue;
                }

                // Attachers that don't implement T fail the cast and are passed over.
                T listener = attacher as T;
                if (listener != null)
                {
                    i_Event(listener);
                }
            }
        }

        private void Start()
        {
            // Does nothing if OnInit_Init already raised the launch before Start.
            OnInit_AppLaunch();
        }

        private void Update()
        {
            if (m_IsAppLaunched)
            {
                raise<IUpdateEvents>(x => x.OnUpdate_Update());
            }
        }

        private void FixedUpdate()
        {
            if (m_IsAppLaunched)
            {
                raise<IFixedUpdateEvents>(x => x.OnFixedUpdate_Update());
            }
        }

        #region Initialization and core loop
        public void OnInit_AppLaunch()
        {
            // The guard makes the launch event fire at most once, however many times this is
            // called.
            if (m_IsAppLaunched)
            {
                return;
            }

            // The flag is set before raising, so a listener that calls OnInit_Init during the
            // launch event does not trigger a second launch.
            m_IsAppLaunched = true;
            raise<IInitializationEvents>(x => x.OnInit_AppLaunch());
        }

        public void OnInit_Init()
        {
            // Ensures the launch event comes before the first init, even when init is called
            // before Start.
            OnInit_AppLaunch();
            raise<IInitializationEvents>(x => x.OnInit_Init());
            // Awake finishes on every listener before any listener gets Start.
            raise<ICoreLoopEvents>(x => x.OnCoreLoop_Awake());
            raise<ICoreLoopEvents>(x => x.OnCoreLoop_Start());
        }

        public void OnCoreLoop_End()
        {
            // Passes no raiser type, so every ICoreLoopEvents attacher gets it.
            raise<ICoreLoopEvents>(x => x.OnCoreLoop_End());
        }

        public void OnCoreLoop_Reset()
        {
            raise<ICoreLoopEvents>(x => x.OnCoreLoop_Reset());
        }
        #endregion

        #region Game loop (raised by the game manager)
        public void OnGame_ModeSelection(eGameMode i_GameMode)
        {
            // Every game loop method below excludes GameManagerBase and its subclasses in the same
            // way.
            raise<IGameLoopEvents>(x => x.OnGame_ModeSelection(i_GameMode), typeof(GameManagerBase));
        }

        public void OnGame_Start()
        {
            raise<IGameLoopEvents>(x => x.OnGame_Start(), typeof(GameManagerBase));
        }

        public void OnGame_Reset()
        {
            raise<IGameLoopEvents>(x => x.OnGame_Reset(), typeof(GameManagerBase));
        }

        public void OnGame_Pause()
        {
            raise<IGameLoopEvents>(x => x.OnGame_Pause(), typeof(GameManagerBase));
        }

        public void OnGame_UnPause()
        {
            raise<IGameLoopEvents>(x => x.OnGame_UnPause(), typeof(GameManagerBase));
        }

        public void OnGame_Continue()
        {
            raise<IGameLoopEvents>(x => x.OnGame_Continue(), typeof(GameManagerBase));
        }

        public void OnGame_OnGamePreOver()
        {
            raise<IGameLoopEvents>(x => x.OnGame_OnGamePreOver(), typeof(GameManagerBase));
        }

        public void OnGame_OnGameOver()
        {
            raise<IGameLoopEvents>(x => x.OnGame_OnGameOver(), typeof(GameManagerBase));
        }
        #endregion

        public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState)
        {
            // Passes the settings and state through unchanged; RemoteSettingsManager types are
            // skipped.
            raise<IRemoteSettingsEvents>(x => x.OnRemote_SettingsUpdate(i_GameRemoteSettings, i_RemoteState), typeof(RemoteSettingsManager));
        }

        public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
        {
            // Scene events skip GameSceneManagerBase types.
            raise<ISceneEvents>(x => x.OnScene_Loaded(i_Scene, i_LoadSceneMode), typeof(GameSceneManagerBase));
        }

        public void OnScene_UnLoaded(Scene i_Scene)
        {
            raise<ISceneEvents>(x => x.OnScene_UnLoaded(i_Scene), typeof(GameSceneManagerBase));
        }

        #region Input (raised by the input manager)
        public void OnMouse_Down(GameObject i_ObjectClicked)
        {
            // Each mouse and keyboard method below skips InputManagerBase types.
            raise<IMouseInputEvents>(x => x.OnMouse_Down(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_Hold(GameObject i_ObjectClicked)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_Hold(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_Up(GameObject i_ObjectClicked)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_Up(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_Click(GameObject i_ObjectClicked)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_Click(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_DoubleClick(GameObject i_ObjectClicked)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_DoubleClick(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_Press(GameObject i_ObjectClicked)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_Press(i_ObjectClicked), typeof(InputManagerBase));
        }

        public void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector)
        {
            raise<IMouseInputEvents>(x => x.OnMouse_Drag(i_ObjectClicked, i_DeltaVector), typeof(InputManagerBase));
        }

        public void OnKeyboard_KeyDown(KeyCode i_KeyCode)
        {
            raise<IKeyboardInputEvents>(x => x.OnKeyboard_KeyDown(i_KeyCode), typeof(InputManagerBase));
        }

        public void OnKeyboard_KeyHold(KeyCode i_KeyCode)
        {
            raise<IKeyboardInputEvents>(x => x.OnKeyboard_KeyHold(i_KeyCode), typeof(InputManagerBase));
        }

        public void OnKeyboard_KeyUp(KeyCode i_KeyCode)
        {
            raise<IKeyboardInputEvents>(x => x.OnKeyboard_KeyUp(i_KeyCode), typeof(InputManagerBase));
        }
        #endregion

        #region Storage (raised by the storage manager)
        public void OnStorage_DataSaved()
        {
            // Each storage method below skips StorageManagerBase types.
            raise<IStorageEvents>(x => x.OnStorage_DataSaved(), typeof(StorageManagerBase));
        }

        public void OnStorage_DataLoaded(StorageData i_StorageData)
        {
            raise<IStorageEvents>(x => x.OnStorage_DataLoaded(i_StorageData), typeof(StorageManagerBase));
        }

        public void OnStorage_DataValueChanged(StorageData i_StorageData)
        {
            raise<IStorageEvents>(x => x.OnStorage_DataValueChanged(i_StorageData), typeof(StorageManagerBase));
        }
        #endregion
    }
}
