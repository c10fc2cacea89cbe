/*
 * Records a trail of points along with the length of each segment, and samples a position at a
 * given distance along it, either forward from the oldest point or back from the newest.
 * AddFirstPoint seeds the trail and must come before AddPoint, which reads the last stored point.
 * After seeding, Positions always holds one more entry than Distances, with segment i joining
 * positions i and i+1. Old segments are dropped so the kept length stays near k_MaxDistance.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathData
{
    #region Private Variables
    private const float k_MaxDistance = 100f;

    private List<Vector3> m_Positions;
    private List<float> m_Distances;
    private float m_Distance;
    #endregion Private Variables

    #region Public Construcor
    public PathData()
    {
        m_Positions = new List<Vector3>();
        m_Distances = new List<float>();
    }
    #endregion Public Construcor

    #region Puiblic Properties
    public float Distance
    {
        get
        {
            return m_Distance;
        }
    }
    #endregion

    #region Public Methods
    public void AddFirstPoint(Vector3 i_FirstPoint)
    {
        m_Positions.Add(i_FirstPoint);
    }

        public void AddPoint(Vector3 i_Point)
    {
        float l_Distance = (i_Point - m_Positions[m_Positions.Count - 1]).magnitude;

        m_Positions.Add(i_Point);
        m_Distances.Add(l_Distance);
        m_Distance += l_Distance;

        // The oldest segment is dropped only if the remaining segments still exceed k_MaxDistance,
        // so once that length is reached the kept length stays just above 100. At most one segment
        // is removed per call.
        if(m_Distance - m_Distances[0] > k_MaxDistance)
        {
            m_Distance -= m_Distances[0];
            m_Distances.RemoveAt(0);
            m_Positions.RemoveAt(0);
        }
    }

    /// <summary>
    /// Walks back from the newest segment. Example: segments of length 3 and 4 with i_Distance 5
    /// reach the 3-long segment and return Lerp(P1, P0, 1/3). Past the whole length, the method
    /// returns Vector3.zero.
    /// </summary>
    public Vector3 GetPointBack(float i_Distance)
    {
        float l_Distance = 0f;
        for (int i = m_Distances.Count - 1; i >= 0; i--)
        {
            l_Distance += m_Distances[i];

            if(i_Distance < l_Distance)
            {
                return Vector3.Lerp(m_Positions[i + 1], m_Positions[i], 
                    (i_Distance - (l_Distance - m_Distances[i])) / m_Distances[i]);
            }
        }

        return Vector3.zero;
    }

    public Vector3 GetPoint(float i_Distance)
    {
        float l_Distance = 0f;
        for (int i = 0; i < m_Distances.Count; i++)
        {
            l_Distance += m_Distances[i];

            // The <= comparison makes a distance equal to the total land exactly on the last
            // point. Beyond the total, the method returns Vector3.zero.
            if (i_Distance <= l_Distance)
            {
                return Vector3.Lerp(m_Positions[i], m_Positions[i + 1], 
                    (i_Distance - (l_Distance - m_Distances[i])) / m_Distances[i]);
            }
        }

        return Vector3.zero;
    }
    #endregion Public Methods
}
