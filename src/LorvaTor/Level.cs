/*
 * Pairs a level identity record, a name plus a rank that defaults to -1, with a component that
 * builds that record from its GameObject name on Awake.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace LorvaTor
{
    public class LevelData
    {
        public string Name;

        public int Rank;

        public LevelData(string i_Name, int i_Rank = -1)
        {
            Name = i_Name;
            Rank = i_Rank;
        }


        /// <summary>
        /// An integer name is stored as its decimal string, so LevelData(7) has Name "7" and Rank
        /// -1.
        /// </summary>
        public LevelData(int i_Name, int i_Rank = -1)
        {
            Name = i_Name.ToString();
            Rank = i_Rank;
        }
    }

    public class Level : MonoBehaviour
    {
        public LevelData LevelData;

        private void Awake()
        {
            LevelData = new LevelData(name);
        }
    }
}
