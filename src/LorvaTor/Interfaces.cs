/*
 * Declares the listener contracts that LifeCycleManager forwards events through. An attacher
 * receives an event only if it implements the interface declaring that event, because the manager
 * casts each attacher to the interface and skips it when the cast fails. Implementing an interface
 * therefore means handling every one of its methods, even if some bodies stay empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    public interface IInitializationEvents
    {
        void OnInit_AppLaunch();
        void OnInit_Init();
    }

    /// <summary>
    /// After each OnInit_Init, OnCoreLoop_Awake reaches every listener before any listener gets
    /// OnCoreLoop_Start. End and Reset arrive only when something calls the matching
    /// LifeCycleManager method.
    /// </summary>
    public interface ICoreLoopEvents
    {
        void OnCoreLoop_Awake();
        void OnCoreLoop_Start();
        void OnCoreLoop_End();
        void OnCoreLoop_Reset();
    }

    /// <summary>
    /// Raised from LifeCycleManager.Update, and only once the app launch has been raised; before
    /// that, listeners get no updates.
    /// </summary>
    public interface IUpdateEvents
    {
        void OnUpdate_Update();
    }

    public interface IFixedUpdateEvents
    {
        void OnFixedUpdate_Update();
    }

    /// <summary>
    /// The manager excludes game manager types when forwarding these events, so they do not receive
    /// their own events back.
    /// </summary>
    public interface IGameLoopEvents
    {
        void OnGame_ModeSelection(eGameMode i_GameMode);
        void OnGame_Start();
        void OnGame_Reset();
        void OnGame_Pause();
        void OnGame_UnPause();
        void OnGame_Continue();
        void OnGame_OnGamePreOver();
        void OnGame_OnGameOver();
    }

    public interface ILevelEvents
    {
        void OnLevel_Start(LevelData i_LevelData);
        void OnLevel_Complete(LevelData i_LevelData);
        void OnLevel_Fail(LevelData i_LevelData);
    }

    public interface IRemoteSettingsEvents
    {
        void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState);
    }

    public interface ISceneEvents
    {
        void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode);
        void OnScene_UnLoaded(Scene i_Scene);
    }

    public interface ISocialEvents
    {
        void OnSocial_FacebookLogin();
        void OnSocial_GameCenterLogin();
        void OnSocial_GooglePlayLogin();
    }

    public interface IMouseInputEvents
    {
        void OnMouse_Down(GameObject i_ObjectClicked);
        void OnMouse_Hold(GameObject i_ObjectClicked);
        void OnMouse_Up(GameObject i_ObjectClicked);
        void OnMouse_Click(GameObject i_ObjectClicked);
        void OnMouse_DoubleClick(GameObject i_ObjectClicked);
        void OnMouse_Press(GameObject i_ObjectClicked);
        void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector);
    }

    public interface IKeyboardInputEvents
    {
        void OnKeyboard_KeyDown(KeyCode i_KeyCode);
        void OnKeyboard_KeyHold(KeyCode i_KeyCode);
        void OnKeyboard_KeyUp(KeyCode i_KeyCode);
    }

    public interface IStorageEvents
    {
        void OnStorage_DataSaved();
        void OnStorage_DataLoaded(StorageData i_StorageData);
        void OnStorage_DataValueChanged(StorageData i_StorageData);
    }
}
