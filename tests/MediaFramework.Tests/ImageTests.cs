/*
 * Loads the same generated PNG through both image loaders and checks that they return identical
 * premultiplied BGRA buffers and sizes. A file with an unsupported extension gives a null buffer,
 * and neither loader leaves its file open.
 */
using System.IO;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT;
using VisioForge.MediaFramework.WinRT.Classes;
using Xunit;

namespace MediaFramework.Tests
{
    /// <summary>
    /// Both image loaders: ImageHelper for capture and the player, ImageLoader for the editor.
    /// </summary>
    public class ImageTests
    {
        private readonly Files files = new Files();

        [Fact]
        public async Task An_extension_in_upper_case_decodes_and_every_load_closes_its_file()
        {
            // The upper-case extension checks that extension matching ignores case. The .bmp file
            // actually contains PNG data, so its null result shows that the loaders reject it by
            // extension, not by content.
            files.Png("logo.PNG", 2, 2);
            files.Png("logo.bmp", 2, 2);
            var folder = await files.Folder();

            var data = await ImageHelper.LoadImageToArray(folder, "logo.PNG");
            var frame = await ImageLoader.LoadFrameAsync(folder, "logo.PNG");
            var unsupported = await ImageHelper.LoadImageToArray(folder, "logo.bmp");
            var unsupportedFrame = await ImageLoader.LoadFrameAsync(folder, "logo.bmp");

            // 2 x 2 pixels x 4 bytes gives 16.
            Assert.Equal(16, data.Buffer.Length);
            Assert.Equal(data.Buffer, frame.Buffer);
            Assert.Null(unsupported.Buffer);
            Assert.Null(unsupportedFrame.Buffer);
            // A file still open elsewhere cannot be opened for exclusive use.
            foreach (var name in new[] { "logo.PNG", "logo.bmp" })
            {
                // This open throws if either loader still holds the file, which fails the test;
                // the empty block only closes the file again.
                using (new FileStream(Path.Combine(files.Path, name), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
            }
        }

        [Fact]
        public async Task A_decoded_png_gives_width_x_height_x_4_premultiplied_BGRA_bytes()
        {
            files.Png("logo.png", 3, 2);
            var folder = await files.Folder();

            var data = await ImageHelper.LoadImageToArray(folder, "logo.png");
            var frame = await ImageLoader.LoadFrameAsync(folder, "logo.png");

            Assert.Equal(new uint[] { 3, 2 }, new[] { data.Width, data.Height });
            Assert.Equal(new uint[] { 3, 2 }, new[] { frame.Width, frame.Height });
            // 3 x 2 pixels x 4 bytes gives 24, and bytes 20 to 23 hold the last pixel.
            Assert.Equal(24, data.Buffer.Length);
            Assert.Equal(data.Buffer, frame.Buffer);
            // Red at half opacity: blue 0, green 0, red 255 * 128 / 255, alpha 128.
            Assert.Equal(new byte[] { 0, 0, 128, 128 }, data.Buffer[20..24]);
        }
    }
}
