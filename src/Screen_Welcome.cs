/*
 * Controls the welcome screen, replacing the base open and close with direct activation. Opening
 * shows the canvas group fully visible and interactable at unit scale, and closing only
 * deactivates the canvas group. Tapping starts the game and then closes the screen.
 */
using LorvaTor;
using UnityEngine;
using UnityEngine.Events;

public class Screen_Welcome : MenuScreenBase
{
	public bool OpenOnStart = true;

	protected override void Late_OnEnable()
	{
		base.Late_OnEnable();
		// When OpenOnStart is true, the screen opens each time it is enabled.
		if (OpenOnStart)
		{
			Open();
		}
	}

	public override void Open()
	{
		gameObject.SetActive(true);

		CanvasGroup.gameObject.SetActive(true);
		CanvasGroup.interactable = true;
		CanvasGroup.alpha = 1.0f;

		Screen.localScale = Vector3.one;
	}


	public override void Close()
	{
		CanvasGroup.gameObject.SetActive(false);
	}

	public void TapToStart()
	{
		GameManager.OnGame_Start();
		Close();
	}

	public void OpenSettings()
	{
		MenuManager.OpenMenuScreen("Screen_Settings");
	}

	public void CloseGame()
	{
		// Shows Yes and No, but only No closes the box; Yes quits the application.
		MenuManager.MenuScreensRefs.MessageBox.Open("Do you want to quit?", MessageBox.Builder()
			.SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
			.SetClosingButtons(eMessageBoxButtons.No)
			.SetYesButtonCallBack(() => { Application.Quit(); })
		);
	}
}
