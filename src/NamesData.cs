/*
 * Hands out display names without repeats. InitNewIndexes fills a pool of indexes into Names, and
 * each GetNewName call removes one at random. Once the pool is empty, names are drawn at random
 * with repeats. InitNewIndexes must run before the first GetNewName.
 */
using System.Collections.Generic;
using UnityEngine;

#region Public Data Class
[System.Serializable]
public class NamesData 
{
    #region Public Variables
    public string PlayerName;
    public List<string> Names;
    #endregion Public Variables

    #region Private Variables
    private List<int> m_Indexes;
    #endregion Private Variables

    #region Public Methods
    public void InitNewIndexes()
    {
        m_Indexes = new List<int>();

        for (int i = 0; i < Names.Count; i++)
        {
            m_Indexes.Add(i);
        }
    }

    public string GetNewName()
    {
        if(m_Indexes.Count > 0)
        {
            // Int Random.Range excludes its upper bound, so the drawn index is always inside the
            // pool.
            int l_Index = Random.Range(0, m_Indexes.Count);

            string l_Name = Names[m_Indexes[l_Index]];
            m_Indexes.RemoveAt(l_Index);

            return l_Name;
        }
        else
        {
            // Names must not be empty here, because indexing an empty list throws.
            return Names[Random.Range(0, Names.Count)];
        }
    }
    #endregion Public Methods
}
#endregion Public Data Class
