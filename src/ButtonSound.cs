public class ButtonSound : ButtonAudioBase
{
    /// <summary>
    /// Flips sound mute before base.Down, so turning sound back on plays the click at once.
    /// </summary>
    public override void Down()
    {
        MKSingletonMB<MKAudioManager>.Instance.IsSoundMute =
            !MKSingletonMB<MKAudioManager>.Instance.IsSoundMute;
        updateState(MKSingletonMB<MKAudioManager>.Instance.IsSoundMute);
        UserDataManager.Instance.ButtonClick("ButtonSound");
        base.Down();
    }

    /// <summary>
    /// Reads the live sound mute flag instead of the argument.
    /// </summary>
    protected override void updateState(bool i_IsMute)
    {
        base.updateState(MKSingletonMB<MKAudioManager>.Instance.IsSoundMute);
    }
}
