/*
 * Base for components that run Init once on the first OnEnable, then Late_OnEnable on every enable
 * and Late_OnDisable after the base OnDisable.
 */
using UnityEngine;

namespace LorvaTor
{
    public abstract class LateBehaviour : LifeCycleAttacher
    {
        bool m_IsInit;


        public override void OnEnable()
        {
            base.OnEnable();

            if (!m_IsInit)
            {
                m_IsInit = true;
                Init();
            }

            Late_OnEnable();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            Late_OnDisable();
        }

        protected abstract void Init();
        protected abstract void Late_OnEnable();
        protected abstract void Late_OnDisable();
    }
}
