// Stand-in for UnityEngine's renderers, meshes, materials, shaders, textures and Graphics (plain .NET, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] materials_ = Array.Empty<Material>();
        [NonSerialized] bool instanced_;

        public bool enabled { get; set; } = true;

        /// <summary>World-space box around the local bounds of what is drawn (the position alone when nothing is).</summary>
        public Bounds bounds
        {
            get
            {
                var local = localBounds;
                if (local == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 lo = local.Value.min, hi = local.Value.max;
                var world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                }
                return world;
            }
        }

        internal virtual Bounds? localBounds => null;

        public Material[] sharedMaterials
        {
            get => (Material[])materials_.Clone();
            set { materials_ = value == null ? Array.Empty<Material>() : (Material[])value.Clone(); instanced_ = false; }
        }

        /// <summary>The renderer's own materials: the shared ones are copied on first use, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced_)
                {
                    var own = new Material[materials_.Length];
                    for (int i = 0; i < own.Length; i++)
                    {
                        if (materials_[i] != null) own[i] = new Material(materials_[i]) { name = materials_[i].name + " (Instance)" };
                    }
                    materials_ = own;
                    instanced_ = true;
                }
                return (Material[])materials_.Clone();
            }
            set { materials_ = value == null ? Array.Empty<Material>() : (Material[])value.Clone(); instanced_ = true; }
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set => materials = replaceFirst(value);
        }

        Material[] replaceFirst(Material m)
        {
            var a = materials_.Length > 0 ? (Material[])materials_.Clone() : new Material[1];
            a[0] = m;
            return a;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds? localBounds
        {
            get { var mesh = GetComponent<MeshFilter>()?.sharedMesh; return mesh != null ? mesh.bounds : null; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds? localBounds => sharedMesh != null ? sharedMesh.bounds : null;

        /// <summary>Snapshot of the skinned mesh; with no bones posed here that is the shared mesh's data.</summary>
        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (sharedMesh == null) return;
            mesh.vertices = sharedMesh.vertices;
            mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv;
            mesh.colors = sharedMesh.colors;
            mesh.triangles = sharedMesh.triangles;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        [NonSerialized] bool owned_;

        public Mesh sharedMesh { get; set; }

        /// <summary>This filter's own mesh: the shared one is copied on first use (a new one when none is set).</summary>
        public Mesh mesh
        {
            get
            {
                if (!owned_ || sharedMesh == null)
                {
                    sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)Instantiate(sharedMesh);
                    owned_ = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; owned_ = true; }
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] vertices_ = Array.Empty<Vector3>();
        Vector3[] normals_ = Array.Empty<Vector3>();
        Vector2[] uv_ = Array.Empty<Vector2>();
        Color[] colors_ = Array.Empty<Color>();
        int[] triangles_ = Array.Empty<int>();

        public Mesh() { name = ""; }

        // Arrays are handed out and taken in as copies, so clones may share them safely.
        public Vector3[] vertices { get => copy(vertices_); set { vertices_ = copy(value); RecalculateBounds(); } }
        public Vector3[] normals { get => copy(normals_); set => normals_ = copy(value); }
        public Vector2[] uv { get => copy(uv_); set => uv_ = copy(value); }
        public Color[] colors { get => copy(colors_); set => colors_ = copy(value); }
        /// <summary>
        /// Any array is stored here without checks. Unity logs an error and rejects a triangles
        /// array whose length is not a multiple of three or whose indices reach past vertexCount.
        /// </summary>
        public int[] triangles { get => copy(triangles_); set => triangles_ = copy(value); }
        public int vertexCount => vertices_.Length;
        public Bounds bounds { get; set; }

        static T[] copy<T>(T[] a) => a == null ? Array.Empty<T>() : (T[])a.Clone();

        /// <summary>
        /// keepVertexLayout is ignored and every array is emptied either way. Unity's Clear keeps
        /// the vertex attribute layout when it is true.
        /// </summary>
        public void Clear(bool keepVertexLayout = true)
        {
            vertices_ = Array.Empty<Vector3>();
            normals_ = Array.Empty<Vector3>();
            uv_ = Array.Empty<Vector2>();
            colors_ = Array.Empty<Color>();
            triangles_ = Array.Empty<int>();
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (vertices_.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices_[0], Vector3.zero);
            foreach (var v in vertices_) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Per-vertex normals: the area-weighted sum of the faces around each vertex, normalized.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices_.Length];
            for (int i = 0; i + 2 < triangles_.Length; i += 3)
            {
                int a = triangles_[i], b = triangles_[i + 1], c = triangles_[i + 2];
                var face = Vector3.Cross(vertices_[b] - vertices_[a], vertices_[c] - vertices_[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals_ = n;
        }
    }

    /// <summary>A material: a shader and property values kept by name (floats, colors, vectors, textures).</summary>
    public class Material : Object
    {
        Dictionary<string, object> props_ = new();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            props_ = new Dictionary<string, object>(source.props_);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetFloat(string name, float value) => props_[name] = value;
        public float GetFloat(string name) => props_.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetColor(string name, Color value) => props_[name] = value;
        public Color GetColor(string name) => props_.TryGetValue(name, out var v) && v is Color c ? c : default;
        public void SetVector(string name, Vector4 value) => props_[name] = value;
        public void SetTexture(string name, Texture value) => props_[name] = value;
        public Texture GetTexture(string name) => props_.TryGetValue(name, out var v) ? v as Texture : null;

        internal override Object CloneObject()
        {
            var copy = (Material)base.CloneObject();
            copy.props_ = new Dictionary<string, object>(props_);
            return copy;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName_ = new();

        Shader(string name) { this.name = name; }

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            // Any name gives a shader in this stub: one is made on the first ask and reused after
            // that. Unity's Shader.Find returns null when no shader of that name exists.
            if (!byName_.TryGetValue(name, out var s) || s == null) byName_[name] = s = new Shader(name);
            return s;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
    }

    public sealed class RenderTexture : Texture
    {
        static readonly List<RenderTexture> free_ = new();

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; name = ""; }

        public int depth { get; set; }

        /// <summary>A pooled texture of that size: a released one when there is one, otherwise a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            int i = free_.FindIndex(t => t != null && t.width == width && t.height == height && t.depth == depthBuffer);
            if (i < 0) return new RenderTexture(width, height, depthBuffer);
            var rt = free_[i];
            free_.RemoveAt(i);
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !free_.Contains(temp)) free_.Add(temp);
        }
    }

    public static class Graphics
    {
        /// <summary>The last copy asked for (nothing is drawn, so nothing is copied); dest null is the screen.</summary>
        internal static (Texture source, RenderTexture dest, Material material) LastBlit { get; private set; }
        internal static int BlitCount { get; private set; }

        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            // pass is ignored and the material is only recorded. Unity draws source into dest with
            // mat, using every pass when pass is -1 and only the given pass otherwise.
            LastBlit = (source, dest, mat);
            BlitCount++;
        }
    }

    public sealed class Sprite : Object
    {
    }
}
