// Stand-in for the Windows Runtime media properties (Windows.Media.MediaProperties): stream formats
// and encoding profiles whose presets are sized by the quality asked for.
using System.Globalization;

namespace Windows.Media.MediaProperties
{
    public enum VideoEncodingQuality
    {
        Auto = 0,
        HD1080p = 1,
        HD720p = 2,
        Wvga = 3,
        Ntsc = 4,
        Pal = 5,
        Vga = 6,
        Qvga = 7,
    }

    public enum AudioEncodingQuality
    {
        Auto = 0,
        High = 1,
        Medium = 2,
        Low = 3,
    }

    /// <summary>
    /// The platform's IMediaEncodingProperties also has Type and Properties; this stub keeps only
    /// Subtype.
    /// </summary>
    public interface IMediaEncodingProperties
    {
        string Subtype { get; set; }
    }

    public sealed class MediaRatio
    {
        public uint Numerator { get; set; }

        public uint Denominator { get; set; }
    }

    public sealed class VideoEncodingProperties : IMediaEncodingProperties
    {
        public string Subtype { get; set; }

        public uint Width { get; set; }

        public uint Height { get; set; }

        public uint Bitrate { get; set; }

        public MediaRatio FrameRate { get; } = new MediaRatio();

        public MediaRatio PixelAspectRatio { get; } = new MediaRatio { Numerator = 1, Denominator = 1 };

        /// <summary>
        /// The platform class does not override ToString; here it returns the subtype, frame size,
        /// frame rate, bitrate and pixel aspect, which Describe writes into the transcode record,
        /// e.g. "WVC1 640x480, 30/1 fps, 1000000 bps, pixel aspect 1/1".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}x{2}, {3}/{4} fps, {5} bps, pixel aspect {6}/{7}",
                Subtype, Width, Height, FrameRate.Numerator, FrameRate.Denominator, Bitrate, PixelAspectRatio.Numerator, PixelAspectRatio.Denominator);
        }
    }

    public sealed class AudioEncodingProperties : IMediaEncodingProperties
    {
        public string Subtype { get; set; }

        public uint Bitrate { get; set; }

        public uint BitsPerSample { get; set; }

        public uint ChannelCount { get; set; }

        public uint SampleRate { get; set; }

        /// <summary>
        /// Also only in this stub: a text form of the audio part, e.g. "WMAV2 48000 Hz, 1 ch, 16
        /// bits, 96000 bps".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} Hz, {2} ch, {3} bits, {4} bps", Subtype, SampleRate, ChannelCount, BitsPerSample, Bitrate);
        }
    }

    public sealed class ContainerEncodingProperties
    {
        public string Subtype { get; set; }
    }

    /// <summary>
    /// A container with an optional video and an optional audio part. The presets are sized by
    /// the quality: the video part by frame size, the audio part by sample rate and bitrate.
    /// </summary>
    public sealed class MediaEncodingProfile
    {
        public ContainerEncodingProperties Container { get; set; }

        public VideoEncodingProperties Video { get; set; }

        public AudioEncodingProperties Audio { get; set; }

        public static MediaEncodingProfile CreateMp4(VideoEncodingQuality quality)
        {
            return CreateVideo("MPEG4", "H264", "AAC", quality);
        }

        public static MediaEncodingProfile CreateWmv(VideoEncodingQuality quality)
        {
            return CreateVideo("ASF", "WVC1", "WMAV2", quality);
        }

        public static MediaEncodingProfile CreateWma(AudioEncodingQuality quality)
        {
            return CreateAudio("ASF", "WMAV2", quality);
        }

        public static MediaEncodingProfile CreateM4a(AudioEncodingQuality quality)
        {
            return CreateAudio("MPEG4", "AAC", quality);
        }

        public static MediaEncodingProfile CreateMp3(AudioEncodingQuality quality)
        {
            return CreateAudio("MP3", "MP3", quality);
        }

        private static MediaEncodingProfile CreateVideo(string container, string videoSubtype, string audioSubtype, VideoEncodingQuality quality)
        {
            uint width = 1280, height = 720, numerator = 30, denominator = 1;
            switch (quality)
            {
                case VideoEncodingQuality.HD1080p:
                    width = 1920;
                    height = 1080;
                    break;
                case VideoEncodingQuality.Wvga:
                    width = 800;
                    height = 480;
                    break;
                case VideoEncodingQuality.Ntsc:
                    width = 720;
                    height = 480;
                    numerator = 30000;
                    denominator = 1001;
                    break;
                case VideoEncodingQuality.Pal:
                    width = 720;
                    height = 576;
                    numerator = 25;
                    break;
                case VideoEncodingQuality.Vga:
                    width = 640;
                    height = 480;
                    break;
                case VideoEncodingQuality.Qvga:
                    width = 320;
                    height = 240;
                    break;
            }

            var profile = CreateAudio(container, audioSubtype, AudioEncodingQuality.High);
            profile.Video = new VideoEncodingProperties
            {
                Subtype = videoSubtype,
                Width = width,
                Height = height,
                // About six bits for every 100 pixels of a frame, at 30 frames a second.
                Bitrate = width * height * 6 / 100 * 30,
                FrameRate = { Numerator = numerator, Denominator = denominator },
            };
            return profile;
        }

        private static MediaEncodingProfile CreateAudio(string container, string subtype, AudioEncodingQuality quality)
        {
            uint sampleRate = 44100, channels = 2, bitrate = 128000;
            if (quality == AudioEncodingQuality.High)
            {
                sampleRate = 48000;
                bitrate = 192000;
            }
            else if (quality == AudioEncodingQuality.Low)
            {
                sampleRate = 22050;
                channels = 1;
                bitrate = 64000;
            }

            return new MediaEncodingProfile
            {
                Container = new ContainerEncodingProperties { Subtype = container },
                Audio = new AudioEncodingProperties { Subtype = subtype, SampleRate = sampleRate, ChannelCount = channels, BitsPerSample = 16, Bitrate = bitrate },
            };
        }

        /// <summary>
        /// The profile as lines of text: container, video and audio part.
        /// </summary>
        internal string Describe()
        {
            return "container: " + (Container == null ? "none" : Container.Subtype) + "\n"
                + "video: " + (Video == null ? "none" : Video.ToString()) + "\n"
                + "audio: " + (Audio == null ? "none" : Audio.ToString()) + "\n";
        }
    }
}
