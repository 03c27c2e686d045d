/*
 * Gives each test a fresh temporary folder and reaches it through the Windows storage API. It can
 * write zero-filled files, read them back as text, generate a small RGBA PNG, and poll a condition
 * until a time limit. The PNG is built by hand: the pixel rows are zlib-compressed, then wrapped
 * with the signature into IHDR, IDAT and IEND chunks, each with a big-endian length and a CRC-32.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Xunit;

// The stand-in device list is shared, and some tests replace it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MediaFramework.Tests
{
    /// <summary>
    /// A fresh folder for one test, handed to the library through the storage API as a host would.
    /// </summary>
    internal sealed class Files
    {
        public Files()
        {
            // The GUID in "N" format has no hyphens, which gives each instance its own folder
            // name.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mediaframework-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public Task<StorageFolder> Folder()
        {
            return StorageFolder.GetFolderFromPathAsync(Path).AsTask();
        }

        /// <summary>
        /// Writes size zero bytes, replacing any existing file with that name, then looks the file
        /// up again as a StorageFile.
        /// </summary>
        public async Task<StorageFile> Create(string name, int size = 0)
        {
            File.WriteAllBytes(System.IO.Path.Combine(Path, name), new byte[size]);
            return await StorageFile.GetFileFromPathAsync(System.IO.Path.Combine(Path, name));
        }

        public string Read(StorageFile file)
        {
            return File.ReadAllText(file.Path);
        }

        /// <summary>
        /// Writes a PNG of the given size whose every pixel is red at half opacity (RGBA 255, 0, 0, 128).
        /// </summary>
        public void Png(string name, int width, int height)
        {
            // Each row begins with filter byte 0 (none) and is followed by width four-byte RGBA
            // pixels. The stream is left open so its bytes can still be read after disposing the
            // zlib stream flushes it.
            var rows = new MemoryStream();
            using (var zlib = new ZLibStream(rows, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        zlib.Write(new byte[] { 255, 0, 0, 128 });
                    }
                }
            }

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            // IHDR holds the big-endian width and height, then bit depth 8, colour type 6 (RGBA),
            // and zero for compression, filter and interlace.
            Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(System.IO.Path.Combine(Path, name), png.ToArray());
        }

        /// <summary>
        /// Polls up to 250 times, 20 ms apart (about 5 seconds), then checks once more so that a
        /// late success still passes.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
            {
                await Task.Delay(20);
            }

            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// The length field counts only the data, while the CRC covers the type bytes and the data
        /// together, as PNG requires.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(Be(data.Length));
            png.Write(body);
            png.Write(Be((int)Crc(body)));
        }

        /// <summary>
        /// Big-endian byte order; for example, 300 gives 0, 0, 1, 44.
        /// </summary>
        private static byte[] Be(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// Bitwise CRC-32 with the reflected polynomial, starting from all ones and inverted at the
        /// end, which is the checksum PNG chunks use.
        /// </summary>
        private static uint Crc(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }

            return ~crc;
        }
    }
}
