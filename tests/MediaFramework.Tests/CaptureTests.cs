/*
 * Checks the capture component end to end. Chosen and Started prepare a capture and hand back the
 * MediaCapture behind its preview, which the tests then query for applied stream formats, effects,
 * controls and disposal. Recordings are checked by reading Output_File, whose text lists the
 * devices, the container, the video and audio parts, and ends with "stopped". Effects are read
 * through their property sets, keyed by names such as text_logo_text_N, where N is the logo's
 * index within one stream. One test empties the shared device list and refills it in a finally
 * block, because the others need the camera, microphone and speaker it normally holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Types;
using VisioForge.MediaFramework.WinRT.VideoCapture;
using Windows.Devices.Enumeration;
using Windows.Media.Capture;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace MediaFramework.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// xUnit builds a new CaptureTests for each test, so each test has its own Files helper for
        /// the output files and images it creates and reads back.
        /// </summary>
        private readonly Files files = new Files();

        /// <summary>
        /// Does what the demo page does before a preview: Init, the first camera and microphone, the given formats.
        /// </summary>
        internal static async Task<VFVideoCapture> Chosen(string videoFormat, string audioFormat = null)
        {
            var capture = new VFVideoCapture();
            await capture.Init();
            capture.Source = SourceKind.VideoSource;
            // First() throws InvalidOperationException when Init found no devices, so every caller
            // of Chosen relies on the device list that the no-devices test restores.
            capture.Video_CaptureDevice = capture.Video_CaptureDevices.First();
            capture.Audio_CaptureDevice = capture.Audio_CaptureDevices.First();
            capture.Video_CaptureDevice_Format = videoFormat;
            // Audio is recorded only when an audio format is given, so a call with just a video
            // format leaves Audio_Record false and the microphone format null.
            capture.Audio_Record = audioFormat != null;
            capture.Audio_CaptureDevice_Format = audioFormat;
            return capture;
        }

        internal static async Task<MediaCapture> Started(VFVideoCapture capture)
        {
            // Source is read after StartPreview, which the tests expect to put the started
            // MediaCapture on the element; callers use that object to inspect formats, effects and
            // disposal.
            await capture.StartDevice();
            var screen = new CaptureElement();
            await capture.StartPreview(screen);
            return screen.Source;
        }

        private static string Text(VideoEffectDefinition effect, string key)
        {
            object value;
            // Gives null for a missing key, as at indexes past a stream's last text logo; a stored
            // value that is not a string would throw InvalidCastException at the cast.
            return effect.Properties.TryGetValue(key, out value) ? (string)value : null;
        }

        [Fact]
        public async Task Init_lists_the_devices_and_their_formats_and_the_preview_runs_on_the_started_device()
        {
            var capture = new VFVideoCapture();

            Assert.True(await capture.Init());
            Assert.Equal(new[] { "Stand-in Camera" }, capture.Video_CaptureDevices);
            Assert.Equal(new[] { "Stand-in Microphone" }, capture.Audio_CaptureDevices);
            Assert.Equal(new[] { "Stand-in Speaker" }, capture.Audio_OutputDevices);
            capture.Video_CaptureDevice = "Stand-in Camera";
            capture.Audio_CaptureDevice = "Stand-in Microphone";
            // Formats come back as plain strings, such as "YUY2 1280x720" or "PCM 48000 Hz 2 ch 16
            // bps", and Video_CaptureDevice_Format and Chosen take those same strings.
            Assert.Equal(new[] { "YUY2 640x480", "YUY2 1280x720", "MJPG 1920x1080" }, await capture.Video_CaptureDevice_Formats());
            Assert.Equal(new[] { "PCM 44100 Hz 2 ch 16 bps", "PCM 48000 Hz 2 ch 16 bps" }, await capture.Audio_CaptureDevice_Formats());

            capture.Video_CaptureDevice_Format = "YUY2 1280x720";
            await capture.StartDevice();
            var screen = new CaptureElement();
            await capture.StartPreview(screen);
            var device = screen.Source;
            // The MediaCapture is kept in a local so that it can still be checked after the stop,
            // when the element no longer holds it.
            Assert.True(device.IsPreviewing);

            // The preview is stopped before the device; afterwards the element's Source is null
            // and the kept reference reports no preview.
            await capture.StopPreview(screen);
            capture.StopDevice();
            Assert.Null(screen.Source);
            Assert.False(device.IsPreviewing);
        }

        [Fact]
        public async Task StartCapture_records_to_Output_File_with_the_profile_of_Output_Format_and_the_encoding_properties()
        {
            var capture = await Chosen("YUY2 640x480", "PCM 44100 Hz 2 ch 16 bps");
            await Started(capture);
            capture.Output_File = await files.Create("capture.wmv");
            // WMV selects the ASF container with WVC1 video and WMAV2 audio, as
            // MediaEncodingProfile.CreateWmv builds it.
            capture.Output_Format = MediaFormat.WMV;
            // These settings must replace the preset's values. The WMV preset's audio is 48000 Hz,
            // 2 ch at 192000 bps, so 1 ch and 96000 bps in the record show that the overrides took
            // effect.
            capture.Video_Encoding_Width = 640;
            capture.Video_Encoding_Height = 480;
            capture.Video_Encoding_Bitrate = 1000000;
            capture.Video_Encoding_FrameRate_Numerator = 30;
            capture.Audio_Encoding_SampleRate = 48000;
            capture.Audio_Encoding_Channels = 1;
            capture.Audio_Encoding_Bitrate = 96000;

            Assert.True(await capture.StartCapture());
            // StopCapture is awaited before the file is read, since the record is expected to end
            // with the "stopped" line.
            await capture.StopCapture();

            string record = files.Read(capture.Output_File);
            Assert.Contains("video device: Stand-in Camera\naudio device: Stand-in Microphone\n", record);
            Assert.Contains("container: ASF\n", record);
            // This line is VideoEncodingProperties.ToString: 30/1 is the numerator set above over
            // a denominator of 1, and the pixel aspect keeps its 1/1 default.
            Assert.Contains("video: WVC1 640x480, 30/1 fps, 1000000 bps, pixel aspect 1/1\n", record);
            Assert.Contains("audio: WMAV2 48000 Hz, 1 ch, 16 bits, 96000 bps\n", record);
            Assert.EndsWith("stopped\n", record);
        }

        [Fact]
        public async Task Camera_controls_and_volume_act_on_the_started_device()
        {
            var capture = await Chosen("YUY2 640x480", "PCM 44100 Hz 2 ch 16 bps");
            await Started(capture);
            bool auto, mute;

            // Brightness is expected to be supported and to start at its default, so setting it to
            // Max is a change that can be read back.
            var brightness = capture.CameraControl_GetCapabilities(CameraControlProperty.Brightness);
            Assert.True(brightness.Supported);
            Assert.Equal(brightness.Default, capture.CameraControl_GetValue(CameraControlProperty.Brightness, out auto));
            capture.CameraControl_SetValue(CameraControlProperty.Brightness, false, brightness.Max);
            Assert.Equal(brightness.Max, capture.CameraControl_GetValue(CameraControlProperty.Brightness, out auto));
            Assert.False(auto);

            // Exposure takes a negative value and keeps the auto flag given with it; Focus is
            // expected to be unsupported on this camera.
            capture.CameraControl_SetValue(CameraControlProperty.Exposure, true, -5);
            Assert.Equal(-5, capture.CameraControl_GetValue(CameraControlProperty.Exposure, out auto));
            Assert.True(auto);
            Assert.False(capture.CameraControl_GetCapabilities(CameraControlProperty.Focus).Supported);

            Assert.True(capture.CameraControl_PowerlineFrequency_Set(PowerlineFrequency.SixtyHertz));
            Assert.Equal(PowerlineFrequency.SixtyHertz, capture.CameraControl_PowerlineFrequency_Get());

            // Volume and mute are set together and read back together, with mute coming back
            // through the out parameter.
            capture.Audio_CaptureDevice_Volume_Set(50, true);
            Assert.Equal(50, capture.Audio_CaptureDevice_Volume_Get(out mute));
            Assert.True(mute);
        }

        [Fact]
        public async Task Effects_reach_the_preview_and_record_streams_their_flags_name_and_Clear_removes_them()
        {
            // A 4 by 2 image: record[1] below expects its buffer to be 32 bytes, four bytes for
            // each of the eight pixels.
            files.Png("logo.png", 4, 2);
            var capture = await Chosen("YUY2 640x480");
            var device = await Started(capture);

            // The first two booleans act as preview and record flags here and in the next three
            // calls. The "preview only" text (true, false) shows up only in the preview set, and
            // the image logo (false, true) gets a buffer only on record.
            capture.Video_Effects_Add_TextLogo(true, false, 5, 6, "preview only", "Arial", 20, Colors.Black);
            await capture.Video_Effects_Add_ImageLogo(false, true, await files.Folder(), "logo.png", 1, 2);
            capture.Video_Effects_Add_Simple(true, true, EffectType.Sepia, 0.5);
            await capture.Effects_Captions_Add("caption", "Verdana", 30, Colors.Red, true, true);

            // In each stream, index 0 is the text-logo effect and 1 the image-logo effect, both of
            // class VideoEffects, and 2 is the Shaders effect for sepia.
            var preview = device.GetEffects(MediaStreamType.VideoPreview);
            var record = device.GetEffects(MediaStreamType.VideoRecord);
            Assert.Equal(new[] { "VisioForge_VideoEffects.VideoEffects", "VisioForge_VideoEffects.VideoEffects", "VisioForge_Shaders.Shaders" }, preview.Select(e => e.ActivatableClassId));
            // Each stream numbers its own text logos from 0. The preview has "preview only", the
            // caption, then "Unregistered version!" after the added logos. The record stream lacks
            // the preview-only logo, so its list ends at index 1 and index 2 is null.
            Assert.Equal(new[] { "preview only", "caption", "Unregistered version!" }, new[] { 0, 1, 2 }.Select(i => Text(preview[0], "text_logo_text_" + i)));
            Assert.Equal(new[] { "caption", "Unregistered version!", null }, new[] { 0, 1, 2 }.Select(i => Text(record[0], "text_logo_text_" + i)));
            // Index 1 in the preview is the caption, so these keys check the caption's weight,
            // style and colour; Colors.Red is A 255, R 255, G 0, B 0, packed as 0xFFFF0000.
            Assert.Equal(700, preview[0].Properties["text_logo_font_weight_1"]);
            Assert.Equal(2, preview[0].Properties["text_logo_font_style_1"]);
            Assert.Equal(0xFFFF0000u, preview[0].Properties["text_logo_font_color_1"]);
            // The image-logo effect is present on the preview too but, being record-only, carries
            // no buffer there.
            Assert.False(preview[1].Properties.ContainsKey("image_logo_buffer_0"));
            Assert.Equal(32, ((byte[])record[1].Properties["image_logo_buffer_0"]).Length);
            // Sepia, added for both streams, is at index 2 in each; its type is stored as the
            // enum's int value and its strength 0.5 as a double.
            Assert.Equal((int)EffectType.Sepia, record[2].Properties["video_effect_type"]);
            Assert.Equal(0.5, preview[2].Properties["video_effect_value"]);

            // Clearing is expected to empty the effect lists of both streams on the running
            // device.
            await capture.Video_Effects_Clear();
            Assert.Empty(device.GetEffects(MediaStreamType.VideoPreview));
            Assert.Empty(device.GetEffects(MediaStreamType.VideoRecord));
        }

        [Fact]
        public async Task A_text_logo_count_covers_the_streams_own_logos_as_the_indexes_do_and_each_simple_effect_has_its_own_set()
        {
            var capture = await Chosen("YUY2 640x480");
            var device = await Started(capture);

            // Only the record stream gets this logo and only the preview gets the two simple
            // effects; Update is awaited before the device's lists are read.
            capture.Video_Effects_Add_TextLogo(false, true, 0, 0, "record only", "Arial", 20, Colors.Black);
            capture.Video_Effects_Add_Simple(true, false, EffectType.Blur, 1);
            capture.Video_Effects_Add_Simple(true, false, EffectType.Emboss, 2);
            await capture.Video_Effects_Update();

            var preview = device.GetEffects(MediaStreamType.VideoPreview);
            var record = device.GetEffects(MediaStreamType.VideoRecord);
            // text_logos_count counts each stream's own logos, matching the indexes. The preview
            // has 1, just "Unregistered version!" at index 0. The record stream has 2: the
            // record-only logo at 0 and that text at 1.
            Assert.Equal(1, preview[0].Properties["text_logos_count"]);
            Assert.Equal(2, record[0].Properties["text_logos_count"]);
            Assert.Equal("Unregistered version!", Text(preview[0], "text_logo_text_0"));
            Assert.Null(Text(preview[0], "text_logo_text_1"));
            Assert.Equal("record only", Text(record[0], "text_logo_text_0"));
            // Each simple effect gets its own Shaders entry after the text effect, in the order
            // added. The record stream gets none of them, so the text effect is its single entry.
            Assert.Equal(new object[] { (int)EffectType.Blur, (int)EffectType.Emboss }, preview.Skip(1).Select(e => e.Properties["video_effect_type"]));
            Assert.Single(record);
        }

        [Fact]
        public async Task The_chosen_video_format_is_applied_and_the_chosen_audio_format_only_when_audio_is_recorded()
        {
            var capture = await Chosen("MJPG 1920x1080", "PCM 48000 Hz 2 ch 16 bps");
            var device = await Started(capture);
            // The preview stream is expected to carry the chosen video format, compared in the
            // same "subtype widthxheight" form as the format string.
            var video = (VideoEncodingProperties)device.VideoDeviceController.GetMediaStreamProperties(MediaStreamType.VideoPreview);
            var audio = (AudioEncodingProperties)device.AudioDeviceController.GetMediaStreamProperties(MediaStreamType.Audio);
            Assert.Equal("MJPG 1920x1080", video.Subtype + " " + video.Width + "x" + video.Height);
            Assert.Equal(48000u, audio.SampleRate);

            // StopDevice disposes the MediaCapture, so the old reference fails with
            // ObjectDisposedException and a fresh device is started for the second half.
            capture.StopDevice();
            await Assert.ThrowsAsync<ObjectDisposedException>(() => device.StartPreviewAsync().AsTask());
            // With Audio_Record off, the audio format chosen earlier is not applied: 44100 Hz
            // instead of the chosen 48000.
            capture.Audio_Record = false;
            device = await Started(capture);
            audio = (AudioEncodingProperties)device.AudioDeviceController.GetMediaStreamProperties(MediaStreamType.Audio);
            Assert.Equal(44100u, audio.SampleRate);
        }

        [Fact]
        public async Task An_audio_only_source_records_from_the_microphone_alone()
        {
            var capture = await Chosen("YUY2 640x480", "PCM 48000 Hz 2 ch 16 bps");
            // Chosen also picked a camera, but an audio source is expected to record from the
            // microphone only, so the record names no video device; no preview is started before
            // StartCapture.
            capture.Source = SourceKind.AudioSource;
            capture.Output_File = await files.Create("capture.wma");
            capture.Output_Format = MediaFormat.WMA;

            await capture.StartDevice();
            Assert.True(await capture.StartCapture());

            Assert.Contains("video device: none\naudio device: Stand-in Microphone\n", files.Read(capture.Output_File));
        }

        [Fact]
        public async Task The_internal_capture_engine_records_an_audio_only_source_counts_each_streams_logos_and_StopDevice_releases_it()
        {
            // The same flow on the internal engine, which uses StreamSourceType and OutputFormat
            // where the public component uses SourceKind and MediaFormat.
            var engine = new CaptureEngine();
            await engine.Init();
            engine.Source = StreamSourceType.AudioSource;
            engine.Audio_Record = true;
            engine.Audio_CaptureDevice = engine.Audio_CaptureDevices.First();
            engine.Output_File = await files.Create("capture.wma");
            engine.Output_Format = OutputFormat.WMA;
            await engine.StartDevice();
            var screen = new CaptureElement();
            await engine.StartPreview(screen);
            var device = screen.Source;

            // A record-only logo leaves the preview with just the "Unregistered version!" text, so
            // the preview count is 1 even for an audio source.
            engine.Video_Effects_Add_TextLogo(false, true, 0, 0, "record only", "Arial", 20, Colors.Black);
            await engine.Video_Effects_Update();
            Assert.True(await engine.StartCapture());
            await engine.StopCapture();
            // After StopDevice, the MediaCapture taken from the preview is expected to be
            // disposed, which the last assertion checks.
            engine.StopDevice();

            Assert.Equal(1, device.GetEffects(MediaStreamType.VideoPreview)[0].Properties["text_logos_count"]);
            Assert.Contains("video device: none\naudio device: Stand-in Microphone\n", files.Read(engine.Output_File));
            await Assert.ThrowsAsync<ObjectDisposedException>(() => device.StartPreviewAsync().AsTask());
        }

        [Fact]
        public void The_effect_parameters_block_lays_its_text_settings_inline()
        {
            // The gap from Text to Logo equals the size of TextOverlaySettings only when the
            // settings sit inside the block itself, directly before Logo, with no padding between
            // them.
            Assert.Equal(Marshal.SizeOf<TextOverlaySettings>(), (int)(Marshal.OffsetOf<EffectParameters>("Logo") - Marshal.OffsetOf<EffectParameters>("Text")));
        }

        [Fact]
        public async Task An_unknown_device_name_fails_StartDevice()
        {
            var capture = await Chosen("YUY2 640x480");
            capture.Video_CaptureDevice = "No such camera";

            // Device names are checked only at StartDevice, which rejects an unknown name with
            // ArgumentOutOfRangeException; setting the name itself does not throw.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(async () => await capture.StartDevice());
        }

        [Fact]
        public async Task Without_a_started_device_camera_control_and_volume_return_their_defaults()
        {
            // Init runs but the device is never started, so each call here falls back: null
            // capabilities, value 0 with auto false, setters that do nothing and don't throw, a
            // powerline set that reports false, and volume 0 unmuted.
            var capture = await Chosen("YUY2 640x480");
            bool auto = true, mute = true;

            Assert.Null(capture.CameraControl_GetCapabilities(CameraControlProperty.Brightness));
            Assert.Equal(0, capture.CameraControl_GetValue(CameraControlProperty.Brightness, out auto));
            Assert.False(auto);
            capture.CameraControl_SetValue(CameraControlProperty.Brightness, true, 1);
            Assert.Equal(PowerlineFrequency.Disabled, capture.CameraControl_PowerlineFrequency_Get());
            Assert.False(capture.CameraControl_PowerlineFrequency_Set(PowerlineFrequency.FiftyHertz));
            capture.Audio_CaptureDevice_Volume_Set(10, true);
            Assert.Equal(0, capture.Audio_CaptureDevice_Volume_Get(out mute));
            Assert.False(mute);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task With_no_devices_Init_lists_none_and_tells_it_only_in_Debug_Mode(bool debugMode)
        {
            // StandInDevices is a shared static list. It is copied and emptied here, then refilled
            // in finally, so that later tests still find their devices even if an assertion fails.
            var saved = DeviceInformation.StandInDevices.ToList();
            DeviceInformation.StandInDevices.Clear();
            try
            {
                var capture = new VFVideoCapture { Debug_Mode = debugMode };
                var messages = new List<ErrorsEventArgs>();
                capture.OnError += (sender, e) => messages.Add(e);

                // Init still returns true with no devices; the three messages come only in
                // Debug_Mode, all at Debug level, and without it OnError gets nothing.
                Assert.True(await capture.Init());

                Assert.Empty(capture.Video_CaptureDevices);
                Assert.Empty(capture.Audio_CaptureDevices);
                Assert.Empty(capture.Audio_OutputDevices);
                var expected = debugMode ? new[] { "No video capture devices found.", "No audio capture devices found.", "No audio render devices found." } : new string[0];
                Assert.Equal(expected, messages.Select(m => m.Message));
                Assert.All(messages, m => Assert.Equal(DebugLevel.Debug, m.Level));
            }
            finally
            {
                DeviceInformation.StandInDevices.Clear();
                DeviceInformation.StandInDevices.AddRange(saved);
            }
        }

        [Fact]
        public async Task Errors_reach_OnError_outside_Debug_Mode()
        {
            var capture = await Chosen("YUY2 640x480");
            await Started(capture);
            var messages = new List<ErrorsEventArgs>();
            capture.OnError += (sender, e) => messages.Add(e);
            capture.Output_File = await files.Create("capture.avi");
            // 99 is no member of MediaFormat, so no profile can be built for it.
            capture.Output_Format = (MediaFormat)99;

            // StartCapture ends in ArgumentNullException. Before that, OnError gets two
            // Error-level messages even though Debug_Mode is off: one about the profile and one
            // the standard .NET out-of-range text naming outputFormat.
            await Assert.ThrowsAsync<ArgumentNullException>(async () => await capture.StartCapture());

            Assert.Equal(new[] { "Unable to create profile.", "Specified argument was out of the range of valid values. (Parameter 'outputFormat')" }, messages.Select(m => m.Message));
            Assert.All(messages, m => Assert.Equal(DebugLevel.Error, m.Level));
        }
    }
}
