/*
 * Shows and flips the stored music, SFX and vibration settings. Each click handler only inverts
 * one stored flag, and the toggle images are redrawn in SetStates. SetStates runs at Init and
 * again on every stored value change, so the toggles follow the flags whichever screen changed
 * them.
 */
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class Screen_Settings : MenuScreenBase, IStorageEvents
{
	[NotNull] public ImageToggle MusicButtonToggle;
	[NotNull] public ImageToggle SFXButtonToggle;
	[NotNull] public ImageToggle VibrationButtonToggle;

	protected override void SetRefs()
	{
		base.SetRefs();
		MusicButtonToggle = transform.FindDeepChild("Music Button Toggle").GetComponent<ImageToggle>();
		SFXButtonToggle = transform.FindDeepChild("SFX Button Toggle").GetComponent<ImageToggle>();
		VibrationButtonToggle = transform.FindDeepChild("Vibration Button Toggle").GetComponent<ImageToggle>();
	}

	protected override void Init()
	{
		base.Init();
		SetStates();
	}

	public void OnMusicButtonClick()
	{
        StorageManager.StorageData.IsMusicMuted = !StorageManager.StorageData.IsMusicMuted;
    }

	public void OnSFXButtonClick()
	{
        StorageManager.StorageData.IsSFXMuted = !StorageManager.StorageData.IsSFXMuted;
    }

	public void VibrationButtonClick()
	{
        StorageManager.StorageData.IsVibrationOn = !StorageManager.StorageData.IsVibrationOn;
    }

	void SetStates()
	{
		// Music and SFX toggles show the inverse of the muted flags, so IsMusicMuted true gives
		// Set(false). The vibration toggle shows its flag directly.
		MusicButtonToggle.Set(!StorageManager.StorageData.IsMusicMuted);
		SFXButtonToggle.Set(!StorageManager.StorageData.IsSFXMuted);
		VibrationButtonToggle.Set(StorageManager.StorageData.IsVibrationOn);
	}

	public void OnStorage_DataSaved()
	{
        
	}

	public void OnStorage_DataLoaded(StorageData i_StorageData)
	{
        
	}

	public void OnStorage_DataValueChanged(StorageData i_StorageData)
	{
		SetStates();
	}
}
