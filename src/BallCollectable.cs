/*
 * Marks a collectable ball that takes a snake colour one frame after it is enabled and reports
 * snake contact through a static event instead of acting on it. Subscribers to BallPickupListeners
 * decide whether the pickup counts and then call PickupFinish, which plays a particle tinted in
 * the ball's colour and a sound, then returns the ball to the pool or destroys it. The
 * m_IsCanPickup flag is reset on each enable, so a ball can be finished once per activation.
 */
using System.Collections;

using UnityEngine;

public class BallCollectable : MonoBehaviour
{
    /// <summary>
    /// Initialised with an empty delegate so raising it needs no null check, even when nobody
    /// subscribes.
    /// </summary>
    public static event BallPickupListener BallPickupListeners = delegate { };
    public delegate void BallPickupListener(BallCollectable i_BallCollectable, Collider i_Collider);

    #region Inspector variables

    public GameObject PickUpParticlePrefab;
    public MeshColor MeshColor;
    public bool ToPool;

    #endregion //Inspector variables

    #region Member variables

    bool m_IsCanPickup;
    int m_ColorIndex;

    #endregion //Member variables

    #region Properties

    /// <summary>
    /// Index into SnakeColors, picked on enable; before the coroutine runs it still holds the
    /// previous activation's value or zero.
    /// </summary>
    public int ColorIndex => m_ColorIndex;

    #endregion //Properties

    #region Behaviour functions

    private void OnEnable()
    {
        m_IsCanPickup = true;
        StartCoroutine(initColorCoroutine());
    }

    //Это должно произойти после того как змейка установит колор инекс, так что даем 1 фрейм
    IEnumerator initColorCoroutine()
    {
        yield return new WaitForEndOfFrame();
        m_ColorIndex = GameConfiguration.Instance.Color.GetRandomUsedSnake();
        MeshColor.SetColor(GameConfiguration.Instance.Color.SnakeColors[m_ColorIndex]);
    }

    public void PickupFinish()
    {
        if (m_IsCanPickup)
        {
            // Cleared before any other work, so a second call or a later trigger in the same
            // activation does nothing.
            m_IsCanPickup = false;
            GameObject particle = MKObjectPool.Instance.GetObjectForType(PickUpParticlePrefab);
            ParticleSystem pSys = particle.GetComponent<ParticleSystem>();
            particle.transform.position = transform.position;
            ParticleSystem.MainModule mm = pSys.main;
            //Ставим цвет как у змеюки
            mm.startColor = GameConfiguration.Instance.Color.SnakeColors[m_ColorIndex];
            particle.SetActive(true);

            MKAudioManager.Instance.PlaySound("BallPickup", GameConfiguration.Instance.AudioData.GetVolume(transform.position));

            if (ToPool)
            {
                MKObjectPool.Instance.PoolObject(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake") && m_IsCanPickup)
        {
            // Only reports the contact; the ball stays until a listener calls PickupFinish.
            BallPickupListeners(this, other);
        }
    }

    #endregion // Behaviour functions
}
