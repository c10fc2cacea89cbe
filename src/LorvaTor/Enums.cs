using System;

namespace LorvaTor
{
    public enum eGameMode
    {
        Default
    }

    public enum eGameState
    {
        Idle,
        Playing,
        Paused,
        QuitMenuOpened,
        IsReloading,
        GamePreOver,
        GameOver,
        Finished
    }

    public enum eSocialPlatform
    {
        Facebook,
        GameCenter,
        GooglePlay
    }

    [Flags]
    public enum eMessageBoxButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Next = 8
    }

    public enum RemoteSettingsUpdateState
    {
        ServerUpdate,
        Timeout
    }

    /// <summary>
    /// Records the script execution order a class expects; the LifeCycleManager orders attachers by
    /// GetExecutionOrder, which each class keeps equal to this value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ExecutionOrderAttribute : Attribute
    {
        public int Order;

        public ExecutionOrderAttribute(int i_Order)
        {
            Order = i_Order;
        }
    }
}
