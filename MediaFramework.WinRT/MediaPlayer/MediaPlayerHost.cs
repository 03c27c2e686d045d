/*
 * Wraps a XAML MediaElement so a caller can play a StorageFile and layer overlay and shader
 * effects on it. Init supplies the element and Source_File the file. Play opens the file as a
 * stream, sets it as the element's source and starts playback, while Pause, Resume and Stop pass
 * straight to the element when one is set. Text logos, image logos and simple effects only build
 * up in lists until Video_Effects_Update. That method strips the element's effects and rebuilds
 * them as PropertySet parameter bags: one overlay effect for all logos, then one shader effect per
 * simple effect. The stored license key is checked during that rebuild, and a warning text logo is
 * queued when the check does not return 0.
 */
namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Threading.Tasks;
    using Windows.Foundation;
    using Windows.Foundation.Collections;
    using Windows.Storage;
    using Windows.Storage.Streams;
    using Windows.UI.Xaml.Controls;

    using Windows.UI;

    using VisioForge.MediaFramework.WinRT.Classes;
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

    /// <summary>
    /// State is kept between calls: the Add methods fill the lists, and only Video_Effects_Update
    /// reads them and touches the element's effects.
    /// </summary>
    internal sealed class MediaPlayerHost
        : IMediaPlayer
    {
        #region Private Fields

        /// <summary>
        /// Set by SetLicenseKey and checked on each Video_Effects_Update; while null, Replace
        /// throws inside the checksum check, so the key counts as invalid and the status is 1.
        /// </summary>
        private string license;

        /// <summary>
        /// Set by Init; Play, Pause, Resume, Stop and Video_Effects_Update do nothing while it is
        /// null.
        /// </summary>
        private MediaElement me;

        /// <summary>
        /// Simple effects queued by Video_Effects_Add_Simple; each entry becomes its own shader
        /// effect on update, in list order.
        /// </summary>
        private readonly List<CaptureOptions> videoEffects;

        /// <summary>
        /// Text overlays are kept in RenderSettings.
        /// </summary>
        private readonly List<RenderSettings> textLogos;

        /// <summary>
        /// Decoded logo images with their pixel buffers, appended by AddImageLogoAsync once loading
        /// finishes.
        /// </summary>
        private readonly List<ImageLogo> imageLogos;

        /// <summary>
        /// Reopened on every Play, so a new file assigned here takes effect on the next Play call.
        /// </summary>
        private StorageFile sourceFile;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Source file.
        /// </summary>
        public StorageFile Source_File
        {
            get
            {
                return this.sourceFile;
            }

            set
            {
                this.sourceFile = value;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// The lists are created here and the fields are readonly, so they stay non-null for the
        /// object's whole lifetime.
        /// </summary>
        public MediaPlayerHost()
        {
            this.imageLogos = new List<ImageLogo>();
            this.textLogos = new List<RenderSettings>();
            this.videoEffects = new List<CaptureOptions>();
        }

        #endregion Public Constructors

        #region Public Methods and Operators

        /// <summary>
        /// Initializes MediaPlayer.
        /// </summary>
        /// <param name="me">MediaElement instance.</param>
        public void Init(MediaElement me)
        {
            // Only stores the element; no source or effect is applied until Play or
            // Video_Effects_Update runs.
            this.me = me;
        }

        /// <summary>
        /// Play source.
        /// </summary>
        public IAsyncAction Play()
        {
            // Wraps the Task-based PlayAsync as a WinRT IAsyncAction so WinRT callers can await
            // it.
            return PlayAsync().AsAsyncAction();
        }

        /// <summary>
        /// Pause source.
        /// </summary>
        public void Pause()
        {
            if (this.me != null)
            {
                this.me.Pause();
            }
        }

        /// <summary>
        /// Resume currently paused video.
        /// </summary>
        public void Resume()
        {
            if (this.me != null)
            {
                // Continues from the current position because the source is not reassigned, unlike
                // Play, which reopens the file.
                this.me.Play();
            }
        }

        /// <summary>
        /// Stop playback.
        /// </summary>
        public void Stop()
        {
            if (this.me != null)
            {
                this.me.Stop();
            }
        }

        /// <summary>
        /// Clears the video effects.
        /// </summary>
        public void Video_Effects_Clear()
        {
            // Empties all three pending lists and also strips effects already on the element, so
            // the next update starts from nothing.
            if (this.imageLogos != null)
            {
                this.imageLogos.Clear();
            }

            if (this.textLogos != null)
            {
                this.textLogos.Clear();
            }

            if (this.videoEffects != null)
            {
                this.videoEffects.Clear();
            }

            if (this.me != null)
            {
                this.me.RemoveAllEffects();
            }
        }

        /// <summary>
        /// Updates currently selected video effects.
        /// </summary>
        public void Video_Effects_Update()
        {
            if (this.me == null)
            {
                return;
            }

            // Removes effects from any earlier update first, so the element carries only what the
            // current lists describe.
            me.RemoveAllEffects();

            // Any non-zero status counts as unregistered: 1 for a bad checksum or an exception, 3
            // for a failed control-byte check.
            int license_status = GetLicenseStatus(this.license);

            if (license_status > 0)
            {
                // Appended to textLogos, so it goes into the overlay set built below and stays in
                // the list until Video_Effects_Clear.
                this.Video_Effects_Add_TextLogo(50, 50, "Unregistered version!", "Arial", 40, Colors.Red);
            }

            // One PropertySet holds every text and image logo under indexed keys plus count keys,
            // so a single overlay effect draws them all.
            var overlays = new PropertySet();

            this.AddVideoEffect_TextLogos(ref overlays);
            this.AddVideoEffect_ImageLogos(ref overlays);
            // The flip entry is added unconditionally, so the count check below passes even when
            // there are no logos.
            overlays.Add("flip", 1);

            if (overlays.Count > 0)
            {
                // The true argument marks the effect as optional for the media pipeline.
                me.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, overlays);
            }

            // Each simple effect gets a separate shader effect instance, added after the overlay
            // effect and in list order.
            foreach (var item in this.videoEffects)
            {
                var shaders = new PropertySet();
                this.AddVideoEffect_VideoEffect(ref shaders, item);

                if (shaders.Count > 0)
                {
                    me.AddVideoEffect("VisioForge_Shaders.Shaders", true, shaders);
                }
            }
        }

        /// <summary>
        /// Add simple video effect.
        /// </summary>
        /// <param name="effectType">Simple video effect type.</param>
        /// <param name="value">Value.</param>
        public void Video_Effects_Add_Simple(VideoEffect effectType, double value)
        {
            // Only queues the effect; it reaches the element on the next Video_Effects_Update.
            this.videoEffects.Add(new CaptureOptions()
            {
                EffectType = effectType,
                Value = value
            });
        }

        /// <summary>
        /// Adds image overlay logo effect.
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="filename">File name.</param>
        /// <param name="x">X pos.</param>
        /// <param name="y">Y pos.</param>
        public IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y)
        {
            // The logo is appended only after its image file has been decoded, so callers should
            // await this before calling Video_Effects_Update.
            return AddImageLogoAsync(folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// Adds the text overlay logo effect.
        /// </summary>
        /// <param name="x">X pos.</param>
        /// <param name="y">Y pos.</param>
        /// <param name="text">Text to show.</param>
        /// <param name="fontFamily">Font family.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="fontColor">Font color.</param>
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            // AdditionalParameters=false sends text_logo_additional_ as 0, so the extended font
            // fields are ignored.
            RenderSettings textLogo = new RenderSettings()
            {
                X = x,
                Y = y,
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontColor = fontColor,
                AdditionalParameters = false
            };

            // Queued only; the logo reaches the element on the next Video_Effects_Update.
            this.textLogos.Add(textLogo);
        }

        /// <summary>
        /// Adds the text overlay logo effect with additional font settings.
        /// </summary>
        /// <param name="x">X pos.</param>
        /// <param name="y">Y pos.</param>
        /// <param name="text">Text to show.</param>
        /// <param name="fontFamily">Font family.</param>
        /// <param name="fontSize">Font size.</param>
        /// <param name="fontColor">Font color.</param>
        /// <param name="readingDirection">Direction in which to read the text.</param>
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor, FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, TextAlignment textAlignment, ParagraphAlignment paragraphAlignment, WordWrapping wordWrapping, ReadingDirection readingDirection)
        {
            // AdditionalParameters=true sends text_logo_additional_ as 1.
            RenderSettings textLogo = new RenderSettings()
            {
                X = x,
                Y = y,
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontColor = fontColor,
                AdditionalParameters = true,
                FontWeight = fontWeight,
                FontStyle = fontStyle,
                FontStretch = fontStretch,
                WordWrapping = wordWrapping,
                TextAlignment = textAlignment,
                ParagraphAlignment = paragraphAlignment,
                ReadingDirection = readingDirection
            };

            // The position in textLogos gives the index i used in this logo's overlay key names.
            this.textLogos.Add(textLogo);
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Set license key
        /// </summary>
        /// <param name="license">License key.</param>
        public void SetLicenseKey(string license)
        {
            // Only stored; the key is validated on each Video_Effects_Update, not here.
            this.license = license;
        }

        /// <summary>
        /// Computes one control byte of a license key.
        /// </summary>
        private static byte ComputeKeyByte(long value, byte shift, byte secondShift, byte mask)
        {
            // Folds shift into 0-24 and secondShift into 0-2, then XORs one byte of value with a
            // second shifted copy that is ORed with mask for even shifts and ANDed for odd ones,
            // truncated to a byte. For example, shift 173 becomes 23 (odd, so the AND branch) and
            // secondShift 14 becomes 2.
            try
            {
                shift = (byte)(shift % 25);
                secondShift %= 3;

                if (shift % 2 == 0)
                {
                    return (byte)(((value >> shift) & 255L) ^ ((value >> secondShift) | mask));
                }

                return (byte)(((value >> shift) & 255L) ^ ((value >> secondShift) & mask));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Computes the checksum of a license key body.
        /// </summary>
        private static string ComputeChecksum(string text)
        {
            // Keeps two running sums over the character codes, each held at or below 255 by
            // subtracting 255, and packs them as high and low byte into four uppercase hex digits;
            // a null text throws and is caught.
            try
            {
                ushort high = 86;
                ushort low = 175;

                for (int i = 0; i < text.Length; i++)
                {
                    // Casting to byte keeps only the low 8 bits of each UTF-16 character.
                    low += (byte)text[i];
                    if (low > 255)
                    {
                        low -= 255;
                    }

                    high += low;
                    if (high > 255)
                    {
                        high -= 255;
                    }
                }

                // Both sums are at most 255, so shifting high by 8 cannot overlap low, and x4 pads
                // the result to exactly four digits.
                ushort checksum = (ushort)((high << 8) + low);
                return checksum.ToString("x4").ToUpperInvariant();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks the checksum part of a license key.
        /// </summary>
        private static bool IsKeyChecksumValid(string licenseKey)
        {
            try
            {
                // Dashes are removed and letters uppercased, so grouping and case do not matter;
                // 20 body characters plus a 4-character checksum must remain.
                string key = licenseKey.Replace("-", string.Empty).ToUpper();
                if (key.Length != 24)
                {
                    return false;
                }

                // The last four characters must equal the checksum computed over the first twenty.
                string checksum = key.Substring(20, 4);
                key = key.Remove(20, 4);

                return checksum == ComputeChecksum(key);
            }
            catch
            {
                // A null key lands here through the Replace call and counts as invalid.
                return false;
            }
        }

        /// <summary>
        /// Gets the license status. Zero means registered.
        /// </summary>
        private static int GetLicenseStatus(string licenseKey)
        {
            // Starts at 1, so a checksum failure or exception reports 1; once the checksum passes
            // it becomes 3 until every control byte matches.
            int status = 1;

            try
            {
                if (!IsKeyChecksumValid(licenseKey))
                {
                    return status;
                }

                string key = licenseKey.Replace("-", string.Empty).ToUpper();
                status = 3;

                long seed;
                try
                {
                    // The first eight characters are parsed as base-16 into seed, with the 0x
                    // prefix accepted; values above int range wrap to negative, and non-hex text
                    // throws, which returns status 3.
                    seed = Convert.ToInt32("0x" + key.Substring(0, 8), 16);
                }
                catch
                {
                    return status;
                }

                // Pairs at positions 10-11, 12-13, 16-17 and 18-19 must each match one computed
                // control byte written as two uppercase hex digits; positions 8-9 and 14-15 are
                // covered only by the checksum.
                if (key.Substring(10, 2) != ComputeKeyByte(seed, 1, 75, 71).ToString("X2"))
                {
                    return status;
                }

                if (key.Substring(12, 2) != ComputeKeyByte(seed, 71, 22, 11).ToString("X2"))
                {
                    return status;
                }

                if (key.Substring(16, 2) != ComputeKeyByte(seed, 173, 14, 10).ToString("X2"))
                {
                    return status;
                }

                if (key.Substring(18, 2) != ComputeKeyByte(seed, 79, 111, 217).ToString("X2"))
                {
                    return status;
                }

                status = 0;
            }
            catch
            {
                // Unexpected failures report 1 rather than 3.
                status = 1;
            }

            return status;
        }

        /// <summary>
        /// Plays source.
        /// </summary>
        private async Task PlayAsync()
        {
            // Without a file or an element, Play completes without doing anything.
            if (this.Source_File == null || me == null)
                return;

            // The source is reassigned on every Play, so playback restarts from the beginning
            // instead of resuming.
            await AssignMediaSource();

            // Resets any changed rate to normal speed before starting.
            me.PlaybackRate = 1;
            me.Play();
        }

        /// <summary>
        /// Assigns media source from StorageFile.
        /// </summary>
        private async Task AssignMediaSource()
        {
            // Stops current playback before the source is swapped.
            this.me.Stop();
            IRandomAccessStream stream = await this.Source_File.OpenAsync(FileAccessMode.Read);
            // ContentType supplies the MIME type that the element uses with the stream.
            me.SetSource(stream, this.Source_File.ContentType);
            me.DefaultPlaybackRate = 1;
        }

        /// <summary>
        /// Helper function for argb color convert.
        /// </summary>
        /// <param name="x">Color.</param>
        /// <returns>ARGB pixel value.</returns>
        private uint ToArgbSource(Color x)
        {
            // Packs the channels as 0xAARRGGBB; for example opaque red (A 255, R 255, G 0, B 0)
            // gives 0xFFFF0000.
            uint val = ((uint)x.A << 24) |
                       ((uint)x.R << 16) |
                       ((uint)x.G << 8) |
                       ((uint)x.B);
            return val;
        }

        /// <summary>
        /// Add text logo effects.
        /// </summary>
        /// <param name="overlays">Output.</param>
        private void AddVideoEffect_TextLogos(ref PropertySet overlays)
        {
            // With no text logos, not even the count key is written.
            if (this.textLogos.Count == 0)
                return;

            // The count tells the effect how many indexed key groups follow; the keys for logo i
            // end in _i, starting at 0.
            overlays.Add("text_logos_count", this.textLogos.Count);

            int i = 0;
            foreach (var item in this.textLogos)
            {
                overlays.Add("text_logo_text_" + i, item.Text);
                overlays.Add("text_logo_font_family_" + i, item.FontFamily);
                overlays.Add("text_logo_font_size_" + i, item.FontSize);
                overlays.Add("text_logo_font_color_" + i, this.ToArgbSource(item.FontColor));
                overlays.Add("text_logo_x_" + i, item.X);
                overlays.Add("text_logo_y_" + i, item.Y);

                if (item.AdditionalParameters)
                {
                    overlays.Add("text_logo_additional_" + i, 1);
                }
                else
                {
                    overlays.Add("text_logo_additional_" + i, 0);
                }

                // Written for every logo, including those added without extended settings; each
                // enum is stored as its int value.
                overlays.Add("text_logo_font_weight_" + i, (int)item.FontWeight);
                overlays.Add("text_logo_font_stretch_" + i, (int)item.FontStretch);
                overlays.Add("text_logo_font_style_" + i, (int)item.FontStyle);

                overlays.Add("text_logo_pa_" + i, (int)item.ParagraphAlignment);
                overlays.Add("text_logo_rd_" + i, (int)item.ReadingDirection);
                overlays.Add("text_logo_ta_" + i, (int)item.TextAlignment);
                overlays.Add("text_logo_ww_" + i, (int)item.WordWrapping);

                i++;
            }
        }

        /// <summary>
        /// Add image logo effects.
        /// </summary>
        /// <param name="overlays">Output.</param>
        private void AddVideoEffect_ImageLogos(ref PropertySet overlays)
        {
            // With no image logos, not even the count key is written.
            if (this.imageLogos.Count == 0)
                return;

            overlays.Add("image_logos_count", this.imageLogos.Count);

            int i = 0;

            foreach (var item in this.imageLogos)
            {
                overlays.Add("image_logo_x_" + i, item.X);
                overlays.Add("image_logo_y_" + i, item.Y);
                overlays.Add("image_logo_width_" + i, item.Width);
                overlays.Add("image_logo_height_" + i, item.Height);
                // The decoded pixel bytes are passed along with their width and height so the
                // effect can read the buffer.
                overlays.Add("image_logo_buffer_" + i, item.Buffer);

                i++;
            }
        }

        /// <summary>
        /// Add video effect effects.
        /// </summary>
        /// <param name="shaders">Output.</param>
        /// <param name="item">VideoEffect.</param>
        private void AddVideoEffect_VideoEffect(ref PropertySet shaders, CaptureOptions item)
        {
            // Every shader set holds exactly these two keys: the effect type as an int and its
            // value.
            shaders.Add("video_effect_type", (int)item.EffectType);
            shaders.Add("video_effect_value", item.Value);
        }

        /// <summary>
        /// Adds the image logo.
        /// </summary>
        /// <param name="folder">Folder.</param>
        /// <param name="filename">Filename.</param>
        /// <param name="x">X.</param>
        /// <param name="y">Y.</param>
        private async Task AddImageLogoAsync(StorageFolder folder, string filename, uint x, uint y)
        {
            // The position is set from the arguments; width, height and buffer come from the
            // decoded frame.
            ImageLogo logo = new ImageLogo()
            {
                X = x,
                Y = y
            };

            // If loading throws, the returned task faults and nothing is added to imageLogos.
            var res = await ImageLoader.LoadFrameAsync(folder, filename);
            logo.Buffer = res.Buffer;
            logo.Width = res.Width;
            logo.Height = res.Height;

            this.imageLogos.Add(logo);
        }


        #endregion Methods
    }
}

namespace VisioForge.MediaFramework.WinRT
{
    using Windows.Foundation;
    using Windows.Storage;
    using Windows.UI.Xaml.Controls;

    /// <summary>
    /// The playback and effect calls that MediaPlayerHost exposes; queued effects take effect only
    /// after Video_Effects_Update.
    /// </summary>
    internal interface IMediaPlayer
    {
        void Init(MediaElement me);

        void Pause();

        IAsyncAction Play();

        void Resume();

        void SetLicenseKey(string license);

        void Stop();

        IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y);

        void Video_Effects_Clear();

        void Video_Effects_Update();
    }
}
