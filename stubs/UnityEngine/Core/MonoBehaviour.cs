// Stand-in for UnityEngine (the Unity engine, a host program): MonoBehaviour with coroutines and Invoke,
// the yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Engine.Running(go))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, root = routine };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.StepCoroutine(co);
            return co;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }

        public void Invoke(string methodName, float time) =>
            Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, due = Time.timeD + time });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double until;
        internal bool done;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= yieldFrame) return false;
            return wait switch
            {
                WaitForSeconds _ => Time.timeD >= until - 1e-5,
                AsyncOperation a => a.isDone,
                Coroutine c => c.done,
                _ => true,
            };
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Scene loads/unloads complete inside the frame loop; subclasses (a web request) may override isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone => done;
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, unlike Unity, which reports intermediate
        /// values while an operation runs.
        /// </summary>
        public virtual float progress => done ? 1f : 0f;
        internal void Complete() => done = true;
    }
}
