/*
 * Animates a row of meshes so that one at a time is lifted slightly and shown in the blink colour.
 * The highlight moves to the next mesh every TimeBlink seconds and wraps back to the first. The
 * first mesh's local Y is used as the rest height for all of them, and nothing runs when the list
 * is empty.
 */
using System.Collections.Generic;

using UnityEngine;

public class SpeedArrow03 : MonoBehaviour
{
    public static event SpeedActivateListener SpeedActivateListeners = delegate { };
    public delegate void SpeedActivateListener(SpeedArrow i_SpeedArrow, Collider i_Collider);

    #region Inspector variables

    public List<MeshColor> MeshColors;
    public AnimationData Animation;

    #endregion //Inspector variables

    [System.Serializable]
    public class AnimationData
    {
        public float TimeBlink;
        public Color ColorBlink;
        public Color ColorNormal;
    }

    int m_MeshActiveIndex;
    float m_NormalYPos;
    float m_ActiveYPos;
    void Start()
    {
        if (MeshColors.Count > 0)
        {
            m_NormalYPos = MeshColors[0].transform.localPosition.y;
            // The active mesh sits 0.01 units above the rest height.
            m_ActiveYPos = m_NormalYPos + 0.01f;
            // Starting at -1 makes the first step highlight index 0.
            m_MeshActiveIndex = -1;
            StartCoroutine(animationStepCoroutine());
        }
    }

    /// <summary>
    /// Each step starts a new coroutine instead of looping, so the cycle runs until the object is
    /// disabled or destroyed; with three meshes the highlight goes 0, 1, 2, 0.
    /// </summary>
    System.Collections.IEnumerator animationStepCoroutine()
    {
        //Вычисляем какой меш будет моргать
        m_MeshActiveIndex++;
        if (m_MeshActiveIndex >= MeshColors.Count)
        {
            m_MeshActiveIndex = 0;
        }

        //Выставляем цвета
        for (int i = 0; i < MeshColors.Count; i++)
        {
            // Only Y changes; each mesh keeps its X and Z.
            MeshColors[i].transform.localPosition = new Vector3(
                    MeshColors[i].transform.localPosition.x,
                    i == m_MeshActiveIndex ? m_ActiveYPos : m_NormalYPos,
                    MeshColors[i].transform.localPosition.z);

            MeshColors[i].SetColor(i == m_MeshActiveIndex ? Animation.ColorBlink : Animation.ColorNormal);
        }

        //Ждем
        yield return new WaitForSeconds(Animation.TimeBlink);

        //Вызываем СЕБЯ
        StartCoroutine(animationStepCoroutine());
    }

    #region Callbacks

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake"))
        {
        }
    }

    #endregion //Callbacks
}
