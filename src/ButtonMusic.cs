/// <summary>
/// Music toggle: Down flips the music mute flag and logs the click; updateState ignores its
/// argument and shows the manager's current music flag.
/// </summary>
public class ButtonMusic : ButtonAudioBase
{
    public override void Down()
    {
        MKAudioManager.Instance.IsMusicMute = !MKAudioManager.Instance.IsMusicMute;
        updateState(MKAudioManager.Instance.IsMusicMute);
        UserDataManager.Instance.ButtonClick("ButtonMusic");
        base.Down();
    }

    protected override void updateState(bool i_IsMute)
    {
        base.updateState(MKAudioManager.Instance.IsMusicMute);
    }
}
