/*
 * Scrolls an arrow's texture by shifting mesh UVs each frame and reports snake contact through a
 * static event. Init gives the arrow its own copy of the mesh, so scrolling does not touch other
 * objects that share the original, and OnDestroy frees that copy.
 */
using UnityEngine;

public class SpeedArrow : MonoBehaviour
{
    public static event SpeedActivateListener SpeedActivateListeners = delegate { };
    public delegate void SpeedActivateListener(SpeedArrow i_SpeedArrow, Collider i_Collider);

    #region Inspector variables

    public float AnimationSpeed;
    public float UVScale;
    public MeshFilter MeshFilter;

    #endregion //Inspector variables

    Mesh m_Mesh;
    Vector2[] m_UVs;

    void Start()
    {
        Init();
    }

    void Update()
    {
        for (int i = 0; i < m_UVs.Length; i++)
        {
            // V offsets keep increasing; AnimationSpeed 2 adds 2 per second to every vertex.
            m_UVs[i].y += AnimationSpeed * Time.deltaTime;
        }
        m_Mesh.uv = m_UVs;
    }

    void OnDestroy()
    {
        Destroy(m_Mesh);
    }

    public void Init()
    {
        // The copy is made before the UVs are read, so all later writes go to this arrow's mesh
        // only.
        MeshFilter.sharedMesh = Instantiate(MeshFilter.sharedMesh);
        m_Mesh = MeshFilter.sharedMesh;
        m_UVs = m_Mesh.uv;
        for (int i = 0; i < m_UVs.Length; i++)
        {
            // Applied once at init; UVScale 2 turns a V range of 0 to 1 into 0 to 2.
            m_UVs[i].y *= UVScale;
        }
        m_Mesh.uv = m_UVs;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Snake"))
        {
            SpeedActivateListeners(this, other);
        }
    }
}
