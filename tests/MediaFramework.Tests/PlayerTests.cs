/*
 * Drives VFMediaPlayer against a MediaElement through play, pause, resume and stop, checking the
 * element's state after each call. It then checks the effect list that the single
 * Video_Effects_Update call put on the element, and that clearing the effects empties that list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.MediaPlayer;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Xunit;

namespace MediaFramework.Tests
{
    public class PlayerTests
    {
        private readonly Files files = new Files();

        [Fact]
        public async Task Play_Pause_Resume_and_Stop_drive_the_MediaElement_with_the_effects_of_the_last_update()
        {
            // A 3x3 logo decodes to 3 x 3 x 4 = 36 bytes, which is checked against
            // image_logo_buffer_0 below.
            files.Png("logo.png", 3, 3);
            var element = new MediaElement();
            var player = new VFMediaPlayer();
            player.Init(element);
            player.Source_File = await files.Create("clip.mp4", 16);
            await player.Video_Effects_Add_ImageLogo(await files.Folder(), "logo.png", 7, 8);
            player.Video_Effects_Add_TextLogo(1, 2, "title", "Arial", 12, Colors.Black);
            player.Video_Effects_Add_Simple(EffectType.Grayscale, 1);
            player.Video_Effects_Add_Simple(EffectType.Invert, 1);
            // The effects are pushed to the element here, before Play; the checks after Stop read
            // what this call set.
            player.Video_Effects_Update();

            await player.Play();
            Assert.Equal(MediaElementState.Playing, element.CurrentState);
            Assert.Equal("video/mp4", element.SourceMimeType);
            // The stream size matches the 16-byte source file created above.
            Assert.Equal(16u, element.SourceStream.Size);
            player.Pause();
            Assert.Equal(MediaElementState.Paused, element.CurrentState);
            player.Resume();
            Assert.Equal(MediaElementState.Playing, element.CurrentState);
            player.Stop();
            Assert.Equal(MediaElementState.Stopped, element.CurrentState);

            // The first effect holds the text and image overlays; the effects after it are the
            // simple effects, in the order they were added.
            var overlays = element.VideoEffects[0].Properties;
            Assert.Equal(2, overlays["text_logos_count"]);
            Assert.Equal("title", overlays["text_logo_text_0"]);
            // With no licence key, the unregistered text is added as the second text logo.
            Assert.Equal("Unregistered version!", overlays["text_logo_text_1"]);
            Assert.Equal(1, overlays["image_logos_count"]);
            // The x coordinate is stored as a uint, so the expected value is written as 7u for the
            // boxed values to compare equal.
            Assert.Equal(7u, overlays["image_logo_x_0"]);
            Assert.Equal(36, ((byte[])overlays["image_logo_buffer_0"]).Length);
            Assert.Equal(1, overlays["flip"]);
            Assert.Equal(new object[] { (int)EffectType.Grayscale, (int)EffectType.Invert }, element.VideoEffects.Skip(1).Select(e => e.Properties["video_effect_type"]));

            player.Video_Effects_Clear();
            // Clearing removes the effects from the element at once, with no further update call.
            Assert.Empty(element.VideoEffects);
        }
    }
}
