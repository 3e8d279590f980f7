// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and their format enums (the engine is not
// rebuilt here): textures hold 8-bit pixels, rows from the bottom; the screen is one more pixel buffer.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1 }

    [Flags]
    public enum DepthTextureMode { Depth = 1, DepthNormals = 2 }

    public class Texture : Object
    {
        internal Color32[] px;

        protected Texture(int width, int height) { this.width = width; this.height = height; px = new Color32[width * height]; }

        public int width { get; }
        public int height { get; }

        internal bool Contains(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height; }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default) : base(width, height) { }

        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }

        // The screen's back buffer (Screen.width x Screen.height): what a camera with no target
        // renders into and what ReadPixels reads while no render texture is active.
        internal static RenderTexture screen
        {
            get
            {
                if (s == null || s.width != Screen.width || s.height != Screen.height) s = new RenderTexture(Screen.width, Screen.height, 24);
                return s;
            }
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height)
        {
            format = textureFormat;
            SetPixels32(px);
        }

        public TextureFormat format { get; }

        // Out-of-range coordinates repeat (the default wrap mode).
        int At(int x, int y) { return ((y % height + height) % height) * width + (x % width + width) % width; }

        // RGB24 has no alpha channel: it reads back as opaque.
        void Put(int i, Color32 c)
        {
            if (format == TextureFormat.RGB24) c.a = 255;
            px[i] = c;
        }

        public Color GetPixel(int x, int y) { return px[At(x, y)]; }
        public void SetPixel(int x, int y, Color color) { Put(At(x, y), color); }
        public Color32[] GetPixels32() { return (Color32[])px.Clone(); }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < px.Length; i++) Put(i, colors[i]); }

        // The pixels live on the CPU side here, so there is nothing to upload.
        public void Apply() { }

        // Texel centres sit at (i + 0.5) / size; neighbours are blended bilinearly with repeat wrap.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            return Lerp(Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Copies the pixel rect (origin bottom-left) of the active render texture, or of the screen
        // when none is active, to (destX, destY); pixels outside either side are left alone.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active ? RenderTexture.active : RenderTexture.screen;
            int sx = (int)source.x, sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (from.Contains(sx + x, sy + y) && Contains(destX + x, destY + y))
                        Put((destY + y) * width + destX + x, from.px[(sy + y) * from.width + sx + x]);
        }

        // A real PNG: 8-bit RGB (RGB24) or RGBA, rows top first, filter 0, zlib-compressed.
        public byte[] EncodeToPNG()
        {
            int ch = format == TextureFormat.RGB24 ? 3 : 4;
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * ch];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = px[y * width + x];
                        int o = 1 + x * ch;
                        row[o] = c.r; row[o + 1] = c.g; row[o + 2] = c.b;
                        if (ch == 4) row[o + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var head = new byte[13];
            BigEndian(head, 0, width); BigEndian(head, 4, height);
            head[8] = 8; head[9] = (byte)(ch == 4 ? 6 : 2);
            Chunk(png, "IHDR", head);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i)); }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12];
            BigEndian(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = ~0u;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            BigEndian(b, b.Length - 4, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }
}
