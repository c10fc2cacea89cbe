/// <summary>
/// Restart button: Down plays the click sound, restarts the level, then logs the click.
/// </summary>
public class ButtonRestart : ButtonBase
{
    private void Start()
    {
    }

    public override void Down()
    {
        base.Down();
        Mediator.Instance.RestartLevel();
        UserDataManager.Instance.ButtonClick("ButtonRestart");
    }
}
