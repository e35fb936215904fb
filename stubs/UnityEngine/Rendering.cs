// Stand-in for the game engine's rendering: not the real engine. It draws nothing; cameras
// project points, renderers know whether a camera sees them, meshes hold vertices and colours.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>
        /// The aspect is fixed at 16:9 in this stub; Unity takes it from the screen or the target
        /// texture.
        /// </summary>
        const float aspect = 16f / 9f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.Active<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        /// <summary>x and y run 0 to 1 across the view; z is the depth in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float halfHeight = orthographic ? orthographicSize : Math.Abs(p.z) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfHeight == 0) halfHeight = 1e-6f;
            return new Vector3(0.5f + p.x / (2f * halfHeight * aspect), 0.5f + p.y / (2f * halfHeight), p.z);
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }

        /// <summary>Draws nothing into the target texture, which stays blank.</summary>
        public void Render() { }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public Material material { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }

        /// <summary>While enabled and inside some enabled camera's view.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy && Host.Active<Camera>().Any(c => c.enabled && c.Sees(transform.position));
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>The trail draws no points, so there are none to clear.</summary>
        public void Clear() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount => vertices.Length;

        public void Clear() { vertices = new Vector3[0]; colors = new Color[0]; }

        /// <summary>All instances' vertices, each through its own matrix, in one mesh.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            // Only vertices and colours are joined here; Unity's CombineMeshes also merges
            // triangles, normals and UVs.
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint3x4(v))).ToArray();
            colors = combine.All(c => c.mesh.colors.Length == c.mesh.vertexCount) ? combine.SelectMany(c => c.mesh.colors).ToArray() : new Color[0];
        }

        internal Mesh Copy() => new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), colors = (Color[])colors.Clone() };
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        [NonSerialized] bool ownsMesh;
        public Mesh sharedMesh { get => shared; set { shared = value; ownsMesh = false; } }

        /// <summary>The filter's own copy of its mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!ownsMesh) { shared = shared == null ? new Mesh() : shared.Copy(); ownsMesh = true; }
                return shared;
            }
            set { shared = value; ownsMesh = true; }
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class RenderTexture : Object
    {
        /// <summary>
        /// The width, height and depth are dropped in this stub; Unity's RenderTexture keeps them
        /// as properties.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly TextureFormat format;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color[width * height];
        }

        /// <summary>Reads the active render texture, which the stand-in leaves blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width; x++)
                    pixels[(y + destY) * width + x + destX] = Color.clear;
        }

        /// <summary>A PNG file of the pixels: RGB for RGB24, RGBA otherwise.</summary>
        public byte[] EncodeToPNG()
        {
            int channels = format == TextureFormat.RGB24 ? 3 : 4;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float v in new[] { c.r, c.g, c.b, c.a }.Take(channels)) raw.WriteByte((byte)(Mathf.Clamp01(v) * 255));
                }
            }
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width); BigEndian(header, 4, height);
            header[8] = 8; header[9] = (byte)(channels == 3 ? 2 : 6);
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
