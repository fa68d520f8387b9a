// Stand-in for the Unity engine's assets (Sprite, Texture, Texture2D, RenderTexture, Font, Material, Shader, TextAsset,
// AudioClip, AssetBundle, WWW): plain data, nothing is drawn or decoded. Texture2D keeps a real pixel array and
// EncodeToPNG writes a real PNG. AssetBundle.CreateFromFile answers null: the stand-in cannot read Unity bundles.
// WWW reads file:// URLs; other URLs finish at once with an error (no network here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public class Sprite : Object
    {
        Texture2D tex;
        Rect rectPx;
        Vector2 pivotPx;
        float ppu = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { tex = texture, rectPx = rect, pivotPx = new Vector2(pivot.x * rect.width, pivot.y * rect.height), ppu = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return rectPx; } }
        public Rect textureRect { get { return rectPx; } }
        public Vector2 pivot { get { return pivotPx; } }
        public float pixelsPerUnit { get { return ppu; } }
        // Local bounds in world units (pixels / pixelsPerUnit), centred as the pivot places the sprite.
        public Bounds bounds
        {
            get
            {
                float k = ppu == 0 ? 0 : 1f / ppu;
                return new Bounds(new Vector3((rectPx.width / 2 - pivotPx.x) * k, (rectPx.height / 2 - pivotPx.y) * k, 0), new Vector3(rectPx.width * k, rectPx.height * k, 0));
            }
        }

        internal static Sprite Blank(string name)
        {
            var s = Create(Texture2D.Blank(name), new Rect(0, 0, Texture2D.BlankSize, Texture2D.BlankSize), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public class Texture : Object
    {
        int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public class Texture2D : Texture
    {
        public const int BlankSize = 64;
        int w, h;
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = Math.Max(0, width); h = Math.Max(0, height); this.format = format;
            pixels = new Color[w * h];
        }

        public TextureFormat format { get; private set; }
        public override int width { get { return w; } set { Resize(value, h); } }
        public override int height { get { return h; } set { Resize(w, value); } }
        Color[] Pixels { get { if (pixels == null || pixels.Length != w * h) pixels = new Color[w * h]; return pixels; } }

        internal static Texture2D Blank(string name) { return new Texture2D(BlankSize, BlankSize) { name = name }; }

        public bool Resize(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height); pixels = new Color[w * h];
            return true;
        }

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return default(Color);
            return Pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels[y * w + x] = c; }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Check(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(Pixels, (y + j) * w + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            Check(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, Pixels, (y + j) * w + x, blockWidth);
        }

        void Check(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "+" + bw + " > " + w + " or " + y + "+" + bh + " > " + h + ")");
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// These do nothing, since the pixels live only in the array; even makeNoLongerReadable
        /// leaves GetPixels working, where Unity uploads to the GPU and, with that flag, drops the
        /// readable copy.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        // A real PNG: 8-bit RGBA, rows top to bottom (the texture's row 0 is its bottom).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int y = h - 1; y >= 0; y--)
                {
                    row[0] = 0;
                    for (int x = 0; x < w; x++)
                    {
                        var c = Pixels[y * w + x];
                        row[1 + x * 4] = Byte(c.r); row[2 + x * 4] = Byte(c.g); row[3 + x * 4] = Byte(c.b); row[4 + x * 4] = Byte(c.a);
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }
        static uint[] crcTable;
        static uint Crc(uint crc, byte[] b, int start, int count)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        /// <summary>
        /// Allocates nothing and always reports success, where Unity creates the GPU surface here.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gets a shader, made and cached on first use, whereas Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> props;
        Dictionary<string, object> Props { get { return props ?? (props = new Dictionary<string, object>()); } }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader; name = source.name;
            if (source.props != null) props = new Dictionary<string, object>(source.props);
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public bool HasProperty(string n) { return n != null && Props.ContainsKey(n); }
        public void SetTexture(string n, Texture t) { Props[n] = t; }
        public Texture GetTexture(string n) { return Props.TryGetValue(n, out var v) ? v as Texture : null; }
        public void SetFloat(string n, float f) { Props[n] = f; }
        public float GetFloat(string n) { return Props.TryGetValue(n, out var v) && v is float f ? f : 0f; }
        public void SetVector(string n, Vector4 v) { Props[n] = v; }
        public Vector4 GetVector(string n) { return Props.TryGetValue(n, out var v) && v is Vector4 x ? x : default(Vector4); }
        public void SetColor(string n, Color c) { Props[n] = c; }
        public Color GetColor(string n) { return Props.TryGetValue(n, out var v) && v is Color c ? c : new Color(1, 1, 1, 1); }
    }

    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() { data = new byte[0]; }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public byte[] bytes { get { return data ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AssetBundle : Object
    {
        public static AssetBundle CreateFromFile(string path)
        {
            Debug.LogWarning("AssetBundle.CreateFromFile(" + path + "): the stand-in cannot read Unity asset bundles");
            return null;
        }
        public Object mainAsset { get { return null; } }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class WWW : IDisposable
    {
        byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) data = File.ReadAllBytes(new Uri(url).LocalPath);
                else error = "No network in the engine stand-in: " + url;
            }
            catch (Exception e) { error = e.Message; }
        }

        public string url { get; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get; private set; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public void Dispose() { }
    }
}
