using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    ///     Audio encoding parameters.
    /// </summary>
    internal class VFAudioEncodingParameters
    {
        #region Properties

        /// <summary>
        ///     Gets or sets audio quality.
        /// </summary>
        public EncodingQuality Quality { get; set; }

        /// <summary>
        ///     Gets or sets audio bitrate.
        /// </summary>
        public uint Bitrate { get; set; }

        /// <summary>
        ///     Gets or sets audio BPS.
        /// </summary>
        public uint BPS { get; set; }

        /// <summary>
        ///     Gets or sets audio channels count.
        /// </summary>
        public uint Channels { get; set; }

        /// <summary>
        ///     Gets or sets audio sample rate.
        /// </summary>
        public uint SampleRate { get; set; }

        #endregion

        #region Methods

        #region InitEncoder

        /// <summary>
        ///     Initializes the encoder.
        /// </summary>
        /// <param name="profile">The profile.</param>
        public void InitEncoder(ref MediaEncodingProfile profile)
        {
            // Video-only profiles may lack audio. When audio is present, every field is copied
            // as-is, so zero values replace the preset.
            if (profile.Audio != null)
            {
                profile.Audio.Bitrate = Bitrate;
                // BPS is bits per sample, for example 16, not bits per second, which is Bitrate.
                profile.Audio.BitsPerSample = BPS;
                profile.Audio.ChannelCount = Channels;
                profile.Audio.SampleRate = SampleRate;
            }
        }

        #endregion

        #endregion
    }
}
