/*
 * Fades the attached Image toward either transparent or the configured fade alpha. The fade uses
 * the configured color and time. When the tween completes, the object stays active only if it
 * ended mostly opaque, and the callback stored at the last Fade call is invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CanvasFade : MonoBehaviour
{
    private TweenCallback m_TweenCallback;

    public void Fade(float i_EndValue, TweenCallback i_TweenCallback)
    {
        // Any target above half the configured alpha snaps to the full alpha, so every call
        // becomes a fade-in or a fade-out. For example, with Alpha 0.8 a target of 0.5 becomes
        // 0.8.
        if (i_EndValue > GameConfiguration.Instance.FadeData.Alpha * 0.5f)
        {
            i_EndValue = GameConfiguration.Instance.FadeData.Alpha;
        }

        m_TweenCallback = i_TweenCallback;
        Image image = GetComponent<Image>();
        if (image != null)
        {
            gameObject.SetActive(true);
            image.enabled = true;

            Color color = GameConfiguration.Instance.FadeData.Color;
            // The fade starts from the opposite end: a fade-in starts at 0 and a fade-out starts
            // at the full configured alpha.
            color.a = i_EndValue > GameConfiguration.Instance.FadeData.Alpha * 0.5f ? 0 : GameConfiguration.Instance.FadeData.Alpha;
            image.color = color;

            image.DOFade(i_EndValue, GameConfiguration.Instance.FadeData.Time).OnComplete(fadeCompletedCallback);
        }
    }

    private void fadeCompletedCallback()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            // This uses the same half-alpha threshold as Fade.
            gameObject.SetActive(image.color.a > GameConfiguration.Instance.FadeData.Alpha * 0.5f);
            if (m_TweenCallback != null)
            {
                m_TweenCallback();
            }
        }
    }
}
