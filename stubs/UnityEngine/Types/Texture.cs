// Stands in for the Unity engine's textures and sprites (UnityEngine.Texture, Texture2D, Sprite). Nothing is drawn:
// a Texture2D keeps its size and an RGBA pixel array. LoadImage reads the size from a PNG or JPEG header and keeps
// the file's bytes (its pixels are not decoded). EncodeToPNG hands back a loaded PNG's bytes, or writes a real PNG
// of the pixels that SetPixel set; EncodeToJPG hands back the loaded file's bytes, or that PNG when there are none
// (no JPEG encoder here). SetPixel drops the loaded bytes.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_width;
        protected int m_height;

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_pixels;
        private byte[] m_fileBytes;
        private bool m_fileIsPng;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mip chain are ignored here: pixels are always kept as Color32 with no
            // mip levels. Unity stores and uploads the texture in the format it is asked for.
            Resize(width, height);
        }

        private void Resize(int w, int h)
        {
            m_width = Math.Max(w, 0);
            m_height = Math.Max(h, 0);
            m_pixels = new Color32[m_width * m_height];
        }

        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadImageSize(data, out w, out h))
            {
                return false;
            }
            Resize(w, h);
            m_fileBytes = (byte[]) data.Clone();
            m_fileIsPng = data[0] == 0x89;
            return true;
        }

        // Reads width and height from a PNG IHDR chunk or a JPEG start-of-frame marker.
        internal static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = ReadInt(d, 16);
                h = ReadInt(d, 20);
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xFF || marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        private static int ReadInt(byte[] d, int i)
        {
            return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
        }

        public byte[] EncodeToPNG()
        {
            // Unity always encodes the texture's current pixels, so its PNG is a fresh encoding
            // rather than the loaded file. Here a loaded PNG that SetPixel has not touched comes
            // back byte for byte.
            if (m_fileBytes != null && m_fileIsPng)
            {
                return (byte[]) m_fileBytes.Clone();
            }
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = m_height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < m_width; x++)
                    {
                        Color32 p = m_pixels[y * m_width + x];
                        z.WriteByte(p.r);
                        z.WriteByte(p.g);
                        z.WriteByte(p.b);
                        z.WriteByte(p.a);
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G', 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, m_width);
            WriteInt(header, 4, m_height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        public byte[] EncodeToJPG(int quality)
        {
            // The quality argument is ignored here. Unity uses it, from 1 to 100, to set the JPEG
            // compression.
            return m_fileBytes != null ? (byte[]) m_fileBytes.Clone() : EncodeToPNG();
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        private static void WriteInt(byte[] d, int i, int v)
        {
            d[i] = (byte) (v >> 24);
            d[i + 1] = (byte) (v >> 16);
            d[i + 2] = (byte) (v >> 8);
            d[i + 3] = (byte) v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            WriteInt(b, 0, data.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Buffer.BlockCopy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(b, 8 + data.Length, (int) ~crc);
            s.Write(b, 0, b.Length);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_width && y < m_height)
            {
                m_pixels[y * m_width + x] = color;
                m_fileBytes = null;
            }
        }

        /// <summary>
        /// Unity needs Apply to upload SetPixel changes before they show. Here it does nothing,
        /// because the pixel array is read directly and nothing is uploaded.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Pivot and pixelsPerUnit are dropped here, and the Sprite keeps only its texture and
            // rect. Unity stores both and uses them to place and size the sprite.
            return new Sprite { texture = texture, rect = rect };
        }

    }
}
