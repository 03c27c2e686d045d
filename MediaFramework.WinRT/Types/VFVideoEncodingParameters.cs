using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    ///     Video encoding parameters.
    /// </summary>
    internal class VFVideoEncodingParameters
    {
        #region Properties

        /// <summary>
        ///     Gets or sets video quality.
        /// </summary>
        public VideoResolution Quality { get; set; }

        /// <summary>
        ///     Gets or sets video bitrate.
        /// </summary>
        public uint Bitrate { get; set; }

        /// <summary>
        ///     Gets or sets video frame rate.
        /// </summary>
        public uint FrameRateNumerator { get; set; }

        /// <summary>
        ///     Gets or sets video frame rate.
        /// </summary>
        public uint FrameRateDenominator { get; set; }

        /// <summary>
        ///     Gets or sets video frame width.
        /// </summary>
        public uint Width { get; set; }

        /// <summary>
        ///     Gets or sets video frame height.
        /// </summary>
        public uint Height { get; set; }

        /// <summary>
        ///     Gets or sets video aspect ratio (numerator).
        /// </summary>
        public uint AspectRatioX { get; set; }

        /// <summary>
        ///     Gets or sets video aspect ratio (denominator).
        /// </summary>
        public uint AspectRatioY { get; set; }

        #endregion

        #region Methods

        #region InitEncoder

        /// <summary>
        ///     Initializes the encoder.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void InitEncoder(ref MediaEncodingProfile profile)
        {
            // Audio-only profiles have no video part, so nothing is written for them. When this
            // runs, every field is copied, including zeros.
            if (profile.Video != null)
            {
                profile.Video.Width = Width;
                profile.Video.Height = Height;
                profile.Video.Bitrate = Bitrate;
                // The frame rate is a ratio, for example 30000/1001 gives about 29.97 fps. A zero
                // denominator is passed through unchecked.
                profile.Video.FrameRate.Numerator = FrameRateNumerator;
                profile.Video.FrameRate.Denominator = FrameRateDenominator;
                // This sets the pixel aspect ratio, not the display ratio. Square pixels are 1/1.
                profile.Video.PixelAspectRatio.Numerator = AspectRatioX;
                profile.Video.PixelAspectRatio.Denominator = AspectRatioY;
            }
        }

        #endregion

        #endregion
    }
}
