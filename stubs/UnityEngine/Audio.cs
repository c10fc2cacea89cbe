// Stand-in for UnityEngine (the Unity engine, a host program): audio sources and clips (no sound is made)
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // A clip counts as playing until its length has passed on the engine clock (a looping clip for ever).
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Mute, m_Loop;
        bool m_Playing;
        float m_StartTime, m_OneShotsEnd;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool isPlaying =>
            m_Playing && m_Clip != null && (m_Loop || Time.realtimeSinceStartup - m_StartTime < m_Clip.length)
            || Time.realtimeSinceStartup < m_OneShotsEnd;

        public void Play() { m_Playing = true; m_StartTime = Time.realtimeSinceStartup; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) =>
            m_OneShotsEnd = Mathf.Max(m_OneShotsEnd, Time.realtimeSinceStartup + clip.length);
    }
}
