using UnityEngine;

/// <summary>
/// Tints one renderer. The renderer is taken from this object when none is assigned.
/// </summary>
public class MeshColor : MonoBehaviour
{
	public Renderer Renderer;

	/// <summary>
	/// Writes the renderer's own material, so other users of the shared material keep their colour.
	/// </summary>
	public void SetColor(Color i_Color)
	{
		if (Renderer == null)
		{
			Renderer = GetComponent<Renderer>();
		}

		Renderer.material.color = i_Color;
	}
}
