/*
 * Holds audio encoding settings as unsigned values and writes them onto the audio part of a WinRT
 * media encoding profile when ApplyTo is called. The setters store values without checking them,
 * so ApplyTo writes whatever was last set.
 */
namespace VisioForge.MediaFramework.WinRT
{
    internal class AudioEncodingOptions
    {
        private Types.VideoQuality quality;

        public Types.VideoQuality Quality
        {
            get { return quality; }
            set { quality = value; }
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
        /// The profile is changed in place through its Audio object; the ref is never reassigned
        /// here, so the caller keeps the same profile instance.
        /// </summary>
        public void ApplyTo(ref Windows.Media.MediaProperties.MediaEncodingProfile profile)
        {
            // A video-only profile has no audio part, so the settings are skipped rather than
            // applied. Quality is never copied.
            if (profile.Audio != null)
            {
                // No range check happens, so a setting never assigned reaches the profile as zero.
                profile.Audio.Bitrate = Bitrate;
                profile.Audio.BitsPerSample = BitsPerSample;
                profile.Audio.ChannelCount = ChannelCount;
                profile.Audio.SampleRate = SampleRate;
            }
        }
    }
}
