using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named sound clips through one source and loops the music through another. Both mute
/// flags are kept in PlayerPrefs; a muted sound is not played at all.
/// </summary>
public class MKAudioManager : MKSingletonMB<MKAudioManager>
{
	[System.Serializable]
	public class SoundData
	{
		public string Name;
		public AudioClip Clip;
		public float Volume = 1f;
	}

	private const string k_PlayerPrefSoundMute = "MKAudioManager.IsSoundMute";
	private const string k_PlayerPrefMusicMute = "MKAudioManager.IsMusicMute";
	private const string k_ButtonSoundName = "Button";

	public List<SoundData> Sounds = new List<SoundData>();
	public AudioClip Music;

	private AudioSource m_SoundSource;
	private AudioSource m_MusicSource;

	public bool IsSoundMute
	{
		get { return PlayerPrefs.GetInt(k_PlayerPrefSoundMute, 0) == 1; }
		set { PlayerPrefs.SetInt(k_PlayerPrefSoundMute, value ? 1 : 0); }
	}

	public bool IsMusicMute
	{
		get { return PlayerPrefs.GetInt(k_PlayerPrefMusicMute, 0) == 1; }
		set
		{
			PlayerPrefs.SetInt(k_PlayerPrefMusicMute, value ? 1 : 0);
			initSources();
			m_MusicSource.mute = value;
		}
	}

	private void Awake()
	{
		initSources();
	}

	public void PlayButton()
	{
		PlaySound(k_ButtonSoundName);
	}

	/// <summary>
	/// i_Volume scales the clip's own volume; a muted sound, a silent volume or an unknown name
	/// plays nothing.
	/// </summary>
	public void PlaySound(string i_Name, float i_Volume = 1f)
	{
		if (IsSoundMute || i_Volume <= 0f)
		{
			return;
		}

		SoundData l_Sound = Sounds.Find(sound => sound.Name == i_Name);
		if (l_Sound == null || l_Sound.Clip == null)
		{
			Debug.LogWarning("[Sound] no clip named " + i_Name);
			return;
		}

		initSources();
		Debug.Log("[Sound] " + i_Name);
		m_SoundSource.PlayOneShot(l_Sound.Clip, l_Sound.Volume * i_Volume);
	}

	/// <summary>
	/// Makes the sources on first use, so a manager created on demand works before its Awake.
	/// </summary>
	private void initSources()
	{
		if (m_SoundSource == null)
		{
			m_SoundSource = gameObject.AddComponent<AudioSource>();
		}

		if (m_MusicSource == null)
		{
			m_MusicSource = gameObject.AddComponent<AudioSource>();
			m_MusicSource.loop = true;
			m_MusicSource.mute = IsMusicMute;
			if (Music != null)
			{
				m_MusicSource.clip = Music;
				m_MusicSource.Play();
			}
		}
	}
}
