/*
 * Runs once on Start. If GameConfiguration.Instance.CurveData.IsWork is set, the shared mesh's
 * vertical bounds extent is widened to 10000; otherwise the bounds are recomputed from the
 * vertices.
 */
using UnityEngine;

public class CurveBounds : MonoBehaviour
{

	void Start()
	{
		UpdateBounds();
	}

	public void UpdateBounds()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			if (GameConfiguration.Instance.CurveData.IsWork)
			{
				Bounds bounds = meshFilter.sharedMesh.bounds;
				// Only the y extent changes, and the center and x/z extents stay as they were. The
				// result is written back to sharedMesh, so every object that uses this mesh sees
				// the widened bounds.
				bounds.extents = new Vector3(bounds.extents.x, 10000, bounds.extents.z);
				meshFilter.sharedMesh.bounds = bounds;
			}
			else
			{
				meshFilter.sharedMesh.RecalculateBounds();
			}

		}
	}
}
