using LorvaTor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;

/// <summary>
/// Continue offer with a countdown bar. When the bar runs out it ends the game, and watching a
/// reward video continues the run.
/// </summary>
public class Screen_Continue2 : MenuScreenBase
{
	[NotNull] public Button AdsVideoButton;
	[NotNull] public Image ProgressBar;

	public float ProgressBarDuration = 5.0f; //In Seconds

	protected override void SetRefs()
	{
		base.SetRefs();

		AdsVideoButton = transform.FindDeepChild("Ads Video Button").GetComponent<Button>();
		ProgressBar = transform.FindDeepChild("Progress Bar").GetComponent<Image>();
	}

	/// <summary>
	/// The video listener is replaced on each reset. The close listener is added without clearing.
	/// </summary>
	protected override void GamePlayReset()
	{
		base.GamePlayReset();

		AdsVideoButton.onClick.RemoveAllListeners();
		AdsVideoButton.onClick.AddListener(ContinueWithVideo);

		// Marks a deliberate close, so the close leads to game over.
		CloseButton.onClick.AddListener(() => { _PressedClose = true; });
	}

	protected override void OnScreenOpenEnd()
	{
		base.OnScreenOpenEnd();
		// The bar width shrinks linearly to 0 over ProgressBarDuration. SetUpdate(true) keeps it
		// running while time scale is 0. Running out counts as a close, so it leads to game over.
		ProgressBar.rectTransform.DOSizeDelta(new Vector2(0.0f, ProgressBar.rectTransform.sizeDelta.y), ProgressBarDuration).SetEase(Ease.Linear)
			.SetUpdate(true).OnComplete(() => { _PressedClose = true; Close(); });
	}

	/// <summary>
	/// True means the screen closed without a completed video, which leads to game over.
	/// </summary>
	private bool _PressedClose = false;

	/// <summary>
	/// Only a close with the flag unset, as after a finished reward video, continues the game.
	/// </summary>
	protected override void OnScreenCloseEnd()
	{
		base.OnScreenCloseEnd();
		if(!_PressedClose)
		{
			GameManager.OnGame_Continue();
			return;
		}

		GameManager.OnGame_OnGameOver();
	}
	public void NoContinue()
	{
		GameManager.OnGame_OnGameOver();
	}

	/// <summary>
	/// The bar is paused so the timeout cannot end the game while the video plays. The close in the
	/// callback then continues.
	/// </summary>
	public void ContinueWithVideo()
	{
        PauseProgressBar();
		Managers.Instance.Global.Ads.ShowRewardVideo(
			(i_Network) => { Close(); },
			null,
			null);
	}

	void PauseProgressBar()
	{
		ProgressBar.DOPause();
		ProgressBar.rectTransform.DOPause();
	}
}
