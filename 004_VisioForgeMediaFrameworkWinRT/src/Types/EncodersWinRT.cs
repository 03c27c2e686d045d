using System;
using Windows.Media.Core;
using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    /// Holds the values copied onto a profile's video properties; Quality is used only to pick the
    /// preset when the profile is created.
    /// </summary>
    internal class VFVideoEncodingParameters
    {
        public VideoQuality Quality { get; set; }

        public UInt32 Bitrate { get; set; }

        public UInt32 FrameRateNumerator { get; set; }

        public UInt32 FrameRateDenominator { get; set; }

        public UInt32 Width { get; set; }

        public UInt32 Height { get; set; }

        public UInt32 AspectRatioX { get; set; }

        public UInt32 AspectRatioY { get; set; }

        /// <summary>
        /// Leaves the profile untouched when it has no video part, such as an audio-only profile,
        /// so this is safe to call for every format.
        /// </summary>
        public void InitEncoder(ref MediaEncodingProfile profile)
        {
            if (profile.Video != null)
            {
                profile.Video.Width = Width;
                profile.Video.Height = Height;
                profile.Video.Bitrate = Bitrate;
                profile.Video.FrameRate.Numerator = FrameRateNumerator;
                profile.Video.FrameRate.Denominator = FrameRateDenominator;
                // AspectRatioX and AspectRatioY set the pixel aspect ratio, not the frame aspect;
                // 1 and 1 mean square pixels.
                profile.Video.PixelAspectRatio.Numerator = AspectRatioX;
                profile.Video.PixelAspectRatio.Denominator = AspectRatioY;
            }
        }
    }

    internal class VFAudioEncodingParameters
    {
        public AudioQuality Quality { get; set; }

        public UInt32 Bitrate { get; set; }

        public UInt32 BPS { get; set; }

        public UInt32 Channels { get; set; }

        public UInt32 SampleRate { get; set; }

        /// <summary>
        /// Does nothing when the profile has no audio part; otherwise every audio preset value is
        /// replaced, zeros included.
        /// </summary>
        public void InitEncoder(ref MediaEncodingProfile profile)
        {
            if (profile.Audio != null)
            {
                profile.Audio.Bitrate = Bitrate;
                profile.Audio.BitsPerSample = BPS;
                profile.Audio.ChannelCount = Channels;
                profile.Audio.SampleRate = SampleRate;
            }
        }
    }

    internal class EncoderParametersEventArgs : EventArgs
    {
        public VFVideoEncodingParameters Video { get; private set; }

        public VFAudioEncodingParameters Audio { get; private set; }

        public EncoderParametersEventArgs(VFVideoEncodingParameters video, VFAudioEncodingParameters audio)
        {
            Audio = audio;
            Video = video;
        }
    }
}
