/*
 * IMediator used when the mediator SDK is disabled: rewarded video always reports ready, and
 * logging, rating and full-screen ad calls return at once.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MediatorProject : IMediator
{
    public bool IsRewardVideoReady()
    {
        return true;
    }

    public void LogContinueNo()
    {
        return;
    }

    public void LogContinueYes()
    {
        return;
    }

    public void RateUs(bool i_IsRateUs)
    {
        return;
    }

    public void RestartLevel()
    {
        // Stops every active DOTween tween without completing it, so none keep running into the
        // restarted game.
        DOTween.KillAll(false);
        var gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
        gameManager.RestartGame();
    }

    public void ShowFullAds()
    {
        return;
    }

    public void ShowRewardVideo(string i_Reward, Action<string> i_Callback)
    {
        // The callback runs immediately with "None" as its argument, and no ad is shown.
        if (i_Callback != null)
            i_Callback("None");
    }

    public void LogLevelStart(int i_LevelId)
    {
        return;
    }

    public void LogLevelFinished(int i_LevelId, int i_Place)
    {
        return;
    }

    public void LogLevelFailed(int i_LevelId, int i_Place, float i_Progress)
    {
        return;
    }
}
