// Stand-in for UnityEngine.Texture2D (Unity engine); written for this project, no Unity code.
// Pixels are kept in memory (row 0 at the bottom, like Unity); image files are decoded and encoded by System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color32[] m_Pixels;
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = Math.Max(0, width); m_Height = Math.Max(0, height); m_Format = textureFormat;
            m_Pixels = new Color32[m_Width * m_Height];
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(205, 205, 205, 205);
        }

        public TextureFormat format { get { return m_Format; } }
        /// <summary>
        /// Always 1 here, and the mipChain flag is ignored; Unity reports the full chain when
        /// mipChain is true.
        /// </summary>
        public int mipmapCount { get { return 1; } }
        public bool isReadable { get { return true; } }
        public bool alphaIsTransparency { get; set; }
        /// <summary>
        /// Each call builds a new 4x4 texture here; Unity returns one shared built-in texture.
        /// </summary>
        public static Texture2D whiteTexture { get { return Filled(Color.white); } }
        public static Texture2D blackTexture { get { return Filled(Color.black); } }
        static Texture2D Filled(Color c)
        {
            var t = new Texture2D(4, 4);
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c;
            return t;
        }

        int Index(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return -1;
            x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1);
            return y * m_Width + x;
        }
        /// <summary>
        /// Out-of-range coordinates are always clamped to the edge here; Unity repeats or clamps
        /// them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { int i = Index(x, y); return i < 0 ? Color.clear : (Color)m_Pixels[i]; }
        /// <summary>
        /// No filtering happens here: the UV is scaled and truncated to the nearest lower pixel (u
        /// 0.6 on width 4 gives x 2). Unity blends the four neighbouring pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_Width), (int)(v * m_Height)); }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color; }
        public Color[] GetPixels() { var r = new Color[m_Pixels.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Pixels[i]; return r; }
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public Color32[] GetPixels32() { return (Color32[])m_Pixels.Clone(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i]; }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i]; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// The texture stays readable here; Unity frees the CPU copy when makeNoLongerReadable is
        /// true.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height)
        {
            m_Width = width; m_Height = height; m_Pixels = new Color32[width * height];
            return true;
        }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; return Resize(width, height); }
        /// <summary>
        /// Nothing is copied here; Unity reads these pixels from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        /// <summary>
        /// The format stays as it was here; Unity converts the texture to a compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }
        /// <summary>
        /// Always four bytes per pixel, ordered r, g, b, a, whatever the stored format; Unity
        /// returns the data in the texture's own format.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var b = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++) { b[i * 4] = m_Pixels[i].r; b[i * 4 + 1] = m_Pixels[i].g; b[i * 4 + 2] = m_Pixels[i].b; b[i * 4 + 3] = m_Pixels[i].a; }
            return b;
        }
        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++) m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                using (var ms = new MemoryStream(data))
                using (var bmp = new Bitmap(ms))
                {
                    FromBitmap(bmp);
                    return true;
                }
            }
            catch (Exception)
            {
                // Like Unity: undecodable data gives the 8x8 "missing" texture and false.
                m_Width = 8; m_Height = 8; m_Pixels = new Color32[64];
                for (int i = 0; i < 64; i++) m_Pixels[i] = new Color32(255, 0, 255, 255);
                return false;
            }
        }
        internal void FromBitmap(Bitmap bmp)
        {
            m_Width = bmp.Width; m_Height = bmp.Height;
            m_Pixels = new Color32[m_Width * m_Height];
            var rect = new System.Drawing.Rectangle(0, 0, m_Width, m_Height);
            BitmapData bd = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var row = new byte[m_Width * 4];
                for (int y = 0; y < m_Height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row, 0, row.Length);
                    int dy = m_Height - 1 - y;
                    for (int x = 0; x < m_Width; x++)
                        m_Pixels[dy * m_Width + x] = new Color32(row[x * 4 + 2], row[x * 4 + 1], row[x * 4], row[x * 4 + 3]);
                }
            }
            finally { bmp.UnlockBits(bd); }
        }
        Bitmap ToBitmap()
        {
            var bmp = new Bitmap(Math.Max(1, m_Width), Math.Max(1, m_Height), PixelFormat.Format32bppArgb);
            var rect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bd = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                var row = new byte[bmp.Width * 4];
                for (int y = 0; y < m_Height; y++)
                {
                    int sy = m_Height - 1 - y;
                    for (int x = 0; x < m_Width; x++)
                    {
                        Color32 c = m_Pixels[sy * m_Width + x];
                        row[x * 4] = c.b; row[x * 4 + 1] = c.g; row[x * 4 + 2] = c.r; row[x * 4 + 3] = c.a;
                    }
                    System.Runtime.InteropServices.Marshal.Copy(row, 0, new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row.Length);
                }
            }
            finally { bmp.UnlockBits(bd); }
            return bmp;
        }
        public byte[] EncodeToPNG()
        {
            using (Bitmap bmp = ToBitmap())
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            using (Bitmap bmp = ToBitmap())
            using (var ms = new MemoryStream())
            {
                ImageCodecInfo codec = null;
                foreach (ImageCodecInfo c in ImageCodecInfo.GetImageEncoders()) if (c.FormatID == ImageFormat.Jpeg.Guid) codec = c;
                if (codec == null) { bmp.Save(ms, ImageFormat.Jpeg); return ms.ToArray(); }
                var ps = new EncoderParameters(1);
                ps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
                bmp.Save(ms, codec, ps);
                return ms.ToArray();
            }
        }
    }
}
