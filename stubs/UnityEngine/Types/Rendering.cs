// Stands in for the Unity engine's rendering components and assets (UnityEngine.Renderer, MeshRenderer,
// SpriteRenderer, Material, Shader, Mesh, MeshFilter, Gizmos). Nothing is drawn: each keeps the state that code sets
// and reads back. Renderer.material makes the renderer's own copy of its shared material on first use, as the
// engine does; Renderer.bounds is the box of the object's mesh (if any) placed at the object's position and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        // Any shader name is found: there is no renderer to lack it.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find gives null for a name it cannot find. Here every name, even a
            // misspelt one, gets a Shader, and later calls with that name get the same instance
            // back.
            Shader shader;
            if (!s_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                s_shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            mainTexture = source.mainTexture;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture { get; set; }

        public void SetColor(string propertyName, Color value) { m_colors[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }
    }

    public class Renderer : Component
    {
        private Material m_sharedMaterial;
        private bool m_ownMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set
            {
                m_sharedMaterial = value;
                m_ownMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!m_ownMaterial)
                {
                    m_sharedMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material(Shader.Find("Standard"));
                    m_ownMaterial = true;
                }
                return m_sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                var world = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(m.MultiplyPoint3x4(local.center + corner));
                }
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[]) m_vertices.Clone(); }
            set
            {
                m_vertices = value != null ? (Vector3[]) value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Bounds bounds { get; private set; }

        private void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (Vector3 v in m_vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                // In Unity, the first read of mesh makes the filter its own copy of an assigned
                // shared mesh. Here the shared mesh itself is returned, so edits reach every
                // filter that shares it; only a null mesh is replaced by a new one, as in Unity.
                if (sharedMesh == null)
                {
                    sharedMesh = new Mesh();
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    // Editor drawing aids: the state is kept, nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
