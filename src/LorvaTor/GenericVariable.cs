using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// A value kept in an asset so components can share it by reference.
    /// </summary>
    public class GenericVariable<T> : ScriptableObject
    {
        public T Value;
    }
}
