using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// Provides methods to open images from disk.
    /// </summary>
    internal static class ImageHelper
    {
        /// <summary>
        /// Creates a decoder matching the image file extension, or null for unsupported formats.
        /// </summary>
        private static async Task<BitmapDecoder> GetProperDecoder(IRandomAccessStreamWithContentType stream, string imagePath)
        {
            // Path.GetExtension keeps the dot and the case, and the match is case-sensitive, so
            // "photo.PNG" or "photo.Jpg" falls through to null.
            switch (Path.GetExtension(imagePath))
            {
                case ".png":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.PngDecoderId, stream).AsTask().ConfigureAwait(false);
                case ".gif":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.GifDecoderId, stream).AsTask().ConfigureAwait(false);
                case ".jpg":
                case ".jpeg":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.JpegDecoderId, stream).AsTask().ConfigureAwait(false);
            }

            return null;
        }

        /// <summary>
        /// Returns size bytes from a new Random; calls made close together may get the same seed
        /// and so the same bytes.
        /// </summary>
        private static byte[] FillRandom(uint size)
        {
            var buffer = new byte[size];
            var random = new Random();
            random.NextBytes(buffer);

            return buffer;
        }

        /// <summary>
        /// Loads the image into an uncompressed BGRA byte array.
        /// </summary>
        public static async Task<ImageData> LoadImageToArray(StorageFolder folder, string filename)
        {
            var file = await folder.GetFileAsync(filename).AsTask().ConfigureAwait(false);
            // The stream is opened before the extension is checked, so it is opened even when no
            // decoder exists for the file.
            var stream = await file.OpenReadAsync().AsTask().ConfigureAwait(false);
            var decoder = await GetProperDecoder(stream, filename).ConfigureAwait(false);

            if (decoder == null)
            {
                // Unsupported extensions return an empty ImageData instead of throwing, so callers
                // must check it before using Buffer, Width or Height.
                return default(ImageData);
            }

            // Pixels come out as BGRA with premultiplied alpha, EXIF rotation and colour profiles
            // ignored, so Buffer length is Width * Height * 4; a 640x480 image gives 1,228,800
            // bytes.
            var pixelDataProvider = await decoder.GetPixelDataAsync(BitmapPixelFormat.Bgra8,
                                                                            BitmapAlphaMode.Premultiplied,
                                                                            new BitmapTransform(),
                                                                            ExifOrientationMode.IgnoreExifOrientation,
                                                                            ColorManagementMode.DoNotColorManage).AsTask().ConfigureAwait(false);
            var result = new ImageData();
            result.Buffer = pixelDataProvider.DetachPixelData();
            result.Width = decoder.PixelWidth;
            result.Height = decoder.PixelHeight;

            return result;
        }
    }
}
