// Stand-in for UnityEngine (the Unity engine, a host program): UnityEngine.Events
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners added at run time are not serialized, so a cloned object starts with none (as in Unity).
    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveAllListeners() => m_Calls.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }
}
