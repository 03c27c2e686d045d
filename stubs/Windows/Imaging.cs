// Stand-in for the Windows Runtime image decoder (Windows.Graphics.Imaging): PNG, JPEG and GIF are
// decoded through SkiaSharp into premultiplied BGRA8 pixels.
using System;
using System.Threading.Tasks;
using SkiaSharp;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Graphics.Imaging
{
    public enum BitmapPixelFormat
    {
        Bgra8 = 87,
    }

    public enum BitmapAlphaMode
    {
        Premultiplied = 0,
    }

    public enum ExifOrientationMode
    {
        IgnoreExifOrientation = 0,
    }

    public enum ColorManagementMode
    {
        DoNotColorManage = 0,
    }

    /// <summary>
    /// No scaling, cropping or rotation: the pixels come out as decoded.
    /// </summary>
    public sealed class BitmapTransform
    {
    }

    public sealed class PixelDataProvider
    {
        private readonly byte[] pixels;

        internal PixelDataProvider(byte[] pixels)
        {
            this.pixels = pixels;
        }

        public byte[] DetachPixelData()
        {
            return pixels;
        }
    }

    public sealed class BitmapDecoder
    {
        public static readonly Guid PngDecoderId = new Guid("50ef8b6b-31db-4390-92e3-6a83d46e8c6d");
        public static readonly Guid JpegDecoderId = new Guid("b2a4a96c-c065-4ff9-b2ed-cce414f35cc7");
        public static readonly Guid GifDecoderId = new Guid("407c42b8-bb85-4316-8b30-6cd10076c6c2");

        private readonly byte[] encoded;

        private BitmapDecoder(byte[] encoded, uint width, uint height)
        {
            this.encoded = encoded;
            PixelWidth = width;
            PixelHeight = height;
        }

        public uint PixelWidth { get; }

        public uint PixelHeight { get; }

        /// <summary>
        /// Reads the stream and checks that it holds an image of the format the decoder id names.
        /// </summary>
        public static IAsyncOperation<BitmapDecoder> CreateAsync(Guid decoderId, IRandomAccessStream stream)
        {
            return Task.Run(() =>
            {
                // Only a FileRandomAccessStream is accepted and any other stream fails this cast,
                // whereas Windows takes any IRandomAccessStream.
                var source = ((FileRandomAccessStream)stream).Stream;
                var buffer = new System.IO.MemoryStream();
                source.CopyTo(buffer);
                byte[] encoded = buffer.ToArray();

                SKEncodedImageFormat expected = decoderId == PngDecoderId ? SKEncodedImageFormat.Png
                    : decoderId == JpegDecoderId ? SKEncodedImageFormat.Jpeg
                    : decoderId == GifDecoderId ? SKEncodedImageFormat.Gif
                    : throw new ArgumentException("Unknown decoder id.", nameof(decoderId));

                using (var codec = SKCodec.Create(new SKMemoryStream(encoded)))
                {
                    if (codec == null || codec.EncodedFormat != expected)
                    {
                        throw new InvalidOperationException("The component cannot be found. (The image is not " + expected + ".)");
                    }

                    return new BitmapDecoder(encoded, (uint)codec.Info.Width, (uint)codec.Info.Height);
                }
            }).AsAsyncOperation();
        }

        /// <summary>
        /// Decodes the (first frame of the) image into Width * Height * 4 bytes, blue, green, red,
        /// alpha, with the colour channels premultiplied by alpha.
        /// </summary>
        public IAsyncOperation<PixelDataProvider> GetPixelDataAsync(BitmapPixelFormat pixelFormat, BitmapAlphaMode alphaMode, BitmapTransform transform, ExifOrientationMode exifOrientationMode, ColorManagementMode colorManagementMode)
        {
            return Task.Run(() =>
            {
                using (var codec = SKCodec.Create(new SKMemoryStream(encoded)))
                {
                    // The pixel format, alpha mode, transform, orientation and colour-management
                    // arguments are ignored. The output is always premultiplied BGRA8 at full
                    // size, whereas Windows honours each of these arguments.
                    var info = new SKImageInfo((int)PixelWidth, (int)PixelHeight, SKColorType.Bgra8888, SKAlphaType.Premul);
                    using (var bitmap = new SKBitmap(info))
                    {
                        var result = codec.GetPixels(info, bitmap.GetPixels());
                        if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput)
                        {
                            throw new InvalidOperationException("The image cannot be decoded: " + result + ".");
                        }

                        return new PixelDataProvider(bitmap.Bytes);
                    }
                }
            }).AsAsyncOperation();
        }
    }
}
