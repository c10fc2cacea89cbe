/*
 * Removes an object once the main camera has moved more than 50 units past it along Z. It checks
 * only once every 51 frames to keep Update cheap. Depending on ToPool, the object returns to the
 * pool or is destroyed after half a second.
 */
using UnityEngine;

public class DistanceDestroyer : MonoBehaviour
{
    const float k_Distance = 50f;
    const int k_CheckFrameCount = 50;
    #region Inseprector variables

    public bool ToPool;

    #endregion //Inseprector variables

    #region Member variables

    Transform m_CheckTransform;
    int m_CheckFrameNow;

    #endregion //Member variables

    void OnEnable()
    {
        // The camera transform is cached once and kept when the object is reused from the pool.
        if (m_CheckTransform == null)
        {
            m_CheckTransform = Camera.main.transform;
        }
        m_CheckFrameNow = k_CheckFrameCount;
    }

    void Update()
    {
        m_CheckFrameNow--;
        if (m_CheckFrameNow < 0)
        {
            m_CheckFrameNow = k_CheckFrameCount;
            // Positive when the object is behind the camera; camera z 120 and object z 60 give 60,
            // which is over the limit.
            if (m_CheckTransform.position.z - transform.position.z > k_Distance)
            {
                m_CheckFrameNow = 99999;//Чтобы не было дальнейших вызовов апдейта
                if (ToPool)
                {
                    MKObjectPool.Instance.PoolObject(gameObject);
                }
                else
                {
                    // Moved to the origin for the half-second before destruction.
                    transform.position = Vector3.zero;
                    Destroy(gameObject, 0.5f);
                }
            }
        }
    }
}
