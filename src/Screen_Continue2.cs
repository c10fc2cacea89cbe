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
		m_ProgressBarWidth = ProgressBar.rectTransform.sizeDelta.x;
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
		// Each open clears the flag and refills the bar, dropping any tween left from an earlier
		// countdown.
		_PressedClose = false;
		ProgressBar.rectTransform.DOKill();
		ProgressBar.rectTransform.sizeDelta = new Vector2(m_ProgressBarWidth, ProgressBar.rectTransform.sizeDelta.y);
		// The bar width shrinks linearly to 0 over ProgressBarDuration. SetUpdate(true) keeps it
		// running while time scale is 0. Running out counts as a close, so it leads to game over.
		ProgressBar.rectTransform.DOSizeDelta(new Vector2(0.0f, ProgressBar.rectTransform.sizeDelta.y), ProgressBarDuration).SetEase(Ease.Linear)
			.SetUpdate(true).OnComplete(() => { _PressedClose = true; Close(); });
	}

	/// <summary>
	/// True means the screen closed without a completed video, which leads to game over.
	/// </summary>
	private bool _PressedClose = false;

	private float m_ProgressBarWidth;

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
	/// <summary>
	/// Closes like the close button, so the close leads to game over once.
	/// </summary>
	public void NoContinue()
	{
		_PressedClose = true;
		Close();
	}

	/// <summary>
	/// The bar is paused when the video starts, so the timeout cannot end the game while it plays.
	/// The close in the callback then continues. A video that is not watched to the end resumes the
	/// bar, and one that never starts leaves it running.
	/// </summary>
	public void ContinueWithVideo()
	{
		Managers.Instance.Global.Ads.ShowRewardVideo(
			(i_Network) => { Close(); },
			PauseProgressBar,
			ResumeProgressBar);
	}

	void PauseProgressBar()
	{
		ProgressBar.DOPause();
		ProgressBar.rectTransform.DOPause();
	}

	void ResumeProgressBar()
	{
		if (IsOpen)
		{
			ProgressBar.DOPlay();
			ProgressBar.rectTransform.DOPlay();
		}
	}
}
