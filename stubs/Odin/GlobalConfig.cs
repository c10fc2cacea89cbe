// Stand-in for Odin Inspector's Sirenix.Utilities GlobalConfig: a ScriptableObject settings asset reached through
// a static Instance, created on first use (the host fills its fields as Unity would load the asset).
using System;
using UnityEngine;

namespace Sirenix.Utilities
{
    public class GlobalConfigAttribute : Attribute
    {
        public bool UseAsset;
        public GlobalConfigAttribute(string assetPath) { }
    }

    public abstract class GlobalConfig<T> : ScriptableObject where T : GlobalConfig<T>, new()
    {
        static T instance;

        static GlobalConfig() { Engine.WorldReset += () => instance = null; }

        public static T Instance
        {
            get
            {
                if (instance == null) instance = CreateInstance<T>();
                return instance;
            }
        }
    }
}
