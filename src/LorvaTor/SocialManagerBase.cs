/*
 * Gives empty hooks for game loop and social login events that subclasses can fill in by
 * overriding the virtual methods; Login and Logout are empty and not virtual.
 */
namespace LorvaTor
{
    public class SocialManagerBase : LifeCycleAttacher, IGameLoopEvents, ISocialEvents
    {
        public SocialManagerBase()
        {
        }

        protected override int GetExecutionOrder()
        {
            // Lower than the -1900 and -1 returned by the remote settings and scene managers.
            return -2400;
        }

        public void Login(eSocialPlatform i_SocialPlatform)
        {}

        public void Logout()
        {}

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {}

        public virtual void OnGame_Start()
        {}

        public virtual void OnGame_Reset()
        {}

        public virtual void OnGame_Pause()
        {}

        public virtual void OnGame_UnPause()
        {}

        public virtual void OnGame_Continue()
        {}

        public virtual void OnGame_OnGamePreOver()
        {}

        public virtual void OnGame_OnGameOver()
        {}

        public virtual void OnSocial_FacebookLogin()
        {}

        public virtual void OnSocial_GameCenterLogin()
        {}

        public virtual void OnSocial_GooglePlayLogin()
        {}
        
    }
}
