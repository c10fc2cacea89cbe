using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Instance is the live component of type T: the one that woke first, else the one found in the
    /// loaded scenes, else null (a destroyed instance counts as null, as Unity compares it).
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if ((UnityEngine.Object)s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                }

                return (UnityEngine.Object)s_Instance == null ? null : s_Instance;
            }
        }

        protected virtual void Awake()
        {
            if ((UnityEngine.Object)s_Instance == null)
            {
                s_Instance = (T)this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
