/*
 * A Unity component whose only effect is requiring a MeshRenderer on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MKMeshRenderer2D : MonoBehaviour
{
    void Start()
    {

    }
}
