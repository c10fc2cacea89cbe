/*
 * Drives an audio toggle button's icon by setting one Image to either the normal or the mute
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAudioBase : ButtonBase
{
    public Image Image;

    public Sprite NormalImage;

    public Sprite MuteImage;

    protected override void start()
    {
        base.start();
        // Both start and every enable pass false, but the audio subclasses ignore that argument
        // and read the manager's real mute flag, so the icon matches the saved state.
        updateState(i_IsMute: false);
    }

    public override void Down()
    {
        base.Down();
    }

    protected virtual void updateState(bool i_IsMute)
    {
        if (i_IsMute)
        {
            Image.sprite = MuteImage;
        }
        else
        {
            Image.sprite = NormalImage;
        }
    }

    private void OnEnable()
    {
        updateState(i_IsMute: false);
    }
}
