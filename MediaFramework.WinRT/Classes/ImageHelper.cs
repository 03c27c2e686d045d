/*
 * Decodes an image file in a storage folder into a raw pixel buffer. LoadImageToArray opens the
 * file, GetProperDecoder picks a JPEG, PNG or GIF decoder from the name's extension, and the
 * decoded pixels are copied out as BGRA bytes together with the image size. An unsupported
 * extension gives an empty ImageData rather than an exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    internal static class ImageHelper
    {
        #region methods

        /// <summary>
        /// Chooses the decoder from the file extension only, not from the stream content. The match
        /// is made in lower case, so ".JPG" or ".Png" chooses its decoder too.
        /// </summary>
        private static async Task<BitmapDecoder> GetProperDecoder(IRandomAccessStreamWithContentType stream, string imagePath)
        {
            string format = Path.GetExtension(imagePath).ToLowerInvariant();

            switch (format)
            {
                case ".jpg":
                case ".jpeg":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.JpegDecoderId, stream).AsTask().ConfigureAwait(false);
                case ".png":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.PngDecoderId, stream).AsTask().ConfigureAwait(false);
                case ".gif":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.GifDecoderId, stream).AsTask().ConfigureAwait(false);
            }

            // Any other extension, or a name with none, ends here; the caller must check for null.
            return null;
        }

        public static async Task<ImageData> LoadImageToArray(StorageFolder folder, string filename)
        {
            var file = await folder.GetFileAsync(filename).AsTask().ConfigureAwait(false);
            // The using declaration keeps the stream open until the method returns, so it is still
            // open for the decoder's reads further down.
            using var fileStream = await file.OpenReadAsync().AsTask().ConfigureAwait(false);

            var decoder = await ImageHelper.GetProperDecoder(fileStream, filename).ConfigureAwait(false);
            if (decoder == null)
            {
                // Unsupported extension: returns a default-constructed ImageData instead of
                // throwing, so callers cannot tell this from a real image by the return alone.
                return new ImageData();
            }
            
            // Asks for four bytes per pixel in B, G, R, A order, with colour already multiplied by
            // alpha. Orientation tags and colour profiles are ignored, and the empty transform
            // keeps the native size, so a 640x480 image gives 640*480*4 = 1,228,800 bytes.
            var pixelData = await decoder.GetPixelDataAsync(
                    BitmapPixelFormat.Bgra8, // BitmapPixelFormat
                    BitmapAlphaMode.Premultiplied, // BitmapAlphaMode
                    new BitmapTransform(), //transform parameter,
                    ExifOrientationMode.IgnoreExifOrientation, // ExifOrientationMode
                    ColorManagementMode.DoNotColorManage).AsTask().ConfigureAwait(false); // ColorManagementMode

            var imageBytes = pixelData.DetachPixelData();
            
            var result = new ImageData
            {
                Buffer = imageBytes,
                Width = decoder.PixelWidth,
                Height = decoder.PixelHeight
            };

            return result;
        }

        /// <summary>
        /// Creates a new Random on every call and fills a new array of the given length; a size of
        /// 0 gives an empty array.
        /// </summary>
        private static byte[] FillRandom(uint size)
        {
            var buffer = new byte[size];
            var random = new Random();
            random.NextBytes(buffer);
            return buffer;
        }

        #endregion
    }
}
