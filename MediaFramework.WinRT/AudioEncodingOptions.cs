namespace VisioForge.MediaFramework.WinRT
{
    /// <summary>
    /// Plain settings holder; values are copied onto a profile only by ApplyTo, and no range checks
    /// happen here, so a zero or unsupported rate reaches the encoder as is.
    /// </summary>
    internal class AudioEncodingOptions
    {
        private Types.VideoQuality audioProperties;

        public Types.VideoQuality AudioProperties
        {
            get { return audioProperties; }
            set { audioProperties = value; }
        }

        private uint bitrate;

        public uint Bitrate
        {
            get { return bitrate; }
            set { bitrate = value; }
        }

        private uint bitsPerSample;

        public uint BitsPerSample
        {
            get { return bitsPerSample; }
            set { bitsPerSample = value; }
        }

        private uint channelCount;

        public uint ChannelCount
        {
            get { return channelCount; }
            set { channelCount = value; }
        }

        private uint sampleRate;

        public uint SampleRate
        {
            get { return sampleRate; }
            set { sampleRate = value; }
        }

        /// <summary>
        /// Passing by ref lets the caller's variable be replaced, but the audio fields are set on
        /// the shared profile object.
        /// </summary>
        public void ApplyTo(ref Windows.Media.MediaProperties.MediaEncodingProfile x)
        {
            // A video-only profile has no audio part, so the settings are skipped rather than
            // applied. AudioProperties is never copied.
            if (x.Audio != null)
            {
                x.Audio.Bitrate = Bitrate;
                x.Audio.BitsPerSample = BitsPerSample;
                x.Audio.ChannelCount = ChannelCount;
                x.Audio.SampleRate = SampleRate;
            }
        }
    }
}
