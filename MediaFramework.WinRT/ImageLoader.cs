namespace VisioForge.MediaFramework.WinRT
{
    using System;
    using System.IO;
    using System.Threading.Tasks;

    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
    using VisioForge.MediaFramework.WinRT.Types;

    using Windows.Devices.Enumeration;
    using Windows.Graphics.Imaging;
    using Windows.Media.MediaProperties;
    using Windows.Storage;

    /// <summary>
    /// The image loader.
    /// </summary>
    internal static class ImageLoader
    {
        /// <summary>
        /// The get media decoder async.
        /// </summary>
        /// <param name="stream">
        /// The stream.
        /// </param>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private static async Task<BitmapDecoder> GetMediaDecoderAsync(Windows.Storage.Streams.IRandomAccessStreamWithContentType stream, string filename)
        {
            // The extension is matched in lower case, so ".JPG" or ".Png" chooses its decoder too.
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            switch (ext)
            {
                case ".jpg":
                case ".jpeg":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.JpegDecoderId, stream).AsTask().ConfigureAwait(false);

                case ".png":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.PngDecoderId, stream).AsTask().ConfigureAwait(false);

                case ".gif":
                    return await BitmapDecoder.CreateAsync(BitmapDecoder.GifDecoderId, stream).AsTask().ConfigureAwait(false);

                // A null decoder tells the caller the file type is unsupported; no exception is
                // raised here.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The generate random data.
        /// </summary>
        /// <param name="size">
        /// The size.
        /// </param>
        /// <returns>
        /// The <see cref="T:byte[]"/>.
        /// </returns>
        private static byte[] GenerateRandomData(uint size)
        {
            // Each call seeds a new Random from the clock, so calls made close together can return
            // the same bytes.
            byte[] buffer = new byte[size];
            Random random = new Random();
            random.NextBytes(buffer);
            return buffer;
        }

        /// <summary>
        /// The load frame async.
        /// </summary>
        /// <param name="folder">
        /// The folder.
        /// </param>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public static async Task<ImageFrame> LoadFrameAsync(StorageFolder folder, string filename)
        {
            var file = await folder.GetFileAsync(filename).AsTask().ConfigureAwait(false);
            // The opened stream is disposed when the method returns.
            using var stream = await file.OpenReadAsync().AsTask().ConfigureAwait(false);
            var decoder = await GetMediaDecoderAsync(stream, filename).ConfigureAwait(false);
            if (decoder == null)
            {
                // Unsupported extensions return the default frame, so callers must check for it
                // rather than expect an exception.
                return default(ImageFrame);
            }

            // Bgra8 with premultiplied alpha gives 4 bytes per pixel, so the buffer holds Width *
            // Height * 4 bytes; a 640x480 image yields 1,228,800 bytes.
            var pixelProvider = await decoder.GetPixelDataAsync(
                BitmapPixelFormat.Bgra8,
                BitmapAlphaMode.Premultiplied,
                new BitmapTransform(),
                ExifOrientationMode.IgnoreExifOrientation,
                ColorManagementMode.DoNotColorManage).AsTask().ConfigureAwait(false);

            // Width and height come from the decoder, not the transform, which is valid only
            // because the transform is empty and EXIF rotation is ignored.
            ImageFrame image = new ImageFrame { Buffer = pixelProvider.DetachPixelData(), Width = decoder.PixelWidth, Height = decoder.PixelHeight };

            return image;
        }
    }
}
