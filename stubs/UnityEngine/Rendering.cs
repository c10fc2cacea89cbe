// Stand-in for UnityEngine (the Unity engine, a host program): renderers, meshes, materials, sprites (data only, nothing is drawn)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;
        internal Material() { }
        public Material(Material source) { name = source.name; m_Color = source.m_Color; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        bool m_OwnsMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        internal Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; m_OwnsMaterial = false; } }
        // As in Unity: the first access gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial)
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    m_OwnsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    // Plain data: the trail colours the game sets; nothing is drawn.
    public class TrailRenderer : Renderer
    {
        [SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;

        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }
        public void Clear() { } // no trail is drawn here, so there are no points to drop
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    // Array properties hand out and store copies, as Unity's do.
    public class Mesh : Object
    {
        [SerializeField] Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] Vector2[] m_UV = new Vector2[0];
        [SerializeField] Bounds m_Bounds;

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])value.Clone(); }
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    // Applies to the object and its children: Selectable.IsInteractable reads `interactable`.
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}
