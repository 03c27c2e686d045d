using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.MediaPlayer;
using VisioForge.MediaFramework.WinRT.Types;
using VisioForge.MediaFramework.WinRT.VideoCapture;
using VisioForge.MediaFramework.WinRT.VideoEdit;
using Windows.Media.Capture;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace MediaFramework.Tests
{
    /// <summary>
    /// No valid key exists here: a missing key, a malformed one and one that passes the format
    /// check but not the field checks all leave the unregistered text logo, in every component.
    /// </summary>
    public class LicenceTests
    {
        private const string Unregistered = "Unregistered version!";

        private readonly Files files = new Files();

        public static IEnumerable<object[]> Keys()
        {
            // Characters 10 and 11 are not hex, so no field check can pass; the checksum is the
            // library's own, so the format check does.
            string body = "0000000100ZZ00000000";
            var checksum = typeof(VFVideoCapture).GetMethod("GetSDByteStr", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { body });
            yield return new object[] { null };
            yield return new object[] { "ABCD-EFGH-1234" };
            yield return new object[] { body.Substring(0, 10) + "-" + body.Substring(10) + "-" + checksum };
        }

        [Theory]
        [MemberData(nameof(Keys))]
        public async Task Capture_without_a_valid_key_shows_the_unregistered_logo(string key)
        {
            var capture = await CaptureTests.Chosen("YUY2 640x480");
            capture.SetLicenseKey(key);
            var device = await CaptureTests.Started(capture);

            await capture.Video_Effects_Update();

            Assert.Equal(Unregistered, device.GetEffects(MediaStreamType.VideoRecord)[0].Properties["text_logo_text_0"]);
        }

        [Theory]
        [MemberData(nameof(Keys))]
        public void Player_without_a_valid_key_shows_the_unregistered_logo(string key)
        {
            var element = new MediaElement();
            var player = new VFMediaPlayer();
            player.Init(element);
            player.SetLicenseKey(key);

            player.Video_Effects_Update();

            Assert.Equal(Unregistered, element.VideoEffects[0].Properties["text_logo_text_0"]);
        }

        [Theory]
        [MemberData(nameof(Keys))]
        public async Task Editor_without_a_valid_key_shows_the_unregistered_logo(string key)
        {
            var editor = new VFVideoEdit { Output_Format = OutputFormat.MP3 };
            editor.Source_File = await files.Create("clip.mp3", 8);
            editor.Output_File = await files.Create("out.mp3");
            editor.SetLicenseKey(key);

            Assert.True(await editor.Start());

            Assert.Contains("  text_logo_text_0 = " + Unregistered + "\n", files.Read(editor.Output_File));
        }
    }
}
