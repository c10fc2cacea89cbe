namespace LorvaTor
{
    /// <summary>
    /// Local notifications hook: subclasses schedule or clear notifications at launch and init.
    /// </summary>
    public class NotificationsManagerBase : LifeCycleAttacher, IInitializationEvents
    {
        protected override int GetExecutionOrder()
        {
            return -1600;
        }

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
        }
    }

    public class SoundManagerBase : LifeCycleAttacher
    {
        protected override int GetExecutionOrder()
        {
            return -1500;
        }
    }

    public class PoolManagerBase : LifeCycleAttacher
    {
        protected override int GetExecutionOrder()
        {
            return -1500;
        }
    }

    /// <summary>
    /// In-app purchase hook. No store is connected in this build, so nothing is ever purchased or
    /// granted here.
    /// </summary>
    public class iAPManagerBase : LifeCycleAttacher, IInitializationEvents
    {
        protected override int GetExecutionOrder()
        {
            return -1500;
        }

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
        }
    }
}
