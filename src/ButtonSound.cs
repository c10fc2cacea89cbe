/// <summary>
/// Sound toggle: Down flips the sound mute flag and logs the click; updateState ignores its
/// argument and shows the manager's current sound flag.
/// </summary>
public class ButtonSound : ButtonAudioBase
{
    public override void Down()
    {
        MKAudioManager.Instance.IsSoundMute = !MKAudioManager.Instance.IsSoundMute;
        updateState(MKAudioManager.Instance.IsSoundMute);
        UserDataManager.Instance.ButtonClick("ButtonSound");
        base.Down();
    }

    protected override void updateState(bool i_IsMute)
    {
        base.updateState(MKAudioManager.Instance.IsSoundMute);
    }
}
