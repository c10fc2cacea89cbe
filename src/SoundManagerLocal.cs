/*
 * Declares a GlobalConfig asset under Resources/LocalManagers that holds the audio clip for UI
 * clicks, marked NotNull.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "LocalManagers/SoundManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideMonoScript][HideReferenceObjectPicker]
public class SoundManagerLocal : GlobalConfig<SoundManagerLocal>
{
	[Header("Clips")]
	[NotNull]
	public AudioClip UIClickSFX;
}
