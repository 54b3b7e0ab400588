// Stand-ins for Unity's rendering types. Nothing is drawn: Camera keeps its settings and projects
// points by a plain perspective projection, Render does nothing, materials keep their colour and
// offsets, RenderSettings keeps the fog values, Texture2D is a pixel buffer whose EncodeToPNG writes
// a real PNG, and a read of the screen gives the blank frame (the main camera's background colour).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { Alpha8, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// format and mipChain are ignored, so every texture holds full RGBA colours whatever
        /// format is asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
        }
        /// <summary>
        /// Apply does nothing here, while in Unity it uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies from the active RenderTexture, or from the screen, into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    SetPixel(destX + x, destY + y, from != null ? from.Pixel(sx, sy) : Camera.Background());
                }
        }

        /// <summary>The pixels as an 8-bit RGBA PNG file.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255));
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[4];
            BigEndian(buf, 0, (uint)data.Length);
            s.Write(buf, 0, 4);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            BigEndian(buf, 0, Crc(body));
            s.Write(buf, 0, 4);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        Texture2D content;

        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth and format are ignored, and Create only returns true without allocating anything.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() { return true; }
        public void Release() { content = null; }

        internal void CopyFrom(Texture2D source) { content = source; }
        internal Color Pixel(int x, int y) { return content != null ? content.GetPixel(x, y) : Camera.Background(); }
    }

    public static class Graphics
    {
        /// <summary>
        /// Unlike Unity, which copies pixels, Blit keeps a reference to a Texture2D source, so
        /// later SetPixel calls on it show through. Any other source gives null content, which
        /// reads as the blank frame.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { dest.CopyFrom(source as Texture2D); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get { return texture == null ? new Rect() : new Rect(0, 0, texture.width, texture.height); } }

        /// <summary>
        /// rect and pivot are ignored, so the sprite always spans the whole texture, unlike Unity,
        /// which cuts out the given rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.values) values[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public Color GetColor(string property) { return values.TryGetValue(property, out var v) ? (Color)v : Color.white; }
        public void SetColor(string property, Color c) { values[property] = c; }
        public Texture GetTexture(string property) { return values.TryGetValue(property, out var v) ? (Texture)v : null; }
        public void SetTexture(string property, Texture t) { values[property] = t; }
        public Vector2 GetTextureOffset(string property) { return values.TryGetValue(property + "_ST", out var v) ? (Vector2)v : Vector2.zero; }
        public void SetTextureOffset(string property, Vector2 offset) { values[property + "_ST"] = offset; }
        public float GetFloat(string property) { return values.TryGetValue(property, out var v) ? (float)v : 0; }
        public void SetFloat(string property, float f) { values[property] = f; }
    }

    public class Renderer : Component
    {
        bool enabled_ = true;
        Material[] shared = new Material[0];
        bool instanced;

        public bool enabled { get { return enabled_; } set { enabled_ = value; } }
        /// <summary>
        /// Unity takes these bounds from the mesh, but here the object is treated as a unit cube
        /// scaled by lossyScale.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }

        /// <summary>The renderer's own copy of its material, made on first use as Unity does.</summary>
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    if (shared.Length == 0) shared = new[] { new Material { name = "Default (Instance)" } };
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Avatar : Object { }

    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        internal static Color Background()
        {
            Camera c = main;
            Color b = c == null ? Color.black : c.backgroundColor;
            return new Color(b.r, b.g, b.b, 1);
        }

        /// <summary>Draws nothing here; a target texture gets the blank frame.</summary>
        public void Render() { }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float half = Screen.height / 2f;
            // This always scales to the Screen size, whereas Unity uses the target texture's size
            // when targetTexture is set.
            float scale = orthographic ? half / orthographicSize : half / (Mathf.Abs(l.z) < 1e-5f ? 1e-5f : l.z) / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + l.x * scale, half + l.y * scale, l.z);
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
