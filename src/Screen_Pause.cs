/*
 * Runs the pause screen: a restart button, a sound toggle, a star button that opens this game's
 * store page, and two store buttons for other apps taken from GameSettings. Init wires the fixed
 * listeners, Open picks new store apps every time, and finishing the close unpauses through
 * GameManager. Clicking sound only flips the stored flags; the icon is redrawn from storage when
 * stored data reports a change.
 */
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class Screen_Pause : MenuScreenBase, IStorageEvents
{
	
	[NotNull] public ExtendedButton RestartButton;

	[Header("Sound")]
	[NotNull] public ExtendedButton SoundButton;
	[NotNull] public ImageToggle SoundImageToggle;

	[Header("Store")]
	[NotNull] public ExtendedButton StarButton;
	
	[NotNull] public UnityEngine.UI.Image StoreImage;
	[NotNull] public ExtendedButton StoreButton;
	
	[NotNull] public UnityEngine.UI.Image StoreImage2;					
	[NotNull] public ExtendedButton StoreButton2;
	protected override void SetRefs()
	{
		base.SetRefs();

		RestartButton = transform.FindDeepChild("Restart Button").GetComponent<ExtendedButton>();
		SoundButton = transform.FindDeepChild("Sound Button").GetComponent<ExtendedButton>();
		// The sound button and its ImageToggle sit on the same child object.
		SoundImageToggle = transform.FindDeepChild("Sound Button").GetComponent<ImageToggle>();

		StarButton = transform.FindDeepChild("Star Button").GetComponent<ExtendedButton>();
		
		StoreImage = transform.FindDeepChild("Store Button").GetComponent<UnityEngine.UI.Image>();
		StoreButton = transform.FindDeepChild("Store Button").GetComponent<ExtendedButton>();
		
		StoreImage2 = transform.FindDeepChild("Store Button 2").GetComponent<UnityEngine.UI.Image>();
		StoreButton2 = transform.FindDeepChild("Store Button 2").GetComponent<ExtendedButton>();
	}

	protected override void Init()
	{
		base.Init();
		SetImageToggleState();
		SetButtons();
	}

	public override void Open()
	{
		base.Open();
		// Store apps are reshuffled on every open, after the base open has run.
		shuffleStoreButtons();
	}

	protected override void OnScreenCloseEnd()
	{
		base.OnScreenCloseEnd();
		GameManager.OnGame_UnPause();
	}

	void SetImageToggleState()
	{
		SoundImageToggle.Set(!StorageManager.StorageData.IsMusicMuted);
	}

	void SetButtons()
	{
		RestartButton.onClick.AddListener(GameSceneManager.ReloadMainScene);
		SoundButton.onClick.AddListener(OnSoundButtonClick);
		setStarButton(StarButton);
	}

	void shuffleStoreButtons()
	{
		// With fewer than two apps, the store buttons are left as they were. With two or more, the
		// two buttons always show different apps.
		if (GameSettings.Instance.About.PelteNixList.Count < 2)
		{
			return;
		}

		int appIndex = Random.Range(0, GameSettings.Instance.About.PelteNixList.Count);
		setStoreButton(StoreButton, appIndex, StoreImage);
		// For example, with 3 apps and a random start of 2, the buttons show apps 2 and then 0.
		appIndex = (appIndex + 1) % GameSettings.Instance.About.PelteNixList.Count;
		setStoreButton(StoreButton2, appIndex, StoreImage2);
	}

	/// <summary>
	/// Opens this game's own store page, passing the GooglePlayId and AppStoreId from settings, and
	/// then logs an "Impression" event carrying the game name.
	/// </summary>
	void setStarButton(UnityEngine.UI.Button i_StoreButton)
	{
		i_StoreButton.onClick.RemoveAllListeners();
		i_StoreButton.onClick.AddListener(() =>
		{
			Utils.OpenUrlStore(GameSettings.Instance.About.GooglePlayId, GameSettings.Instance.About.AppStoreId);
			AnalyticsManager.LogEvent("Impression", "OpenUrl", GameSettings.Instance.General.GameName);
		});
	}

	void setStoreButton(UnityEngine.UI.Button i_StoreButton, int i_ID, UnityEngine.UI.Image i_StoreImage = null)
	{
		if (i_ID < GameSettings.Instance.About.PelteNixList.Count)
		{
			// The image is optional; without one, only the click action is replaced.
			if (i_StoreImage != null)
			{
				i_StoreImage.sprite = GameSettings.Instance.About.PelteNixList[i_ID].Sprite;
			}

			i_StoreButton.onClick.RemoveAllListeners();
			// The index is captured, so the entry's store ids and name are read from the list at
			// click time.
			i_StoreButton.onClick.AddListener(() =>
			{
				Utils.OpenUrlStore(GameSettings.Instance.About.PelteNixList[i_ID].AndroidStoreId,
					GameSettings.Instance.About.PelteNixList[i_ID].iOSStoreId);

				AnalyticsManager.LogEvent("Impression", "OpenUrl",
					GameSettings.Instance.About.PelteNixList[i_ID].Name);
			});
		}
    }

	void OnSoundButtonClick()
	{
		// Music and SFX are each inverted independently, so if they differ they stay different.
		// For example, music muted with SFX on becomes music on with SFX muted, and the toggle
		// follows only the music flag.
		StorageManager.StorageData.IsMusicMuted = !StorageManager.StorageData.IsMusicMuted;
		StorageManager.StorageData.IsSFXMuted = !StorageManager.StorageData.IsSFXMuted;
	}

	public void OnStorage_DataSaved()
	{
        
	}

	public void OnStorage_DataLoaded(StorageData i_StorageData)
	{
        
	}

	/// <summary>
	/// Any stored value change re-reads the music flag, which keeps the icon in step with changes
	/// made here or through Screen_Settings.
	/// </summary>
	public void OnStorage_DataValueChanged(StorageData i_StorageData)
	{
		SetImageToggleState();
	}
}
