/*
 * Plays a storage file through a XAML MediaElement and layers video effects on it. Callers queue
 * text logos, image logos and simple effects into three lists. Video_Effects_Update then removes
 * the element's effects and re-adds them: first one effect carrying all the logos as indexed
 * properties, then one shader effect for each queued simple effect. The key given to SetLicenseKey
 * is checked on every update, and a failing or missing key adds a text logo before the properties
 * are built. Init must supply the element before Play, Pause, Resume, Stop or the update do
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Controls;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Types;
using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
using Windows.UI;

namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    public sealed partial class VFMediaPlayer : IVFMediaPlayerClass
    {
        /// <summary>
        /// The key is only stored here; it is checked each time Video_Effects_Update runs.
        /// </summary>
        public void SetLicenseKey(string license)
        {
            FLicenseKey = license;
        }

        /// <summary>
        /// Derives one check byte from the seed. a is reduced mod 25 and b mod 3 to give shift
        /// counts. The low byte of seed shifted by a is then XORed with seed shifted by b, combined
        /// with c by OR when the reduced a is even and by AND when it is odd. The cast keeps the
        /// low 8 bits. Example: arguments 79, 111, 217 reduce to shifts 4 and 0, and 4 is even, so
        /// the OR path is taken.
        /// </summary>
        private static byte GetSDByte(long seed, byte a, byte b, byte c)
        {
            try
            {
                a %= 25;
                b %= 3;

                if (a % 2 == 0)
                {
                    return (byte)((seed >> a & 0xFF) ^ (seed >> b | c));
                }

                return (byte)((seed >> a & 0xFF) ^ (seed >> b & c));
            }
            catch (Exception)
            {
                return 0x0;
            }
        }

        /// <summary>
        /// A two-accumulator 16-bit checksum. b adds the low byte of each character, and a adds the
        /// running b. Each accumulator is reduced by 255 once it passes 255. Example: for "A" (65),
        /// b becomes 175+65=240, and a becomes 86+240=326, which reduces to 71. That gives 0x47F0,
        /// formatted as "47F0".
        /// </summary>
        private static string GetSDByteStr(string s)
        {
            try
            {
                ushort a = 0x0056;
                ushort b = 0x00AF;

                if (s.Length > 0)
                {
                    for (var i = 0; i < s.Length; i++)
                    {
                        b += (byte)s[i];
                        if (b > 255)
                        {
                            b -= 255;
                        }

                        a += b;
                        if (a > 255)
                        {
                            a -= 255;
                        }
                    }
                }

                var t = (ushort)((a << 0x8) + b);

                return t.ToString("x4").ToUpperInvariant();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// After dashes are removed and the text is uppercased, a key must have exactly 24
        /// characters. Its last four characters must equal the checksum of the first twenty. A null
        /// key throws inside the try, and the catch returns false.
        /// </summary>
        private static bool Chk(string key)
        {
            try
            {
                var Key = key.Replace("-", string.Empty).ToUpper();

                if (Key.Length != 24)
                {
                    return false;
                }

                // Characters 20 to 23 hold the stored checksum; removing them leaves the 20
                // characters the checksum covers.
                var chksumR = Key.Substring(20, 4);
                Key = Key.Remove(20, 4);

                return chksumR == GetSDByteStr(Key);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 only when every check passes. It returns 1 when the format or checksum fails,
        /// and 3 when the checksum passes but the seed cannot be parsed or one of the four check
        /// bytes differs. Video_Effects_Update treats any nonzero result as unlicensed.
        /// </summary>
        private static int ChkStrStd(string s)
        {
            try
            {
                var chk = 1;

                if (!Chk(s))
                {
                    return chk;
                }

                var Key = s.Replace("-", string.Empty).ToUpper();

                chk = 3;
                long cvtTL;

                try
                {
                    // The first eight characters are parsed as hex to form the seed. Non-hex
                    // characters throw, and the catch leaves the result at 3.
                    cvtTL = Convert.ToInt32("0x" + Key.Substring(0, 8), 16);
                }
                catch
                {
                    return chk;
                }

                string regKeyM;
                byte regKeyK;

                // The two-character fields at offsets 10, 12, 16 and 18 must each equal a byte
                // derived from the seed, written as two uppercase hex digits. Characters 8 to 9
                // and 14 to 15 are not compared.
                regKeyM = Key.Substring(0x0A, 0x02);
                regKeyK = GetSDByte(cvtTL, 1, 75, 71);
                if (regKeyM != regKeyK.ToString("X2"))
                {
                    return chk;
                }

                regKeyM = Key.Substring(0x0C, 0x02);
                regKeyK = GetSDByte(cvtTL, 71, 22, 11);
                if (regKeyM != regKeyK.ToString("X2"))
                {
                    return chk;
                }

                regKeyM = Key.Substring(0x10, 0x02);
                regKeyK = GetSDByte(cvtTL, 173, 14, 10);
                if (regKeyM != regKeyK.ToString("X2").ToUpper())
                {
                    return chk;
                }

                regKeyM = Key.Substring(0x12, 0x02);
                regKeyK = GetSDByte(cvtTL, 79, 111, 217);
                if (regKeyM != regKeyK.ToString("X2").ToUpper())
                {
                    return chk;
                }

                chk = 0;
                return chk;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Stays null until SetLicenseKey is called; ChkStrStd returns 1 for a null key.
        /// </summary>
        private string FLicenseKey;

        /// <summary>
        /// Set by Init. Play, Pause, Resume, Stop and Video_Effects_Update do nothing while it is
        /// null.
        /// </summary>
        private MediaElement mediaElement;

        /// <summary>
        /// These three lists only queue effects; nothing reaches the element until
        /// Video_Effects_Update runs.
        /// </summary>
        private readonly List<VFVideoEffect> FVideoEffects;

        private readonly List<VFTextLogo> FTextLogos;

        private readonly List<VFImageLogo> FImageLogos;

        private StorageFile sourceFile;

        public VFMediaPlayer()
        {
            FImageLogos = new List<VFImageLogo>();
            FTextLogos = new List<VFTextLogo>();
            FVideoEffects = new List<VFVideoEffect>();
        }

        public StorageFile Source_File
        {
            get
            {
                return sourceFile;
            }

            set
            {
                sourceFile = value;
            }
        }

        public void Init(MediaElement me)
        {
            mediaElement = me;
        }

        public IAsyncAction Play()
        {
            return Play_().AsAsyncAction();
        }

        /// <summary>
        /// Does nothing without both a file and an element. Otherwise it stops current playback,
        /// opens the file for reading and passes the stream to the element with the file's content
        /// type. It resets both rates to normal speed before playing.
        /// </summary>
        private async Task Play_()
        {
            if (Source_File != null)
            {
                if (mediaElement != null)
                {
                    mediaElement.Stop();

                    var fileStream = await Source_File.OpenAsync(FileAccessMode.Read);

                    mediaElement.SetSource(fileStream, Source_File.ContentType);

                    mediaElement.DefaultPlaybackRate = 1;
                    mediaElement.PlaybackRate = 1;

                    mediaElement.Play();
                }
            }
        }

        public void Pause()
        {
            if (mediaElement != null)
            {
                mediaElement.Pause();
            }
        }

        /// <summary>
        /// Calls Play without setting a new source, so playback continues from where Pause left it.
        /// </summary>
        public void Resume()
        {
            if (mediaElement != null)
            {
                mediaElement.Play();
            }
        }

        public void Stop()
        {
            if (mediaElement != null)
            {
                mediaElement.Stop();
            }
        }

        /// <summary>
        /// Empties all three queues and also removes the element's current effects right away. A
        /// later update then adds only the watermark logo, and only when the key fails.
        /// </summary>
        public void Video_Effects_Clear()
        {
            FTextLogos?.Clear();
            FVideoEffects?.Clear();
            FImageLogos?.Clear();

            if (mediaElement != null)
            {
                mediaElement.RemoveAllEffects();
            }
        }

        /// <summary>
        /// Packs the color as 0xAARRGGBB. For example, opaque red (A=255, R=255, G=0, B=0) gives
        /// 0xFFFF0000.
        /// </summary>
        private uint ColorToUInt(Color color)
        {
            return (uint)((color.A << 24) | (color.R << 16) |
                          (color.G << 8) | (color.B << 0));
        }

        /// <summary>
        /// Writes a count plus per-logo keys suffixed with the logo's zero-based index; for
        /// example, the second logo's text goes under "text_logo_text_1". An empty list writes
        /// nothing, not even the count. The font and layout enums are always written as ints.
        /// text_logo_additional_ is set to 1 only for logos that have AdditionalParameters set.
        /// </summary>
        private void AddTextLogos(ref PropertySet propertySet)
        {
            var i = 0;

            if (FTextLogos.Count == 0)
            {
                return;
            }

            propertySet.Add("text_logos_count", FTextLogos.Count);

            foreach (var textLogo in FTextLogos)
            {
                propertySet.Add("text_logo_text_" + i, textLogo.Text);
                propertySet.Add("text_logo_font_family_" + i, textLogo.FontFamily);

                propertySet.Add("text_logo_font_size_" + i, textLogo.FontSize);

                propertySet.Add("text_logo_font_color_" + i, ColorToUInt(textLogo.FontColor));

                propertySet.Add("text_logo_x_" + i, textLogo.X);
                propertySet.Add("text_logo_y_" + i, textLogo.Y);

                if (textLogo.AdditionalParameters)
                {
                    propertySet.Add("text_logo_additional_" + i, 1);
                }
                else
                {
                    propertySet.Add("text_logo_additional_" + i, 0);
                }

                propertySet.Add("text_logo_font_weight_" + i, (int)textLogo.FontWeight);
                propertySet.Add("text_logo_font_stretch_" + i, (int)textLogo.FontStretch);
                propertySet.Add("text_logo_font_style_" + i, (int)textLogo.FontStyle);

                propertySet.Add("text_logo_pa_" + i, (int)textLogo.ParagraphAlignment);
                propertySet.Add("text_logo_rd_" + i, (int)textLogo.ReadingDirection);
                propertySet.Add("text_logo_ta_" + i, (int)textLogo.TextAlignment);
                propertySet.Add("text_logo_ww_" + i, (int)textLogo.WordWrapping);

                ++i;
            }
        }

        /// <summary>
        /// Uses the same indexed-key scheme as the text logos, and passes each logo's pixel array
        /// under image_logo_buffer_ followed by the index.
        /// </summary>
        private void AddImageLogos(ref PropertySet propertySet)
        {
            var i = 0;

            if (FImageLogos.Count == 0)
            {
                return;
            }

            propertySet.Add("image_logos_count", FImageLogos.Count);

            foreach (var imageLogo in FImageLogos)
            {
                propertySet.Add("image_logo_x_" + i, imageLogo.X);
                propertySet.Add("image_logo_y_" + i, imageLogo.Y);

                propertySet.Add("image_logo_width_" + i, imageLogo.Width);
                propertySet.Add("image_logo_height_" + i, imageLogo.Height);

                propertySet.Add("image_logo_buffer_" + i, imageLogo.Buffer);

                ++i;
            }
        }

        /// <summary>
        /// The keys are fixed, and PropertySet.Add rejects a key that is already present, so each
        /// effect needs its own set; Video_Effects_Update creates a new set for each effect.
        /// </summary>
        private void AddVideoEffect(ref PropertySet propertySet, VFVideoEffect effect)
        {
            propertySet.Add("video_effect_type", (int)effect.EffectType);
            propertySet.Add("video_effect_value", effect.Value);
        }

        public void Video_Effects_Update()
        {
            if (mediaElement == null)
            {
                return;
            }

            // Clearing first keeps repeated updates from stacking copies of the same effects on
            // the element.
            mediaElement.RemoveAllEffects();

            // A nonzero result adds a red "Unregistered version!" logo at (50, 50) to FTextLogos
            // before the properties are built, so it is included in them. Because it goes into the
            // list, each further update with a failing key appends another copy until the list is
            // cleared.
            if (ChkStrStd(FLicenseKey) > 0)
            {
                Video_Effects_Add_TextLogo(50, 50, "Unregistered version!", "Arial", 40, Colors.Red);
            }

            var propertySet = new PropertySet();
            AddTextLogos(ref propertySet);
            AddImageLogos(ref propertySet);

            // "flip" is always added, so the count below is never zero and the combined logo
            // effect is added on every update, even with no logos.
            propertySet.Add("flip", 1);

            if (propertySet.Count > 0)
            {
                mediaElement.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, propertySet);
            }

            // Each queued simple effect becomes its own shader effect, added after the logo effect
            // in queue order.
            foreach (var effect in FVideoEffects)
            {
                var effectPropertySet = new PropertySet();

                AddVideoEffect(ref effectPropertySet, effect);

                if (effectPropertySet.Count > 0)
                {
                    mediaElement.AddVideoEffect("VisioForge_Shaders.Shaders", true, effectPropertySet);
                }
            }
        }

        /// <summary>
        /// Only queues the effect; it is applied on the next Video_Effects_Update.
        /// </summary>
        public void Video_Effects_Add_Simple(EffectType effectType, double value)
        {
            var effect = new VFVideoEffect
            {
                EffectType = effectType,
                Value = value
            };
            FVideoEffects.Add(effect);
        }

        public IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y)
        {
            return Video_Effects_Add_ImageLogo_(folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// Loads the image's pixel data through ImageHelper and queues it with its position. The
        /// logo appears after the next update; Preview and Capture are not set here.
        /// </summary>
        private async Task Video_Effects_Add_ImageLogo_(StorageFolder folder, string filename, uint x, uint y)
        {
            var ImageStruct = await ImageHelper.LoadImageToArray(folder, filename);

            var img = new VFImageLogo
            {
                Buffer = ImageStruct.Buffer,
                Width = ImageStruct.Width,
                Height = ImageStruct.Height,
                X = x,
                Y = y
            };

            FImageLogos.Add(img);
        }

        /// <summary>
        /// AdditionalParameters is false, so the font and layout fields are left unset here,
        /// although AddTextLogos still sends them.
        /// </summary>
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            var effect = new VFTextLogo
            {
                X = x,
                Y = y,
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontColor = fontColor,
                AdditionalParameters = false
            };

            FTextLogos.Add(effect);
        }

        /// <summary>
        /// Sets AdditionalParameters to true, so AddTextLogos flags this logo's font and layout
        /// values with text_logo_additional_ set to 1.
        /// </summary>
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize,
            Color fontColor, FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch,
            TextAlignment textAlignment, ParagraphAlignment paragraphAlignment,
            WordWrapping wordWrapping, ReadingDirection readingDirection)
        {
            var effect = new VFTextLogo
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

            FTextLogos.Add(effect);
        }
    }
}
