namespace VisioForge.MediaFramework.WinRT
{
    using VisioForge.MediaFramework.WinRT.Types;

    using Windows.Media.MediaProperties;

    /// <summary>
    /// The encoding settings.
    /// </summary>
    internal class EncodingSettings
    {
        /// <summary>
        /// The _quality.
        /// </summary>
        private VideoResolution _quality;

        /// <summary>
        /// The _bitrate.
        /// </summary>
        private uint _bitrate;

        /// <summary>
        /// The _frame rate numerator.
        /// </summary>
        private uint _frameRateNumerator;

        /// <summary>
        /// The _frame rate denominator.
        /// </summary>
        private uint _frameRateDenominator;

        /// <summary>
        /// The _width.
        /// </summary>
        private uint _width;

        /// <summary>
        /// The _height.
        /// </summary>
        private uint _height;

        /// <summary>
        /// The _pixel aspect numerator.
        /// </summary>
        private uint _pixelAspectNumerator;

        /// <summary>
        /// The _pixel aspect denominator.
        /// </summary>
        private uint _pixelAspectDenominator;

        /// <summary>
        /// Gets or sets the quality.
        /// </summary>
        public VideoResolution Quality
        {
            get
            {
                return this._quality;
            }

            set
            {
                this._quality = value;
            }
        }

        /// <summary>
        /// Gets or sets the bitrate.
        /// </summary>
        public uint Bitrate
        {
            get
            {
                return this._bitrate;
            }

            set
            {
                this._bitrate = value;
            }
        }

        /// <summary>
        /// Gets or sets the frame rate numerator.
        /// </summary>
        public uint FrameRateNumerator
        {
            get
            {
                return this._frameRateNumerator;
            }

            set
            {
                this._frameRateNumerator = value;
            }
        }

        /// <summary>
        /// Gets or sets the frame rate denominator.
        /// </summary>
        public uint FrameRateDenominator
        {
            get
            {
                return this._frameRateDenominator;
            }

            set
            {
                this._frameRateDenominator = value;
            }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public uint Width
        {
            get
            {
                return this._width;
            }

            set
            {
                this._width = value;
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public uint Height
        {
            get
            {
                return this._height;
            }

            set
            {
                this._height = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel aspect numerator.
        /// </summary>
        public uint PixelAspectNumerator
        {
            get
            {
                return this._pixelAspectNumerator;
            }

            set
            {
                this._pixelAspectNumerator = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel aspect denominator.
        /// </summary>
        public uint PixelAspectDenominator
        {
            get
            {
                return this._pixelAspectDenominator;
            }

            set
            {
                this._pixelAspectDenominator = value;
            }
        }

        /// <summary>
        /// The apply video settings.
        /// </summary>
        /// <param name="profile">
        /// The profile.
        /// </param>
        public void ApplyVideoSettings(ref MediaEncodingProfile profile)
        {
            // modify video only
            if (profile.Video != null)
            {
                // resolution
                profile.Video.Width = this.Width;
                // Width and height are copied as given; zero values are passed straight to the
                // profile.
                profile.Video.Height = this.Height;

                // bitrate, framerate, aspect ratio
                profile.Video.Bitrate = this.Bitrate;
                // Frame rate is stored as a fraction, so 30000/1001 gives about 29.97 fps and 30/1
                // gives 30 fps.
                profile.Video.FrameRate.Numerator = this.FrameRateNumerator;
                // A denominator of zero is not rejected here and goes into the profile unchanged.
                profile.Video.FrameRate.Denominator = this.FrameRateDenominator;
                // Pixel aspect 1/1 means square pixels; values such as 10/11 describe non-square
                // sample pixels.
                profile.Video.PixelAspectRatio.Numerator = this.PixelAspectNumerator;
                profile.Video.PixelAspectRatio.Denominator = this.PixelAspectDenominator;
            }
        }
    }
}
