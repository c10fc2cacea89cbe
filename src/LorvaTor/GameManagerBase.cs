/*
 * Tracks the game's mode, state and continue count, moving GameState among Idle, Playing, Paused,
 * QuitMenuOpened, GamePreOver, GameOver, Finished and IsReloading. Each game-loop handler first
 * updates this state and then forwards the same event to LifeCycleManager.Instance. The core-loop
 * handlers only reset local state. The quit menu pauses through OnGame_Pause and then marks its
 * own state, so closing it resumes only that pause. Game over also raises the attempt counters in
 * StorageManager's data.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;


namespace LorvaTor
{
public class GameManagerBase : LifeCycleAttacher, IInitializationEvents, IGameLoopEvents, ILevelEvents, ICoreLoopEvents,
        IUpdateEvents, IFixedUpdateEvents
{

    public eGameMode GameMode;
    [ReadOnly]
    public eGameState GameState;
    [ReadOnly]
    public int CurrContinuesAmount;

    /// <summary>
    /// -2800 places this between the input manager's -3000 and the HUD's -2000 in the base class's
    /// ordering.
    /// </summary>
    protected override int GetExecutionOrder()
    {
        return -2800;
    }

    public void OnQuitMenuOpen()
    {
        if (this.GameManager.GameState != eGameState.Playing)
        {
            return;
        }
        // Pause comes first because it only moves Playing to Paused. QuitMenuOpened then
        // overwrites that state so OnQuitMenuClose can tell this pause from one made elsewhere.
        OnGame_Pause();
        GameState = eGameState.QuitMenuOpened;
    }

    public void OnQuitMenuClose()
    {
        // A game paused some other way stays paused when the quit box closes.
        if (GameState == eGameState.QuitMenuOpened)
        {
            OnGame_UnPause();
        }
    }

    public virtual void RestartGame(bool i_FullReload = true)
    {
        if (i_FullReload)
        {
            GameState = eGameState.IsReloading;
            this.GameSceneManager.ReloadMainScene();
        }
        else
        {
            // A soft restart kills every running tween before broadcasting the reset, so no
            // animation keeps acting on objects being reset.
            DOTween.KillAll();
            LifeCycleManager.Instance.OnCoreLoop_Reset();
        }
    }

    #region ICoreLoopEvents
    public virtual void OnCoreLoop_Awake()
    {
        GameState = eGameState.Idle;
        CurrContinuesAmount = 0;
    }

    public virtual void OnCoreLoop_Start()
    {
    }

    public virtual void OnUpdate_Update()
    {
    }

    public virtual void OnFixedUpdate_Update()
    {
    }

    public virtual void OnCoreLoop_End()
    {
    }

    public virtual void OnCoreLoop_Reset()
    {
        GameState = eGameState.Idle;
    }
    #endregion

    #region IGameLoopEvents
    public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
    {
        GameMode = i_GameMode;
        LifeCycleManager.Instance.OnGame_ModeSelection(i_GameMode);

    }

    public virtual void OnGame_Start()
    {
        GameState = eGameState.Playing;
        LifeCycleManager.Instance.OnGame_Start();

    }
    public virtual void OnGame_Reset()
    {
        GameState = eGameState.Idle;
        LifeCycleManager.Instance.OnGame_Reset();
        CurrContinuesAmount = 0;
    }

    public virtual void OnGame_Pause()
    {
        // The pause is broadcast even when the state does not change, for example when pausing
        // from GamePreOver.
        if (GameState == eGameState.Playing)
        {
            GameState = eGameState.Paused;
        }
        LifeCycleManager.Instance.OnGame_Pause();
    }

    public virtual void OnGame_UnPause()
    {
        if (GameState == eGameState.Paused || GameState == eGameState.QuitMenuOpened)
        {
            GameState = eGameState.Playing;
        }
        LifeCycleManager.Instance.OnGame_UnPause();

    }

    public virtual void OnGame_Continue()
    {
        // A continue is counted only when coming from GamePreOver, yet the state becomes Playing
        // whatever it was.
        if (GameState == eGameState.GamePreOver)
        {
            CurrContinuesAmount++;
        }
        GameState = eGameState.Playing;
        LifeCycleManager.Instance.OnGame_Continue();
    }

    public virtual void OnGame_OnGamePreOver()
    {
        GameState = eGameState.GamePreOver;
        LifeCycleManager.Instance.OnGame_OnGamePreOver();
    }

    public virtual void OnGame_OnGameOver()
    {
        // SessionAttempts is zeroed on app launch, while TotalSessionAttempts is never reset here.
        this.StorageManager.StorageData.SessionAttempts++;
        this.StorageManager.StorageData.TotalSessionAttempts++;
        GameState = eGameState.GameOver;
        LifeCycleManager.Instance.OnGame_OnGameOver();

    }
    #endregion


    #region ILevelEvents

    public virtual void OnLevel_Start(LevelData i_LevelData)
    {
    }

    public virtual void OnLevel_Complete(LevelData i_LevelData)
    {
        GameState = eGameState.Finished;
    }

    public virtual void OnLevel_Fail(LevelData i_LevelData)
    {
    }
    #endregion

    #region IInitializationEvents
    public virtual void OnInit_AppLaunch()
    {
        this.StorageManager.StorageData.SessionAttempts = 0;
    }

    public virtual void OnInit_Init()
    {
    }
    #endregion
}
}
