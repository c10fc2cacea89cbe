// Stand-in for UnityEngine (the Unity engine, a host program): ParticleSystem settings and play state (nothing is simulated or drawn)
using System;

namespace UnityEngine
{

    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient m_StartColor = Color.white;
        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] MinMaxCurve m_RateOverTime = 10f;
        /// <summary>
        /// Starts false, and only Play sets it, so a system never starts on its own; in Unity,
        /// play-on-awake is on by default.
        /// </summary>
        bool m_Playing;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public bool isPlaying => m_Playing;
        /// <summary>
        /// Play and Stop set only this system's flag; Unity's Play and Stop also reach child
        /// particle systems by default.
        /// </summary>
        public void Play() => m_Playing = true;
        public void Stop() => m_Playing = false;

        // Module handles write straight through to their system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public MinMaxGradient startColor { get => m_System.m_StartColor; set => m_System.m_StartColor = value; }
            public MinMaxCurve startSpeed { get => m_System.m_StartSpeed; set => m_System.m_StartSpeed = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
        }

        // As in Unity, `constant` and `constantMax` are the same value.
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] float m_ConstantMin, m_ConstantMax;
            public MinMaxCurve(float constant) { m_ConstantMin = 0; m_ConstantMax = constant; }
            public MinMaxCurve(float min, float max) { m_ConstantMin = min; m_ConstantMax = max; }
            public float constant { get => m_ConstantMax; set => m_ConstantMax = value; }
            public float constantMin { get => m_ConstantMin; set => m_ConstantMin = value; }
            public float constantMax { get => m_ConstantMax; set => m_ConstantMax = value; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] Color m_Color;
            public MinMaxGradient(Color color) { m_Color = color; }
            public Color color { get => m_Color; set => m_Color = value; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
