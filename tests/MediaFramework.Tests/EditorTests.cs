/*
 * Drives the public editor through whole transcodes on throwaway files and checks the text report
 * it writes into the output file, along with the progress, completion and error events and the
 * cleanup after a refused or cancelled run. Each test builds its editor through Editor, which
 * feeds those events into the three fields below. xUnit creates a new instance for every test
 * method, so the fields and the temporary folder start fresh each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
using VisioForge.MediaFramework.WinRT.Types;
using VisioForge.MediaFramework.WinRT.VideoEdit;
using Windows.UI;
using Xunit;

namespace MediaFramework.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Gets its own temporary folder, so the source, output and logo files of one test never
        /// meet another's.
        /// </summary>
        private readonly Files files = new Files();

        /// <summary>
        /// Filled by the progress handler and read by the polling in the tests; both sides take the
        /// same lock because the events may arrive on another thread.
        /// </summary>
        private readonly List<double> progress = new List<double>();

        private readonly List<string> errors = new List<string>();

        /// <summary>
        /// Counts completion events; the tests expect 1 after a finished run and 0 after a refused
        /// or cancelled one.
        /// </summary>
        private int completed;

        /// <summary>
        /// The handlers are attached before Start can be called, so no event is missed. The source
        /// is sourceSize zero bytes and the output starts empty; a size of 0 is what makes the WMV
        /// case in the refusal test fail.
        /// </summary>
        private async Task<VFVideoEdit> Editor(string output, int sourceSize = 64)
        {
            var editor = new VFVideoEdit();
            editor.OnProgress += (sender, e) => { lock (progress) { progress.Add(e.Progress); } };
            editor.OnComplete += (sender, e) => completed++;
            editor.OnError += (sender, e) => { lock (errors) { errors.Add(e.Message); } };
            editor.Source_File = await files.Create("clip.mp4", sourceSize);
            editor.Output_File = await files.Create(output);
            return editor;
        }

        [Fact]
        public async Task Start_transcodes_with_profile_trim_acceleration_and_effects_raising_progress_and_completion()
        {
            files.Png("logo.png", 2, 2);
            var editor = await Editor("out.mp4");
            editor.Output_Format = OutputFormat.MP4;
            editor.Video_Encoding_Width = 640;
            editor.Video_Encoding_Height = 360;
            editor.Trim_Start = TimeSpan.FromSeconds(1);
            editor.Trim_Stop = TimeSpan.FromSeconds(3);
            editor.HardwareAcceleration = false;
            editor.Video_Effects_Add_TextLogo(3, 4, "title", "Arial", 12, Colors.Black);
            // The 2x2 logo written above must already be in the folder, because the image logo is
            // loaded from it here.
            await editor.Video_Effects_Add_ImageLogo(await files.Folder(), "logo.png", 5, 6);
            editor.Video_Effects_Add_Simple(VideoEffect.Contrast, 0.25);

            Assert.True(await editor.Start());

            // Start can return before the last progress event is handled, so the test polls until
            // 100 arrives before checking the list.
            await Files.Until(() => { lock (progress) { return progress.LastOrDefault() == 100; } });
            // The editor reports exactly ten steps: 10, 20 and so on up to 100.
            Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 10.0), progress);
            Assert.Equal(1, completed);
            string output = files.Read(editor.Output_File);
            // The width and height come from the settings above; the frame rate, bitrate and pixel
            // aspect are values this test does not set.
            Assert.Contains("source: clip.mp4 (video/mp4)\ncontainer: MPEG4\nvideo: H264 640x360, 25/1 fps, 2000000 bps, pixel aspect 1/1\n", output);
            Assert.Contains("trim: 00:00:01 to 00:00:03\nhardware acceleration: False\n", output);
            Assert.Contains("  text_logo_text_0 = title\n", output);
            // No licence key is set, so the unregistered text is added as a second text logo after
            // the caller's own.
            Assert.Contains("  text_logo_text_1 = Unregistered version!\n", output);
            Assert.Contains("effect VisioForge_VideoEffects.VideoEffects\n  image_logos_count = 1\n  image_logo_x_0 = 5\n", output);
            Assert.Contains("effect VisioForge_Shaders.Shaders\n  video_effect_type = 1\n  video_effect_value = 0.25\n", output);
            Assert.Empty(errors);
        }

        [Theory]
        [InlineData(0, OutputFormat.WMV, "Unknown failure.")]
        [InlineData(64, (OutputFormat)99, "Invalid profile.")]
        public async Task A_refused_transcode_deletes_the_output_and_reports_its_reason(int sourceSize, OutputFormat format, string reason)
        {
            // Two ways to be refused: an empty WMV source gives "Unknown failure.", and the
            // out-of-range format 99 gives "Invalid profile.".
            var editor = await Editor("out.wmv", sourceSize);
            editor.Output_Format = format;

            Assert.False(await editor.Start());

            await Files.Until(() => { lock (errors) { return errors.Contains(reason); } });
            // The specific reason is reported right after the generic "Transcoding failed.", so
            // these are the last two messages.
            Assert.Equal(new[] { "Transcoding failed.", reason }, errors.Skip(errors.Count - 2));
            Assert.False(File.Exists(editor.Output_File.Path));
            Assert.Equal(0, completed);
        }

        [Fact]
        public async Task The_internal_editor_passes_the_word_wrapping()
        {
            // The internal editor takes MediaFormat and the full list of DirectWrite text
            // arguments, which the public text-logo overload does not expose.
            var editor = new VideoEditor();
            editor.Source_File = await files.Create("clip.mp4", 64);
            editor.Output_File = await files.Create("out.mp4");
            editor.Output_Format = MediaFormat.MP4;
            editor.Video_Effects_Add_TextLogo(0, 0, "title", "Arial", 12, Colors.Black, FontWeight.DWRITE_FONT_WEIGHT_THIN, FontStyle.DWRITE_FONT_STYLE_NORMAL,
                FontStretch.DWRITE_FONT_STRETCH_UNDEFINED, TextAlignment.DWRITE_TEXT_ALIGNMENT_LEADING, ParagraphAlignment.DWRITE_PARAGRAPH_ALIGNMENT_NEAR,
                WordWrapping.DWRITE_WORD_WRAPPING_NO_WRAP, ReadingDirection.DWRITE_READING_DIRECTION_LEFT_TO_RIGHT);

            Assert.True(await editor.Start());
            // The report records the no-wrap setting as the value 1.
            Assert.Contains("  text_logo_ww_0 = 1\n", files.Read(editor.Output_File));
        }

        [Fact]
        public async Task Cancel_stops_the_transcode_and_deletes_the_output_and_a_later_Start_runs_again()
        {
            var editor = await Editor("out.m4a");
            editor.Output_Format = OutputFormat.M4A_AAC;

            // The operation is turned into a task so it can be awaited after Cancel has been
            // called.
            var running = editor.Start().AsTask();
            // Waiting for the first progress event ensures Cancel reaches a transcode that is
            // already running.
            await Files.Until(() => { lock (progress) { return progress.Count > 0; } });
            await editor.Cancel();

            Assert.False(await running);
            Assert.False(File.Exists(editor.Output_File.Path));
            Assert.Equal(0, completed);

            // The cancelled output was deleted, so a fresh file is created; the same editor
            // instance is reused to show that Start works again after Cancel.
            editor.Output_File = await files.Create("again.m4a");
            Assert.True(await editor.Start());
            // M4A_AAC carries audio only, so the report shows no video stream.
            Assert.Contains("container: MPEG4\nvideo: none\n", files.Read(editor.Output_File));
            Assert.Equal(1, completed);
        }
    }
}
