/*
 * Spins a coin around a child transform's Y axis and lets the head ball of a snake consume it once
 * per activation. The coin colour comes from configuration on enable. A pickup spawns a particle
 * and a sound, and only for the player snake it spawns one pooled coin animation under the coin
 * GUI for each granted coin. Afterwards the coin always goes back to the pool.
 */
using DG.Tweening;

using System.Collections.Generic;

using UnityEngine;

public class Coin : MonoBehaviour
{
    #region Insepector variables

    public GameObject PickUpParticlePrefab;
    public List<MeshColor> MeshColors;
    public RotationAnimationData RotationAnimation;

    #endregion //Insepector variables

    #region Member variables

    bool m_IsCanPickup;

    float m_RotationNow;

    #endregion //Member variables

    private void OnEnable()
    {
        // Starts from the transform's current Y angle so the spin continues from the prefab's pose
        // instead of snapping to zero.
        m_RotationNow = RotationAnimation.RotationTransfor.localRotation.eulerAngles.y;

        m_IsCanPickup = true;
        foreach (MeshColor item in MeshColors)
        {
            // Null entries in the list are skipped.
            if (item != null)
                item.SetColor(GameConfiguration.Instance.Color.CoinColor);
        }
    }

    private void Update()
    {
        // The angle keeps growing without wrapping, which Quaternion.Euler accepts; Velocity 90
        // over 2 seconds adds 180 degrees.
        m_RotationNow += RotationAnimation.Velocity * Time.deltaTime;
        RotationAnimation.RotationTransfor.localRotation = Quaternion.Euler(0, m_RotationNow, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake") && m_IsCanPickup)
        {
            SnakeBall ball = other.GetComponent<SnakeBall>();

            // Only the snake's first ball counts; contact by body balls leaves the coin available.
            if (ball != null && ball.IsFirstBall)
            {
                m_IsCanPickup = false;
                GameObject particle = MKObjectPool.Instance.GetObjectForType(PickUpParticlePrefab);
                particle.transform.position = transform.position;
                particle.SetActive(true);

                MKAudioManager.Instance.PlaySound("BallPickup", GameConfiguration.Instance.AudioData.GetVolume(transform.position));

                if (ball.Snake.TypeSnake == Snake.SnakeType.Player)
                {
                    int grantCount = GameConfiguration.Instance.Coin.CoinGrantCount.Value;
                    // Runs CoinGrantCount times: a value of 3 spawns three animations, and zero or
                    // less spawns none.
                    while (grantCount > 0)
                    {
                        grantCount--;
                        GameObject particleAnim = MKObjectPool.Instance.GetObjectForType(GameConfiguration.Instance.Coin.PickupAnimation.CoinPickupPrefab, GameConfiguration.Instance.GameMenuCanvasData.CoinGui);
                        particleAnim.transform.position = transform.position;
                        particleAnim.SetActive(true);
                        // Scale and rotation are reset after spawning under the GUI parent, so
                        // each animation starts at unit scale with no rotation.
                        particleAnim.transform.localScale = Vector3.one;
                        particleAnim.transform.localRotation = Quaternion.identity;
                    }
                }

                // Stops any DOTween tweens on this transform before pooling so they do not keep
                // moving it while it waits for reuse.
                transform.DOKill();
                MKObjectPool.Instance.PoolObject(gameObject);
            }
        }
    }

    #region Data strcutures

    [System.Serializable]
    public class RotationAnimationData
    {
        public Transform RotationTransfor;
        public float Velocity;
    }

    #endregion //Data strcutures
}
