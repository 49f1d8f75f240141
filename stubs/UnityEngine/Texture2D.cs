// Stand-in for Unity's UnityEngine.Texture2D (engine not available here).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    // An image of a known size whose pixels are not decoded here: they read as blank (clear black).
    public sealed class Texture2D : Texture
    {
        private static uint[] crcTable;

        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "";
        }

        // The size given in a PNG or JPEG file's header; 0 x 0 for anything else.
        internal static Texture2D FromImageFile(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                return new Texture2D(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            }
            int i = 2;
            while (data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length && data[i] == 0xFF)
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    return new Texture2D(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                }
                i += 2 + BigEndian(data, i + 2, 2);
            }
            return new Texture2D(0, 0);
        }

        private static int BigEndian(byte[] data, int start, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++)
            {
                v = (v << 8) | data[start + i];
            }
            return v;
        }

        // A PNG file of the texture: width x height clear black RGBA pixels.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                // Each row is a filter byte of 0 followed by width x 4 zero bytes, so the file is
                // always fully transparent black. Unity's EncodeToPNG encodes the texture's own
                // pixel data.
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            PutBigEndian(header, 0, (uint)width);
            PutBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void PutBigEndian(byte[] buffer, int start, uint v)
        {
            buffer[start] = (byte)(v >> 24);
            buffer[start + 1] = (byte)(v >> 16);
            buffer[start + 2] = (byte)(v >> 8);
            buffer[start + 3] = (byte)v;
        }

        private static void WriteChunk(MemoryStream png, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            PutBigEndian(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            data.CopyTo(buffer, 8);
            PutBigEndian(buffer, 8 + data.Length, Crc(buffer, 4, 4 + data.Length));
            png.Write(buffer, 0, buffer.Length);
        }

        private static uint Crc(byte[] data, int start, int count)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
