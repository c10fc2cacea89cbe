/*
 * Colors a snake's trail particles and trail line from the snake's palette entry, then clears the
 * line's existing points.
 */
using UnityEngine;

public class SnakeTrail : MonoBehaviour
{
	public TrailRenderer TrailRenderer;

	public ParticleSystem ParticleSystem;

	private void Start()
	{
	}

	public void Init(Snake i_Snake)
	{
		Color color = GameConfiguration.Instance.Color.SnakeColors[i_Snake.ColorIndex];
		if (ParticleSystem != null)
		{
			ParticleSystem.MainModule main = ParticleSystem.main;
			main.startColor = color;
		}
		if (TrailRenderer != null)
		{
			// Only the RGB comes from the snake color; the start and end alpha values stay as they
			// were set.
			color.a = TrailRenderer.startColor.a;
			TrailRenderer.startColor = color;
			color.a = TrailRenderer.endColor.a;
			TrailRenderer.endColor = color;
			TrailRenderer.Clear();
		}
	}
}
