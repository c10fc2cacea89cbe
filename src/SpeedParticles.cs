/*
 * Scales a particle system's emission rate and start speed while the player snake is boosting and
 * restores them when the boost stops. Start caches the original values and subscribes to the
 * static boost events on Snake, and OnDestroy unsubscribes. Boosts of other snake types are
 * ignored.
 */
using UnityEngine;

public class SpeedParticles : MonoBehaviour
{
    public float RateOverTimeKof;
    public float StartSpeedKof;

    float m_OriginRateOverTime;

    float m_StartSpeedMin;
    float m_StartSpeedMax;
    ParticleSystem.MainModule m_MainModule;
    ParticleSystem.EmissionModule m_EmissionModule;
    ParticleSystem m_ParticleSystem;

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
        // The module structs act on the particle system itself, so setting their properties later
        // changes the live system.
        m_MainModule = m_ParticleSystem.main;
        m_StartSpeedMin = m_MainModule.startSpeed.constantMin;
        m_StartSpeedMax = m_MainModule.startSpeed.constantMax;
        m_EmissionModule = m_ParticleSystem.emission;
        // The originals are cached once, so repeated boosts scale the base values rather than
        // values already scaled.
        m_OriginRateOverTime = m_EmissionModule.rateOverTime.constant;

        Snake.BoostActivatedListeners += boostActivatedCallback;
        Snake.BoostStopListeners += boostStopCallback;
    }

    private void OnDestroy()
    {
        Snake.BoostActivatedListeners -= boostActivatedCallback;
        Snake.BoostStopListeners -= boostStopCallback;
    }

    private void boostActivatedCallback(Snake i_Snake)
    {
        if (i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            // MinMaxCurve is a struct, so it is copied, edited and assigned back.
            ParticleSystem.MinMaxCurve rateCvr = m_EmissionModule.rateOverTime;
            // Rate uses RateOverTimeKof: 20 per second × 1.5 gives 30.
            rateCvr.constant = m_OriginRateOverTime * RateOverTimeKof;
            m_EmissionModule.rateOverTime = rateCvr;

            rateCvr = m_MainModule.startSpeed;
            // Start speed uses StartSpeedKof: a range of 5–8 × 2 gives 10–16.
            rateCvr.constantMin = m_StartSpeedMin * StartSpeedKof;
            rateCvr.constantMax = m_StartSpeedMax * StartSpeedKof;
            m_MainModule.startSpeed = rateCvr;
        }
    }

    private void boostStopCallback(Snake i_Snake)
    {
        if (i_Snake.TypeSnake == Snake.SnakeType.Player)
        {
            ParticleSystem.MinMaxCurve rateCvr = m_EmissionModule.rateOverTime;
            // Restores the cached values exactly, so a stop without an earlier boost changes
            // nothing.
            rateCvr.constant = m_OriginRateOverTime;
            m_EmissionModule.rateOverTime = rateCvr;

            rateCvr = m_MainModule.startSpeed;
            rateCvr.constantMin = m_StartSpeedMin;
            rateCvr.constantMax = m_StartSpeedMax;
            m_MainModule.startSpeed = rateCvr;
        }
    }
}
