/*
 * Measures the frame rate every frequency seconds in a coroutine that never ends, and writes the
 * rounded value to Text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FpsText : MonoBehaviour
{
    public Text Text;
    public float frequency = 0.5f;

    public int FramesPerSec { get; protected set; }

    private void Start()
    {
        if (Text == null)
        {
            Text = GetComponent<Text>();
        }

        StartCoroutine(FPS());
    }

    private IEnumerator FPS()
    {
        while (true)
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);

            // The span is measured with realtimeSinceStartup, so it is real time even if time
            // scale stretches the wait.
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // For example, 31 frames over 0.52 seconds gives 59.6, which rounds to 60.
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            Text.text = FramesPerSec.ToString() + " fps";
        }
    }
}
