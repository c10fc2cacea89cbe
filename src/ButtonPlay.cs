/// <summary>
/// Play button: Down starts the game and skips the base click sound.
/// </summary>
public class ButtonPlay : ButtonBase
{
    public override void Down()
    {
        MKGameDataManager.Instance.SetGameStart();
    }
}
