/*
 * Transcodes a source StorageFile into an output file with the Windows MediaTranscoder. Encoding
 * settings come from the public properties, and the class can also trim, toggle hardware
 * acceleration and add video effects. The caller sets properties and queues text logos, image
 * logos and simple effects, then calls Start. Start builds an encoding profile, registers the
 * queued effects as PropertySets (adding a watermark text logo when the license key fails its
 * check), prepares and runs the transcode, and reports through OnProgress, OnComplete or OnError.
 * Cancel signals the shared CancellationTokenSource, replaces it, and deletes the output file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Types;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Media;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.UI;
using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

#pragma warning disable 4014

namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    public sealed partial class VFVideoEdit : IVideoEdit
    {
        /// <summary>
        /// Stays null until SetLicenseKey is called. A null key fails validation in
        /// Video_Effects_Add_Processing, so the watermark is added.
        /// </summary>
        private string _license = null;

        /// <summary>
        /// Set the license key
        /// </summary>
        /// <param name="license">License key</param>
        /// <remarks>Library required license key for full access</remarks>
        public void SetLicenseKey(string license)
        {
            _license = license;
        }
        /// <summary>
        /// Derives one control byte from the numeric key part. The loop always returns on its first
        /// pass. The shift is a1 % 25 and the second shift is a2 % 3. For an even shift the low
        /// byte of the shifted value is XORed with (val &gt;&gt; a2) | a3, and for an odd shift
        /// with (val &gt;&gt; a2) &amp; a3. For example, val 0x100, a1 2, a2 1 and a3 0 give 0x40 ^
        /// 0x80 = 0xC0.
        /// </summary>
        private static byte KeyAlgo1(long val, byte a1, byte a2, byte a3)
        {
            try
            {
                byte key = (byte)(a1 % 25);

                while (true)
                {
                    a2 = (byte)(a2 % 3);

                    if (key % 2 == 0)
                    {
                        return (byte)((val >> key & 0xFF) ^ (val >> a2 | a3));
                    }
                    else
                    {
                        return (byte)((val >> key & 0xFF) ^ ((val >> a2) & a3));
                    }
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Computes a 4-digit uppercase hex checksum from two running sums. Each character is cut
        /// to its low byte and added into a (starting at 175). a is added into y (starting at
        /// 0x56), and each sum drops by 255 once it passes 255. The result is y in the high byte
        /// and a in the low byte. For example, "A" (65) gives a = 240 and y = 86 + 240 - 255 = 71,
        /// so 0x47F0 returns "47F0". A null string throws inside the try and returns string.Empty.
        /// </summary>
        private static string KeyAlgo2(string x)
        {
            try
            {
                ushort y = 0x56;
                ushort a = 175;

                for (int i = 0; i < x.Length; i++)
                {
                    a = (ushort)((int)a + (byte)x[i]);

                    if (a > 255)
                    {
                        a = (ushort)(a - 255);
                    }

                    y = (ushort)((int)y + a);

                    if (y > 255)
                    {
                        y = (ushort)((int)y - 255);
                    }
                }

                ushort result = (ushort)((y << (int)8) + a);
                return result.ToString("x4").ToUpperInvariant();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks the key's shape only. After dashes are removed and the text is uppercased,
        /// exactly 24 characters must remain, and the last 4 must equal KeyAlgo2 of the first 20.
        /// Any other length, a checksum mismatch, or a null key (its exception is caught) gives
        /// false.
        /// </summary>
        private static bool KeyAlgo3(string key)
        {
            try
            {
                string trimKey = key.Replace("-", string.Empty).ToUpper();

                if (trimKey.Length == 24)
                {
                    string checksum = trimKey.Substring(20, 4);
                    trimKey = trimKey.Remove(20, 4);
                    if (checksum == KeyAlgo2(trimKey))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 for a key that passes every check. It returns 1 when KeyAlgo3 rejects the key
        /// or an unexpected exception occurs. It returns 3 when the shape is valid but the numeric
        /// part does not parse or a control pair differs. The only caller tests for a value above
        /// 0, so 1 and 3 have the same effect.
        /// </summary>
        private static int KeyAlgo4(string x)
        {
            int result = 1;

            try
            {
                if (!KeyAlgo3(x))
                {
                    return result;
                }

                string key = x.Replace("-", string.Empty).ToUpper();
                long num = 0;
                // From here on, every failure path returns 3 instead of the initial 1.
                result = 3;
                string checkSum;

                try
                {
                    // The first 8 characters are read as a 32-bit hex number. Eight digits fill
                    // all 32 bits, so a leading digit of 8 or above yields a negative int, which
                    // is then sign-extended into num. Non-hex characters throw and take the return
                    // 3 path.
                    num = System.Convert.ToInt32("0x" + key.Substring(0, 8), 16);
                }
                catch (Exception)
                {
                    // Invalid Key
                    return result;
                }

                // Four two-character fields are checked, at offsets 10, 12, 16 and 18. Each must
                // match the hex text of KeyAlgo1 applied to num with its own fixed arguments.
                // Characters 8-9 and 14-15 are not compared here.
                checkSum = key.Substring(10, 2);

                // Get Checksum component
                byte control = KeyAlgo1(num, 0x01, 0x4B, 0x47);
                if (checkSum != control.ToString("X2"))
                {
                    return result;
                }
                checkSum = key.Substring(12, 2);
                // Get Checksum component
                control = KeyAlgo1(num, 0x47, 0x16, 0x0B);
                if (checkSum != control.ToString("X2"))
                {
                    return result;
                }
                checkSum = key.Substring(16, 2);
                // Get Checksum component
                control = KeyAlgo1(num, 0xAD, 0x0E, 0x0A);
                if (checkSum != control.ToString("X2").ToUpper())
                {
                    return result;
                }
                checkSum = key.Substring(18, 2);
                // Get Checksum component
                control = KeyAlgo1(num, 0x4F, 0x6F, 0xD9);
                if (checkSum != control.ToString("X2").ToUpper())
                {
                    return result;
                }
                // Every control pair matched.
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Read by PrepareFileTranscodeAsync as the input. Output_File is also deleted by Cancel
        /// and on a failed preparation.
        /// </summary>
        public StorageFile Source_File { get; set; }

        public StorageFile Output_File { get; set; }

        public VideoResolution Video_Encoding_Quality { get; set; }

        public VideoQuality Audio_Encoding_Quality { get; set; }

        public OutputFormat Output_Format { get; set; }

        public uint Video_Encoding_FrameRate_Numerator { get; set; }

        public uint Video_Encoding_FrameRate_Denominator { get; set; }

        public uint Video_Encoding_Width { get; set; }

        public uint Video_Encoding_Height { get; set; }

        public uint Video_Encoding_Bitrate { get; set; }

        public uint Video_Encoding_AspectRatioX { get; set; }

        public uint Video_Encoding_AspectRatioY { get; set; }

        public uint Audio_Encoding_Bitrate { get; set; }

        public uint Audio_Encoding_Channels { get; set; }

        public uint Audio_Encoding_SampleRate { get; set; }

        public uint Audio_Encoding_BPS { get; set; }

        public bool HardwareAcceleration { get; set; }

        public TimeSpan Trim_Start { get; set; }

        public TimeSpan Trim_Stop { get; set; }

        public event EventHandler<ErrorsEventArgs> OnError;

        public event EventHandler<ProgressEventArgs> OnProgress;

        public event EventHandler<CompleteEventArgs> OnComplete;

        public bool Debug_Mode { get; set; }

        /// <summary>
        /// Created once and reused for every Start. Its effect list is cleared and rebuilt on each
        /// run.
        /// </summary>
        private readonly MediaTranscoder _transcoder;

        /// <summary>
        /// Replaced on each Cancel, so a new run after a cancellation gets a token that is not yet
        /// cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        // Effects

        private readonly List<CaptureOptions> _shaders;

        /// <summary>
        /// Holds caller text logos and, after a Start without a valid key, the watermark logo
        /// appended by Video_Effects_Add_Processing.
        /// </summary>
        private readonly List<RenderSettings> _textLogo;

        private readonly List<ImageLogo> _imageLogo;

        /// <summary>
        /// Defaults are 25/1 fps, square pixels, 2 Mbit/s video at 1280x720, and 128 kbit/s 16-bit
        /// stereo audio at 44100 Hz.
        /// </summary>
        public VFVideoEdit()
        {
            _transcoder = new MediaTranscoder();
            _cancellationTokenSource = new CancellationTokenSource();

            _shaders = new List<CaptureOptions>();
            _textLogo = new List<RenderSettings>();
            _imageLogo = new List<ImageLogo>();

            // Init values
            this.HardwareAcceleration = true;
            this.Video_Encoding_FrameRate_Numerator = 25;
            this.Video_Encoding_FrameRate_Denominator = 1;
            this.Video_Encoding_AspectRatioX = 1;
            this.Video_Encoding_AspectRatioY = 1;
            this.Video_Encoding_Bitrate = 2000000;
            this.Video_Encoding_Quality = VideoResolution.HD720p;
            this.Video_Encoding_Width = 1280;
            this.Video_Encoding_Height = 720;

            this.Audio_Encoding_Bitrate = 128000;
            this.Audio_Encoding_Quality = VideoQuality.High;
            this.Audio_Encoding_Channels = 2;
            this.Audio_Encoding_SampleRate = 44100;
            this.Audio_Encoding_BPS = 16;
        }

        /// <summary>
        /// Raises nothing when no handler is attached, so errors pass silently without subscribers.
        /// </summary>
        private void RaiseErrorEvent(DebugLevel level, string message)
        {
            if (OnError != null)
            {
                OnError(this, new ErrorsEventArgs(level, message));
            }
        }

        /// <summary>
        /// Start encoding
        /// </summary>
        /// <returns>Task object</returns>
        private async Task<bool> Start_Internal()
        {
            // The token is taken before the transcode is prepared, so a Cancel made meanwhile,
            // which replaces the token source, still cancels this run.
            var cancellationToken = _cancellationTokenSource.Token;
            try
            {
                var videoSettings = new EncodingSettings()
                {
                    Quality = Video_Encoding_Quality,
                    Bitrate = Video_Encoding_Bitrate,
                    FrameRateNumerator = Video_Encoding_FrameRate_Numerator,
                    FrameRateDenominator = Video_Encoding_FrameRate_Denominator,
                    Height = Video_Encoding_Height,
                    Width = Video_Encoding_Width,
                    PixelAspectNumerator = Video_Encoding_AspectRatioX,
                    PixelAspectDenominator = Video_Encoding_AspectRatioY
                };

                var audioSettings = new AudioEncodingOptions()
                {
                    Quality = Audio_Encoding_Quality,
                    Bitrate = Audio_Encoding_Bitrate,
                    BitsPerSample = Audio_Encoding_BPS,
                    ChannelCount = Audio_Encoding_Channels,
                    SampleRate = Audio_Encoding_SampleRate
                };

                // OnError is handed to the factory so it can report profile problems through the
                // same event.
                var profile = EncodingProfileFactory.CreateProfile(Output_Format, videoSettings, audioSettings, OnError);

                _transcoder.HardwareAccelerationEnabled = HardwareAcceleration;
                
                _transcoder.TrimStartTime = Trim_Start;
                _transcoder.TrimStopTime = Trim_Stop;

                // Effects are rebuilt here, before PrepareFileTranscodeAsync, so the prepared
                // transcode uses the current lists and license state.
                this.Video_Effects_Add_Processing();

                PrepareTranscodeResult prepareOp = await _transcoder.PrepareFileTranscodeAsync(Source_File, Output_File, profile);

                if (prepareOp.CanTranscode)
                {
                    Progress<double> progressObj = new Progress<double>(OnEncoding_Progress);

                    // Progress values go straight to OnEncoding_Progress. Cancelling the token
                    // ends this await with an OperationCanceledException.
                    await prepareOp.TranscodeAsync().AsTask(cancellationToken, progressObj);

                    // OnComplete is raised only after TranscodeAsync finishes without throwing.
                    if (OnComplete != null)
                    {
                        OnComplete(this, new CompleteEventArgs());
                    }

                    return true;
                }
                else
                {
                    // The called overload is async void, so false is returned before its output
                    // file deletion and reason messages are finished.
                    this.RaiseErrorEvent(prepareOp.FailureReason);
                    return false;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled run returns false without raising OnError.
                return false;
            }
            catch (Exception ex)
            {
                this.RaiseErrorEvent(DebugLevel.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Start encoding
        /// </summary>
        /// <returns>Task object</returns>
        public IAsyncOperation<bool> Start()
        {
            try
            {
                // Exceptions inside Start_Internal are caught there, reported through OnError
                // unless the run was cancelled, and surface as a false result.
                // This catch only sees failures that occur while the task is being created.
                return Start_Internal().AsAsyncOperation();
            }
            catch (Exception)
            {
                // Callers receive null instead of an operation when creating the task throws.
                return null;
            }
        }

        /// <summary>
        /// Forwards each progress report unchanged, and only when a handler is attached.
        /// </summary>
        private void OnEncoding_Progress(double value)
        {
            if (OnProgress != null)
            {
                OnProgress(this, new ProgressEventArgs(value));
            }
        }

        /// <summary>
        /// Cancel encoding
        /// </summary>
        /// <returns>Task object</returns>
        private async Task Cancel_Internal()
        {
            try
            {
                // Cancelling signals the token a running Start_Internal captured. Disposing and
                // replacing the source lets the next Start use a fresh token.
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();

                // The output file is deleted even when no transcode is running. A failed delete is
                // reported through OnError.
                if (Output_File != null)
                {
                    await Output_File.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                this.RaiseErrorEvent(DebugLevel.Error, ex.Message);
            }
        }

        /// <summary>
        /// Cancel encoding
        /// </summary>
        /// <returns>Task object</returns>
        public IAsyncAction Cancel()
        {
            return Cancel_Internal().AsAsyncAction();
        }

#pragma warning disable 4014

        /// <summary>
        /// Reports errors in a fixed order: first a generic failure message, then any output file
        /// delete error, and after the delete finishes, a message for the failure reason. Reasons
        /// other than CodecNotFound and InvalidProfile map to "Unknown failure.".
        /// </summary>
        private async void RaiseErrorEvent(TranscodeFailureReason failureReason)
        {
            this.RaiseErrorEvent(DebugLevel.Error, "Transcoding failed.");

            if (Output_File != null)
            {
                try
                {
                    await Output_File.DeleteAsync();
                }
                catch (Exception e)
                {
                    this.RaiseErrorEvent(DebugLevel.Error, e.Message);
                }
            }

            switch (failureReason)
            {
                case TranscodeFailureReason.CodecNotFound:
                    this.RaiseErrorEvent(DebugLevel.Error, "Codec not found.");
                    break;
                case TranscodeFailureReason.InvalidProfile:
                    this.RaiseErrorEvent(DebugLevel.Error, "Invalid profile.");
                    break;
                default:
                    this.RaiseErrorEvent(DebugLevel.Error, "Unknown failure.");
                    break;
            }
        }

        /// <summary>
        /// Empties all three effect lists and the transcoder's registered effects. Effects queued
        /// later apply from the next Start.
        /// </summary>
        public void Video_Effects_Clear()
        {
            _textLogo?.Clear();

            _imageLogo?.Clear();

            _shaders?.Clear();

            _transcoder?.ClearEffects();
        }

        /// <summary>
        /// Packs a colour as ARGB in one 32-bit value. For example, A 255, R 255, G 0, B 0 gives
        /// 0xFFFF0000.
        /// </summary>
        private uint Color2UInt(Color value)
        {
            return (uint)(value.A << 24) | (uint)(value.R << 16) |
                (uint)(value.G << 8) | (uint)(value.B << 0);
        }

        /// <summary>
        /// Writes all text logos into one flat PropertySet. A count key comes first, then each
        /// logo's fields under keys ending in its zero-based index, so every key is unique. An
        /// empty list adds nothing, and the caller then skips the effect.
        /// </summary>
        private void Video_Effects_Add_TextLogo(ref PropertySet videoEffects)
        {
            if (!_textLogo.Any())
            {
                return;
            }

            videoEffects.Add("text_logos_count", _textLogo.Count);

            int i = 0;

            foreach (RenderSettings value in _textLogo)
            {
                videoEffects.Add($"text_logo_text_{i}", value.Text);
                videoEffects.Add($"text_logo_font_family_{i}", value.FontFamily);
                videoEffects.Add($"text_logo_font_size_{i}", value.FontSize);
                videoEffects.Add($"text_logo_font_color_{i}", Color2UInt(value.FontColor));
                videoEffects.Add($"text_logo_x_{i}", value.X);
                videoEffects.Add($"text_logo_y_{i}", value.Y);

                // The flag is written as 1 or 0. The layout fields below are written either way,
                // using RenderSettings' own values when the simple overload created the logo.
                if (value.AdditionalParameters)
                {
                    videoEffects.Add($"text_logo_additional_{i}", 1);
                }
                else
                {
                    videoEffects.Add($"text_logo_additional_{i}", 0);
                }

                videoEffects.Add($"text_logo_font_weight_{i}", (int)(value.FontWeight));
                videoEffects.Add($"text_logo_font_stretch_{i}", (int)(value.FontStretch));
                videoEffects.Add($"text_logo_font_style_{i}", (int)(value.FontStyle));
                videoEffects.Add($"text_logo_pa_{i}", (int)(value.ParagraphAlignment));
                videoEffects.Add($"text_logo_rd_{i}", (int)(value.ReadingDirection));
                videoEffects.Add($"text_logo_ta_{i}", (int)(value.TextAlignment));
                videoEffects.Add($"text_logo_ww_{i}", (int)(value.WordWrapping));

                i++;
            }
        }

        /// <summary>
        /// Uses the same layout as the text logo writer: "image_logos_count", then position, size
        /// and pixel buffer for each index.
        /// </summary>
        private void Video_Effects_Add_ImageLogo(ref PropertySet videoEffects)
        {
            if (!_imageLogo.Any())
            {
                return;
            }

            videoEffects.Add("image_logos_count", _imageLogo.Count);

            int i = 0;

            foreach (ImageLogo value in _imageLogo)
            {
                videoEffects.Add($"image_logo_x_{i}", value.X);
                videoEffects.Add($"image_logo_y_{i}", value.Y);
                videoEffects.Add($"image_logo_width_{i}", value.Width);
                videoEffects.Add($"image_logo_height_{i}", value.Height);
                videoEffects.Add($"image_logo_buffer_{i}", value.Buffer);

                i++;
            }
        }

        /// <summary>
        /// Uses fixed key names. Each shader therefore needs its own PropertySet and its own effect
        /// instance, or the second Add would repeat a key.
        /// </summary>
        private void Video_Effects_Add_Shader(ref PropertySet videoEffects, CaptureOptions shader)
        {
            videoEffects.Add("video_effect_type", (int)(shader.EffectType));
            videoEffects.Add("video_effect_value", shader.Value);           
        }

        /// <summary>
        /// Rebuilds the transcoder's effects for one run. A text logo effect and an image logo
        /// effect are registered, each only when its list is not empty, and then one shader effect
        /// per queued entry, in insertion order.
        /// </summary>
        private void Video_Effects_Add_Processing()
        {
            if (_transcoder == null)
            {
                return;
            }

            // Clearing first keeps repeated Start calls from stacking earlier registrations.
            _transcoder.ClearEffects();

            var trial_missing_min = KeyAlgo4(_license);

            if (trial_missing_min > 0)
            {
                // Any non-zero KeyAlgo4 result, including one from a null or malformed key,
                // appends a red watermark to the text logo list before it is written.
                this.Video_Effects_Add_TextLogo(50, 50, "Unregistered version!", "Arial", 40, Colors.Red);
            }

            PropertySet TextLogoEffect = new PropertySet();
            this.Video_Effects_Add_TextLogo(ref TextLogoEffect);
            if (TextLogoEffect.Count > 0)
            {
                _transcoder.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, TextLogoEffect);
            }

            PropertySet ImageLogoEffect = new PropertySet();
            Video_Effects_Add_ImageLogo(ref ImageLogoEffect);

            if (ImageLogoEffect.Count > 0)
            {
                _transcoder.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, ImageLogoEffect);
            }

            foreach (CaptureOptions shader in _shaders)
            {
                var ShaderEffect = new PropertySet();
                Video_Effects_Add_Shader(ref ShaderEffect, shader);
                if (ShaderEffect.Count > 0)
                {
                    _transcoder.AddVideoEffect("VisioForge_Shaders.Shaders", true, ShaderEffect);
                }
            }
        }

        /// <summary>
        /// The effect is only queued. It reaches the transcoder at the next Start.
        /// </summary>
        public void Video_Effects_Add_Simple(VideoEffect effectType, double value)
        {
            CaptureOptions effect = new CaptureOptions() { EffectType = effectType, Value = value };
            _shaders.Add(effect);
        }

        /// <summary>
        /// The logo is added to the list only after the frame has loaded. A Start called before
        /// this operation completes runs without it.
        /// </summary>
        private async Task Video_Effects_Add_ImageLogo_Async(StorageFolder folder, string filename, uint x, uint y)
        {
            var imageLogoInfo = await ImageLoader.LoadFrameAsync(folder, filename);

            ImageLogo value = new ImageLogo()
            {
                Buffer = imageLogoInfo.Buffer,
                Width = imageLogoInfo.Width,
                Height = imageLogoInfo.Height,
                X = x,
                Y = y
            };

            _imageLogo.Add(value);
        }

        /// <summary>
        /// Wraps the loader for WinRT callers. Await the returned action before calling Start.
        /// </summary>
        public IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y)
        {
            return this.Video_Effects_Add_ImageLogo_Async(folder, filename, x, y).AsAsyncAction();
        }

        // simple
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            // Position, text, font and colour are stored in RenderSettings. The text logo writer
            // reads them back from those same fields.
            RenderSettings value = new RenderSettings()
            {
                X = x,
                Y = y,
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontColor = fontColor,
                AdditionalParameters = false
            };

            _textLogo.Add(value);
        }

        // advanced
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor,
            FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch, TextAlignment textAlignment,
            ParagraphAlignment paragraphAlignment, WordWrapping wordWrapping, ReadingDirection readingDirection)
        {
            // AdditionalParameters true tells the text logo writer to emit 1 for this logo's flag
            // key. The weight, style, stretch, alignment, wrapping and reading direction fields
            // set here are written alongside it as ints.
            RenderSettings value = new RenderSettings()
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

            _textLogo.Add(value);
        }
    }
}
