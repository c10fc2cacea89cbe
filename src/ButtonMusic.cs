public class ButtonMusic : ButtonAudioBase
{
    /// <summary>
    /// Flips music mute and refreshes the icon; base.Down then plays the click sound.
    /// </summary>
    public override void Down()
    {
        MKSingletonMB<MKAudioManager>.Instance.IsMusicMute =
            !MKSingletonMB<MKAudioManager>.Instance.IsMusicMute;
        updateState(MKSingletonMB<MKAudioManager>.Instance.IsMusicMute);
        UserDataManager.Instance.ButtonClick("ButtonMusic");
        base.Down();
    }

    /// <summary>
    /// Reads the live music mute flag, so calls from start and OnEnable show the true state.
    /// </summary>
    protected override void updateState(bool i_IsMute)
    {
        base.updateState(MKSingletonMB<MKAudioManager>.Instance.IsMusicMute);
    }
}
