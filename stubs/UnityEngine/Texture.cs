// Stands in for Unity's Texture, Texture2D (a real pixel array; LoadImage reads a PNG's size and pixels),
// RenderTexture, Graphics.DrawTexture, GL and Gizmos. Nothing is rasterised: what is drawn is kept as a record in
// StandIn.drawnTextures, StandIn.drawnVertices and StandIn.drawnGizmos (the current frame's calls).
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public partial class Texture : Object
    {
        protected int mWidth, mHeight;

        public int width => mWidth;
        public int height => mHeight;
    }

    public partial class Texture2D : Texture
    {
        Color[] mPixels;

        Texture2D() : this(0, 0) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }

        /// <summary>
        /// textureFormat and mipChain are ignored: every texture holds one Color per pixel and has
        /// no mip levels, whereas Unity allocates the given format and, when asked, a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            mWidth = width;
            mHeight = height;
            mPixels = new Color[width * height];
        }

        // Rows run bottom to top, as in Unity.
        public Color[] GetPixels() => (Color[])mPixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                System.Array.Copy(mPixels, (y + j) * mWidth + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != mPixels.Length) throw new System.ArgumentException("SetPixels: wrong number of pixels");
            mPixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Apply uploads the changed pixels to the GPU; in this
        /// stub SetPixels alone changes what GetPixels returns.
        /// </summary>
        public void Apply() { }

        // 8-bit, non-interlaced PNG of any colour type; anything else leaves the texture as it was and returns false.
        public bool LoadImage(byte[] data)
        {
            // JPG data also returns false here, unlike Unity's LoadImage, which decodes JPG as
            // well as PNG.
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 8 || !System.Linq.Enumerable.SequenceEqual(sig, data[..8])) return false;
            int w = 0, h = 0, depth = 0, type = 0, interlace = 0;
            byte[] palette = new byte[0], alpha = new byte[0];
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = (data[p] << 24) | (data[p + 1] << 16) | (data[p + 2] << 8) | data[p + 3];
                string chunk = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
                int d = p + 8;
                if (chunk == "IHDR")
                {
                    w = (data[d] << 24) | (data[d + 1] << 16) | (data[d + 2] << 8) | data[d + 3];
                    h = (data[d + 4] << 24) | (data[d + 5] << 16) | (data[d + 6] << 8) | data[d + 7];
                    depth = data[d + 8]; type = data[d + 9]; interlace = data[d + 12];
                }
                else if (chunk == "PLTE") palette = data[d..(d + len)];
                else if (chunk == "tRNS") alpha = data[d..(d + len)];
                else if (chunk == "IDAT") idat.Write(data, d, len);
                else if (chunk == "IEND") break;
                p = d + len + 4;
            }
            int channels = type switch { 0 => 1, 2 => 3, 3 => 1, 4 => 2, 6 => 4, _ => 0 };
            if (w <= 0 || h <= 0 || depth != 8 || interlace != 0 || channels == 0) return false;
            var raw = new MemoryStream();
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] b = raw.ToArray();
            int stride = w * channels;
            if (b.Length < h * (stride + 1)) return false;
            var pixels = new Color[w * h];
            var row = new byte[stride];
            var prev = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int f = b[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int x = b[y * (stride + 1) + 1 + i], a = i >= channels ? row[i - channels] : 0, up = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    row[i] = (byte)(f switch { 1 => x + a, 2 => x + up, 3 => x + (a + up) / 2, 4 => x + Paeth(a, up, c), _ => x });
                }
                for (int i = 0; i < w; i++)
                    pixels[(h - 1 - y) * w + i] = ToColor(row, i * channels, type, palette, alpha);
                (prev, row) = (row, prev);
            }
            mWidth = w;
            mHeight = h;
            mPixels = pixels;
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = System.Math.Abs(p - a), pb = System.Math.Abs(p - b), pc = System.Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static Color ToColor(byte[] row, int i, int type, byte[] palette, byte[] alpha)
        {
            switch (type)
            {
                case 0: return new Color(row[i] / 255f, row[i] / 255f, row[i] / 255f, 1f);
                case 2: return new Color(row[i] / 255f, row[i + 1] / 255f, row[i + 2] / 255f, 1f);
                case 3:
                    int k = row[i] * 3;
                    return k + 2 < palette.Length
                        ? new Color(palette[k] / 255f, palette[k + 1] / 255f, palette[k + 2] / 255f, row[i] < alpha.Length ? alpha[row[i]] / 255f : 1f)
                        : new Color(0, 0, 0, 1f);
                case 4: return new Color(row[i] / 255f, row[i] / 255f, row[i] / 255f, row[i + 1] / 255f);
                default: return new Color(row[i] / 255f, row[i + 1] / 255f, row[i + 2] / 255f, row[i + 3] / 255f);
            }
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }

        /// <summary>
        /// depth and format are ignored and no pixel storage is made; only the size is kept.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            mWidth = width;
            mHeight = height;
        }

        /// <summary>
        /// No GPU surface is created, so Create reports success without doing anything and Release
        /// frees nothing, unlike Unity.
        /// </summary>
        public bool Create() => true;

        public void Release() { }
    }

    public static partial class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            StandIn.drawnTextures.Add((RenderTexture.active, screenRect, texture, mat != null ? mat.color : Color.white));
        }
    }

    public static partial class GL
    {
        public const int TRIANGLES = 4;
        static UnityEngine.Color sColor = UnityEngine.Color.white;

        /// <summary>
        /// The matrix calls and Begin are no-ops and Begin's mode is ignored, so Vertex3 records
        /// coordinates exactly as passed instead of transforming them, as Unity would.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(UnityEngine.Color c) => sColor = c;

        public static void Vertex3(float x, float y, float z)
        {
            StandIn.drawnVertices.Add((new Vector3(x, y, z), sColor));
        }
    }

    public static partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) => Draw(center, radius, false);
        public static void DrawWireSphere(Vector3 center, float radius) => Draw(center, radius, true);

        static void Draw(Vector3 center, float radius, bool wire)
        {
            StandIn.drawnGizmos.Add((center, radius, color, wire));
        }
    }

    public static partial class StandIn
    {
        static readonly List<(RenderTexture, Rect, Texture, Color)> sTextures = new List<(RenderTexture, Rect, Texture, Color)>();
        static readonly List<(Vector3, Color)> sVertices = new List<(Vector3, Color)>();
        static readonly List<(Vector3, float, Color, bool)> sGizmos = new List<(Vector3, float, Color, bool)>();
        static int sDrawnFrame = -1;

        // Graphics.DrawTexture calls of the current frame: target (null for the screen), pixel rect, texture, colour.
        public static List<(RenderTexture target, Rect rect, Texture texture, Color color)> drawnTextures => ThisFrame(sTextures);
        // GL vertices of the current frame with their colours.
        public static List<(Vector3 vertex, Color color)> drawnVertices => ThisFrame(sVertices);
        // Gizmo spheres of the current frame.
        public static List<(Vector3 center, float radius, Color color, bool wire)> drawnGizmos => ThisFrame(sGizmos);

        static T ThisFrame<T>(T list)
        {
            if (sDrawnFrame != Time.frameCount)
            {
                sDrawnFrame = Time.frameCount;
                sTextures.Clear();
                sVertices.Clear();
                sGizmos.Clear();
            }
            return list;
        }
    }
}
