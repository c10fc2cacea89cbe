/*
 * Sets the shared mesh's bounds extents to 1000 on X and Y and to zero on Z, keeping the centre;
 * as the mesh is shared, every renderer using it is affected.
 */
using UnityEngine;

public class SetBounds : MonoBehaviour
{
    public void SetBoundsFunc()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        Bounds meshBound = meshFilter.sharedMesh.bounds;
        meshBound.extents = (Vector3.up + Vector3.right) * 1000f;
        meshFilter.sharedMesh.bounds = meshBound;
    }
}
