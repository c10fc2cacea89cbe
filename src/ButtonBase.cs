/*
 * Shared button base: Unity's Start forwards to an overridable start, and Down plays the button
 * click sound.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour
{
    private void Start()
    {
        start();
    }

    protected virtual void start()
    {
    }

    public virtual void Down()
    {
        MKAudioManager.Instance.PlayButton();
    }
}
