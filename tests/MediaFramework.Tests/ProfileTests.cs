/*
 * Builds encoding profiles with both builders from one set of settings that differ from every
 * preset. For each format it checks the container, whether a video stream is present, and the text
 * form of the video and audio properties. It also checks that an unknown format yields null and
 * reports two messages from each builder.
 */
using System;
using System.Collections.Generic;
using VisioForge.MediaFramework.WinRT;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Types;
using Windows.Media.MediaProperties;
using Xunit;

namespace MediaFramework.Tests
{
    /// <summary>
    /// Both profile builders: ProfileManager for capture, EncodingProfileFactory for the editor.
    /// The settings differ from every preset, so a preset value left in place shows.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// The properties' ToString starts with the subtype and one separator character, so the
        /// Substring compares only the numeric part. Audio is checked for every format because each
        /// one has an audio stream.
        /// </summary>
        private static void Check(MediaEncodingProfile profile, string container, bool video)
        {
            Assert.Equal(container, profile.Container.Subtype);
            Assert.Equal(video, profile.Video != null);
            if (video)
            {
                // These values come from the explicit settings, not the HD1080p preset, which
                // shows that the settings override the preset.
                Assert.Equal("320x240, 15/1 fps, 500000 bps, pixel aspect 4/3", profile.Video.ToString().Substring(profile.Video.Subtype.Length + 1));
            }

            Assert.Equal("32000 Hz, 2 ch, 24 bits, 160000 bps", profile.Audio.ToString().Substring(profile.Audio.Subtype.Length + 1));
        }

        [Theory]
        [InlineData(MediaFormat.WMV, "ASF", true)]
        [InlineData(MediaFormat.MP4, "MPEG4", true)]
        [InlineData(MediaFormat.WMA, "ASF", false)]
        [InlineData(MediaFormat.M4A_AAC, "MPEG4", false)]
        [InlineData(MediaFormat.MP3, "MP3", false)]
        public void Capture_formats_give_their_container_and_the_settings_override_the_preset(MediaFormat format, string container, bool video)
        {
            // Quality selects a preset, and the explicit fields must replace its values. The error
            // handler is null because no error is expected.
            var profile = ProfileManager.CreateProfile(format,
                new VFVideoEncodingParameters { Quality = VideoResolution.HD1080p, Width = 320, Height = 240, Bitrate = 500000, FrameRateNumerator = 15, FrameRateDenominator = 1, AspectRatioX = 4, AspectRatioY = 3 },
                new VFAudioEncodingParameters { Quality = EncodingQuality.Low, SampleRate = 32000, Channels = 2, BPS = 24, Bitrate = 160000 },
                null);

            Check(profile, container, video);
        }

        [Theory]
        [InlineData(OutputFormat.WMV, "ASF", true)]
        [InlineData(OutputFormat.MP4, "MPEG4", true)]
        [InlineData(OutputFormat.WMA, "ASF", false)]
        [InlineData(OutputFormat.M4A_AAC, "MPEG4", false)]
        [InlineData(OutputFormat.MP3, "MP3", false)]
        public void Editor_formats_give_their_container_and_the_settings_override_the_preset(OutputFormat format, string container, bool video)
        {
            // Same settings as the capture case, under the editor builder's own type and property
            // names.
            var profile = EncodingProfileFactory.CreateProfile(format,
                new EncodingSettings { Quality = VideoResolution.HD1080p, Width = 320, Height = 240, Bitrate = 500000, FrameRateNumerator = 15, FrameRateDenominator = 1, PixelAspectNumerator = 4, PixelAspectDenominator = 3 },
                new AudioEncodingOptions { Quality = VideoQuality.Low, SampleRate = 32000, ChannelCount = 2, BitsPerSample = 24, Bitrate = 160000 },
                null);

            Check(profile, container, video);
        }

        [Fact]
        public void An_unknown_format_gives_no_profile_and_two_error_messages_from_both_builders()
        {
            var messages = new List<string>();
            // Each message is recorded as its level followed by its text, so the level shows up in
            // the strings compared below.
            EventHandler<ErrorsEventArgs> onError = (sender, e) => messages.Add(e.Level + " " + e.Message);

            // 99 matches no defined format, so both builders must return null.
            Assert.Null(ProfileManager.CreateProfile((MediaFormat)99, new VFVideoEncodingParameters(), new VFAudioEncodingParameters(), onError));
            Assert.Null(EncodingProfileFactory.CreateProfile((OutputFormat)99, new EncodingSettings(), new AudioEncodingOptions(), onError));

            // The range message also starts with "Error" because it is recorded through the same
            // handler; its text is the standard argument-out-of-range message for the parameter
            // outputFormat.
            string range = "Error Specified argument was out of the range of valid values. (Parameter 'outputFormat')";
            // Each builder reports the generic message first and then the range message, in that
            // order.
            Assert.Equal(new[] { "Error Unable to create profile.", range, "Error Unable to create profile.", range }, messages);
        }
    }
}
