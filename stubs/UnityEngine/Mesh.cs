// Stands in for Unity's Mesh (real vertex, uv, normal, colour and triangle arrays; bounds follow the vertices),
// MeshFilter, Renderer/MeshRenderer/TrailRenderer (.mesh and .material give the object its own copy on first use, as
// Unity does), Material (colour, textures, offset and named properties kept) and Shader.Find (a named shader).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0], mNormals = new Vector3[0];
        Vector2[] mUv = new Vector2[0];
        Color[] mColors = new Color[0];
        int[] mTriangles = new int[0];

        public Bounds bounds { get; private set; }

        public Vector3[] vertices { get => (Vector3[])mVertices.Clone(); set { mVertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector3[] normals { get => (Vector3[])mNormals.Clone(); set => mNormals = (Vector3[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])mUv.Clone(); set => mUv = (Vector2[])value.Clone(); }
        public Color[] colors { get => (Color[])mColors.Clone(); set => mColors = (Color[])value.Clone(); }
        /// <summary>
        /// Unlike Unity, assigning triangles here neither rejects out-of-range indices nor
        /// recalculates bounds.
        /// </summary>
        public int[] triangles { get => (int[])mTriangles.Clone(); set => mTriangles = (int[])value.Clone(); }

        public void Clear()
        {
            mVertices = new Vector3[0]; mNormals = new Vector3[0]; mUv = new Vector2[0]; mColors = new Color[0]; mTriangles = new int[0];
            bounds = default;
        }

        public void MarkDynamic() { }

        // Area-weighted sum of the face normals around each vertex (clockwise front faces).
        public void RecalculateNormals()
        {
            var n = new Vector3[mVertices.Length];
            for (int i = 0; i + 2 < mTriangles.Length; i += 3)
            {
                Vector3 a = mVertices[mTriangles[i]];
                Vector3 f = Vector3.Cross(mVertices[mTriangles[i + 1]] - a, mVertices[mTriangles[i + 2]] - a);
                for (int k = 0; k < 3; k++) n[mTriangles[i + k]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            mNormals = n;
        }

        void RecalculateBounds()
        {
            var b = new Bounds(mVertices.Length > 0 ? mVertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in mVertices) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh Copy() => new Mesh
        {
            name = name + " Instance", mVertices = mVertices, mNormals = mNormals, mUv = mUv, mColors = mColors,
            mTriangles = mTriangles, bounds = bounds
        };
    }

    public partial class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        [System.NonSerialized] bool mOwnMesh;

        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; mOwnMesh = false; } }

        public Mesh mesh
        {
            get
            {
                if (!mOwnMesh && m_Mesh != null) m_Mesh = m_Mesh.Copy();
                mOwnMesh = true;
                return m_Mesh;
            }
            set { m_Mesh = value; mOwnMesh = true; }
        }
    }

    public partial class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [System.NonSerialized] bool mOwnMaterial;

        public Material sharedMaterial { get => m_Material; set { m_Material = value; mOwnMaterial = false; } }

        public Material material
        {
            get
            {
                // The copy keeps the source material's name, whereas Unity names an instantiated
                // material with an " (Instance)" suffix.
                if (!mOwnMaterial) m_Material = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Standard"));
                mOwnMaterial = true;
                return m_Material;
            }
            set { m_Material = value; mOwnMaterial = true; }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty here; Unity removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Every name yields a shader, created and cached on first request, whereas Unity
            // returns null for a shader it cannot find.
            if (!sShaders.TryGetValue(name, out Shader s)) sShaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public partial class Material : Object
    {
        Dictionary<string, object> mProperties;

        public Shader shader { get; set; }

        Material() : this((Shader)null) { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            mProperties = new Dictionary<string, object>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mProperties = new Dictionary<string, object>(source.mProperties);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => Get("_MainTex_Offset", Vector2.zero); set => mProperties["_MainTex_Offset"] = value; }
        /// <summary>
        /// passCount is fixed at 1 and SetPass only returns true; in Unity they follow the shader
        /// and SetPass activates the pass for rendering.
        /// </summary>
        public int passCount => 1;

        public bool SetPass(int pass) => true;
        public void SetColor(string name, Color value) => mProperties[name] = value;
        public void SetFloat(string name, float value) => mProperties[name] = value;
        public void SetVector(string name, Vector4 value) => mProperties[name] = value;
        public void SetTexture(string name, Texture value) => mProperties[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public Texture GetTexture(string name) => Get<Texture>(name, null);

        T Get<T>(string name, T fallback) => mProperties.TryGetValue(name, out object v) && v is T t ? t : fallback;
    }
}
