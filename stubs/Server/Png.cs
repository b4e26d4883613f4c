// Stand-in for the picture files the comic web service serves (story covers, user avatars,
// chapter pages): blank single-colour PNG images made here (zlib from System.IO.Compression,
// CRC-32 computed below), readable by any PNG decoder.
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace WeldeLia.Server
{
    internal static class Png
    {
        private static readonly ConcurrentDictionary<(int, int, int), byte[]> cache = new ConcurrentDictionary<(int, int, int), byte[]>();
        private static readonly uint[] crcTable = MakeCrcTable();

        /// <summary>A width x height RGB image filled with the colour 0xRRGGBB.</summary>
        public static byte[] Solid(int width, int height, int rgb) =>
            cache.GetOrAdd((width, height, rgb), k => Make(k.Item1, k.Item2, k.Item3));

        private static byte[] Make(int width, int height, int rgb)
        {
            var raw = new byte[height * (1 + width * 3)];
            for (int y = 0, i = 0; y < height; y++)
            {
                raw[i++] = 0; // filter: none
                for (int x = 0; x < width; x++)
                {
                    raw[i++] = (byte)(rgb >> 16);
                    raw[i++] = (byte)(rgb >> 8);
                    raw[i++] = (byte)rgb;
                }
            }

            byte[] compressed;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, leaveOpen: true))
                    z.Write(raw, 0, raw.Length);
                compressed = ms.ToArray();
            }

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var ihdr = new byte[13];
                WriteInt(ihdr, 0, width);
                WriteInt(ihdr, 4, height);
                ihdr[8] = 8;  // bit depth
                ihdr[9] = 2;  // colour type: RGB
                ihdr[10] = 0; // compression
                ihdr[11] = 0; // filter
                ihdr[12] = 0; // interlace
                Chunk(png, "IHDR", ihdr);
                Chunk(png, "IDAT", compressed);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4];
            WriteInt(head, 0, data.Length);
            s.Write(head, 0, 4);
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            s.Write(typeAndData, 0, typeAndData.Length);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        private static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static uint[] MakeCrcTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        private static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFFu;
            foreach (var b in data)
                c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }
    }
}
