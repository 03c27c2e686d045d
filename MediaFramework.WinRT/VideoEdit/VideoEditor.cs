/*
 * Transcodes a source media file to an output file in a chosen format, with optional trimming,
 * hardware acceleration, text and image overlays and simple shader effects, and reports progress,
 * completion and errors through events. Callers set the public encoding properties and queue
 * overlays and effects, then call Start. Start builds an encoding profile from the current
 * settings, puts the queued effects on the shared transcoder, and runs the transcode. Cancel
 * cancels the running operation and deletes the output file. Video_Effects_Clear empties the
 * queues and removes the effects from the transcoder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Types;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Foundation.Metadata;
using Windows.Media;
using Windows.Media.Capture;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.UI;

namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    internal sealed class VideoEditor : IVFVideoEditClass
    {
        public StorageFile Source_File { get; set; }

        public StorageFile Output_File { get; set; }
        public VideoResolution Video_Encoding_Quality { get; set; }
        public EncodingQuality Audio_Encoding_Quality { get; set; }
        public MediaFormat Output_Format { get; set; }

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

        /// <summary>
        /// A single transcoder is used for every run. Hardware acceleration, trim times and effects
        /// are written to it again at the start of each run, so settings from an earlier run are
        /// replaced.
        /// </summary>
        private readonly MediaTranscoder mediaTranscoder;
        /// <summary>
        /// Only Cancel_ replaces this source, so a token taken before a Cancel stays cancelled
        /// while later runs get a new one.
        /// </summary>
        private CancellationTokenSource cts;

        /// <summary>
        /// Effects, text logos and image logos are only queued here. They reach the transcoder when
        /// AddVideoEffects runs at the start of Start_.
        /// </summary>
        private readonly List<VFVideoEffect> FVideoEffects;

        private readonly List<VFTextLogo> FTextLogos;

        private readonly List<VFImageLogo> FImageLogos;

        public bool Debug_Mode { get; set; }

        public VideoEditor()
        {
            this.mediaTranscoder = new Windows.Media.Transcoding.MediaTranscoder();
            this.cts = new CancellationTokenSource();

            FVideoEffects = new List<VFVideoEffect>();

            FTextLogos = new List<VFTextLogo>();

            FImageLogos = new List<VFImageLogo>();

            // default values

            HardwareAcceleration = true;
            // These defaults give 25/1 = 25 fps at 1280x720, which matches the HD720p quality
            // preset, with 2,000,000 bit/s video and 128,000 bit/s 16-bit stereo audio at 44,100
            // Hz.
            Video_Encoding_FrameRate_Numerator = 25;
            Video_Encoding_FrameRate_Denominator = 1;

            Video_Encoding_AspectRatioX = 1;
            Video_Encoding_AspectRatioY = 1;
            Video_Encoding_Bitrate = 2000000;
            Video_Encoding_Quality = VideoResolution.HD720p;
            Video_Encoding_Width = 1280;
            Video_Encoding_Height = 720;

            Audio_Encoding_Bitrate = 128000;
            Audio_Encoding_Quality = EncodingQuality.High;
            Audio_Encoding_Channels = 2;
            Audio_Encoding_SampleRate = 44100;
            Audio_Encoding_BPS = 16;
        }

        /// <summary>
        /// Raises OnError only if there are subscribers, so errors with no handler attached are
        /// dropped.
        /// </summary>
        private void OnErrorS(DebugLevel level, string message)
        {
            if (OnError != null)
            {
                OnError(this, new ErrorsEventArgs(level, message));
            }
        }

        /// <summary>
        /// The run copies the current property values into parameter objects, builds the profile,
        /// configures the transcoder and queues its effects, then prepares and runs the transcode.
        /// It gives true only when the transcode completes. Cancellation, a failed preparation and
        /// any exception all give false.
        /// </summary>
        private async Task<bool> Start_()
        {
            // cts.Token is read when Start begins. Cancel replaces cts afterwards, so later runs
            // get a fresh token that is not cancelled, while this run still sees the
            // cancellation, even one made while the transcode is being prepared.
            var token = cts.Token;
            try
            {
                // encoding settings
                var VEP = new VFVideoEncodingParameters()
                {
                    Quality = this.Video_Encoding_Quality,
                    Bitrate = this.Video_Encoding_Bitrate,
                    FrameRateNumerator = this.Video_Encoding_FrameRate_Numerator,
                    FrameRateDenominator = this.Video_Encoding_FrameRate_Denominator,
                    Height = this.Video_Encoding_Height,
                    Width = this.Video_Encoding_Width,
                    AspectRatioX = this.Video_Encoding_AspectRatioX,
                    AspectRatioY = this.Video_Encoding_AspectRatioY
                };

                var AEP = new VFAudioEncodingParameters()
                {
                    Quality = this.Audio_Encoding_Quality,
                    Bitrate = this.Audio_Encoding_Bitrate,
                    BPS = this.Audio_Encoding_BPS,
                    Channels = this.Audio_Encoding_Channels,
                    SampleRate = this.Audio_Encoding_SampleRate
                };

                // The OnError handler is passed to the profile builder so that it can report
                // problems with the requested format or parameters.
                MediaEncodingProfile profile = ProfileManager.CreateProfile(this.Output_Format, VEP, AEP, OnError);

                mediaTranscoder.HardwareAccelerationEnabled = this.HardwareAcceleration;

                // The trim times are applied to the source timeline before encoding, so the output
                // covers only that span.
                mediaTranscoder.TrimStartTime = this.Trim_Start;
                mediaTranscoder.TrimStopTime = this.Trim_Stop;

                // encoding with effects
                AddVideoEffects();
                // Effects must be added before this call so that they are part of the prepared
                // transcode.
                var result = await mediaTranscoder.PrepareFileTranscodeAsync(Source_File, Output_File, profile);

                // When CanTranscode is false, the reason is passed to TranscodeFailure and nothing
                // is written.
                if (result.CanTranscode)
                {
                    // The Progress<double> callback runs on the synchronization context captured
                    // when it is created here. OnProgress handlers are raised from that context.
                    Progress<double> progress = new Progress<double>(Progress);
                    // The captured token is what makes Cancel able to stop this await, which then
                    // throws OperationCanceledException.
                    await result.TranscodeAsync().AsTask(token, progress);

                    if (OnComplete != null)
                        OnComplete(this, new CompleteEventArgs());

                    return true;
                }
                else
                {
                    // TranscodeFailure is async void and is not awaited, so false can be returned
                    // before the output file is deleted and before all its error messages are
                    // raised.
                    TranscodeFailure(result.FailureReason);
                    return false;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled run gives false without raising OnError. Cancel_ has already dealt
                // with the output file.
                return false;
            }
            catch (Exception ex)
            {
                // Only the exception message reaches subscribers, and the exception itself goes no
                // further.
                OnErrorS(DebugLevel.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Exceptions raised while the transcode is running are already caught by Start_, which
        /// reports them through OnError unless the run was cancelled, and gives false. Null is
        /// returned only if wrapping the task fails synchronously.
        /// </summary>
        public IAsyncOperation<bool> Start()
        {
            try
            {
                return Start_().AsAsyncOperation();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Forwards each progress value reported by TranscodeAsync to OnProgress unchanged.
        /// </summary>
        void Progress(double percent)
        {
            if (OnProgress != null)
                OnProgress(this, new ProgressEventArgs(percent));
        }

        /// <summary>
        /// Any failure in cancelling or deleting is reported through OnError and not thrown, so the
        /// returned action always completes normally.
        /// </summary>
        private async Task Cancel_()
        {
            try
            {
                // Cancel is called first so that the running transcode's token sees it. The source
                // is then disposed and replaced, so the next Start reads a token that is not
                // cancelled.
                this.cts.Cancel();
                this.cts.Dispose();
                this.cts = new CancellationTokenSource();

                // The output file is deleted even if no transcode is running, so calling Cancel
                // between runs removes an earlier result.
                if (this.Output_File != null)
                {
                    await this.Output_File.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                OnErrorS(DebugLevel.Error, ex.Message);
            }
        }

        /// <summary>
        /// Wraps Cancel_ as a Windows Runtime async action so that callers outside .NET can await
        /// it.
        /// </summary>
        public IAsyncAction Cancel()
        {
            return Cancel_().AsAsyncAction();
        }

        /// <summary>
        /// Subscribers receive a general failure message first. The output file is deleted next,
        /// and if that deletion fails its error is reported too. A message for the specific reason
        /// comes last, so OnError fires at least twice for one failure.
        /// </summary>
        async void TranscodeFailure(TranscodeFailureReason reason)
        {
            OnErrorS(DebugLevel.Error, "Transcoding failed.");

            try
            {
                if (this.Output_File != null) await this.Output_File.DeleteAsync();
            }
            catch (Exception ex)
            {
                OnErrorS(DebugLevel.Error, ex.Message);
            }

            // Only CodecNotFound and InvalidProfile get their own messages. Every other reason is
            // reported as an unknown failure.
            switch (reason)
            {
                case TranscodeFailureReason.CodecNotFound:
                    OnErrorS(DebugLevel.Error, "Codec not found.");
                    break;
                case TranscodeFailureReason.InvalidProfile:
                    OnErrorS(DebugLevel.Error, "Invalid profile.");
                    break;
                default:
                    OnErrorS(DebugLevel.Error, "Unknown failure.");
                    break;
            }
        }

        // ---------------------------------------------------
        // effects

        public void Video_Effects_Clear()
        {
            if (this.FTextLogos != null)
            {
                this.FTextLogos.Clear();
            }

            if (this.FVideoEffects != null)
            {
                this.FVideoEffects.Clear();
            }

            if (this.FImageLogos != null)
            {
                this.FImageLogos.Clear();
            }

            // Clearing the transcoder as well removes effects that were already applied by an
            // earlier Start, not just the queued ones.
            if (mediaTranscoder != null)
            {
                mediaTranscoder.ClearEffects();
            }
        }

        /// <summary>
        /// Packs the colour as ARGB, one byte each, from the high byte down. For example, A=255,
        /// R=16, G=32, B=48 gives 0xFF102030.
        /// </summary>
        private uint ColorToUInt(Color color)
        {
            return (uint)((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B ));
        }

        /// <summary>
        /// Writes every queued text logo into one property set under keys indexed from zero. For
        /// example, two logos give text_logos_count = 2 plus a text_logo_x_0 and a text_logo_x_1
        /// entry, and so on for each field. An empty queue leaves the set empty, and
        /// AddVideoEffects then adds no effect.
        /// </summary>
        private void AddTextLogos(ref PropertySet propertySet)
        {
            if (FTextLogos.Count == 0)
            {
                return;
            }

            // The count is stored so that the index suffixes 0 to count-1 can be walked through.
            propertySet.Add("text_logos_count", FTextLogos.Count);

            int i = 0;
            foreach (VFTextLogo logo in FTextLogos)
            {
                propertySet.Add("text_logo_text_" + i, logo.Text);
                propertySet.Add("text_logo_font_family_" + i, logo.FontFamily);
                propertySet.Add("text_logo_font_size_" + i, logo.FontSize);
                propertySet.Add("text_logo_font_color_" + i, ColorToUInt(logo.FontColor));
                propertySet.Add("text_logo_x_" + i, logo.X);
                propertySet.Add("text_logo_y_" + i, logo.Y);

                // The flag is written as 1 or 0. The font and layout values below are written for
                // every logo either way, so logos made by the short overload carry whatever
                // defaults VFTextLogo holds.
                if (logo.AdditionalParameters)
                {
                    propertySet.Add("text_logo_additional_" + i, 1);
                }
                else
                {
                    propertySet.Add("text_logo_additional_" + i, 0);
                }

                // The enum values are stored as int, so their numeric values must stay in step
                // with whatever reads these keys.
                propertySet.Add("text_logo_font_weight_" + i, (int)logo.FontWeight);
                propertySet.Add("text_logo_font_stretch_" + i, (int)logo.FontStretch);
                propertySet.Add("text_logo_font_style_" + i, (int)logo.FontStyle);

                propertySet.Add("text_logo_pa_" + i, (int)logo.ParagraphAlignment);
                propertySet.Add("text_logo_rd_" + i, (int)logo.ReadingDirection);
                propertySet.Add("text_logo_ta_" + i, (int)logo.TextAlignment);
                propertySet.Add("text_logo_ww_" + i, (int)logo.WordWrapping);

                i++;
            }
        }

        /// <summary>
        /// Uses the same indexed-key layout as AddTextLogos, with one set of position, size and
        /// pixel buffer entries for each image logo.
        /// </summary>
        private void AddImageLogos(ref PropertySet propertySet)
        {
            if (FImageLogos.Count == 0)
            {
                return;
            }

            propertySet.Add("image_logos_count", FImageLogos.Count);

            int i = 0;
            foreach (VFImageLogo logo in FImageLogos)
            {
                propertySet.Add("image_logo_x_" + i, logo.X);
                propertySet.Add("image_logo_y_" + i, logo.Y);
                propertySet.Add("image_logo_width_" + i, logo.Width);
                propertySet.Add("image_logo_height_" + i, logo.Height);
                // The buffer is stored as it is. Width and Height describe its dimensions as they
                // were loaded.
                propertySet.Add("image_logo_buffer_" + i, logo.Buffer);

                i++;
            }
        }

        /// <summary>
        /// The keys carry no index, so each effect needs its own property set and its own
        /// AddVideoEffect call.
        /// </summary>
        private void AddVideoEffect(ref PropertySet propertySet, VFVideoEffect effect)
        {
            propertySet.Add("video_effect_type", (int)effect.EffectType);
            propertySet.Add("video_effect_value", effect.Value);
        }

        /// <summary>
        /// Rebuilds the transcoder's effect list from the queues on each run. All text logos share
        /// one effect instance, and all image logos share a second instance of the same class. Each
        /// simple effect then gets its own shader effect, added in queue order.
        /// </summary>
        private void AddVideoEffects()
        {
            if (mediaTranscoder == null)
            {
                return;
            }

            // Clearing first stops effects from earlier runs from piling up when Start is called
            // more than once.
            mediaTranscoder.ClearEffects();

            PropertySet textLogoProperties = new PropertySet();
            AddTextLogos(ref textLogoProperties);
            if (textLogoProperties.Count > 0)
            {
                // The string is the activatable class id of the overlay effect. The true argument
                // marks the effect as optional, so the transcode can run without it.
                mediaTranscoder.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, textLogoProperties);
            }

            PropertySet imageLogoProperties = new PropertySet();
            AddImageLogos(ref imageLogoProperties);
            if (imageLogoProperties.Count > 0)
            {
                mediaTranscoder.AddVideoEffect("VisioForge_VideoEffects.VideoEffects", true, imageLogoProperties);
            }

            // Each queued effect becomes a separate shader effect, so adding the same effect type
            // twice applies it twice.
            foreach (VFVideoEffect effect in FVideoEffects)
            {
                PropertySet effectProperties = new PropertySet();
                AddVideoEffect(ref effectProperties, effect);

                if (effectProperties.Count > 0)
                {
                    mediaTranscoder.AddVideoEffect("VisioForge_Shaders.Shaders", true, effectProperties);
                }
            }
        }

        /// <summary>
        /// Only queues the effect. It takes effect at the next Start.
        /// </summary>
        public void Video_Effects_Add_Simple(EffectType effectType, double value)
        {
            VFVideoEffect effect = new VFVideoEffect();
            effect.EffectType = effectType;
            effect.Value = value;

            this.FVideoEffects.Add(effect);
        }

        /// <summary>
        /// The image is decoded into a pixel buffer now, not when the transcode runs, so the file
        /// has to be readable at the time of this call.
        /// </summary>
        private async Task Video_Effects_Add_ImageLogo_(StorageFolder folder, string filename, uint x, uint y)
        {
            // Width and Height are taken from the loaded image, not from any value the caller
            // gives, so the logo is drawn at its native size at (x, y).
            var result = await ImageHelper.LoadImageToArray(folder, filename);

            VFImageLogo logo = new VFImageLogo();
            logo.Buffer = result.Buffer;
            logo.Width = result.Width;
            logo.Height = result.Height;

            logo.X = x;
            logo.Y = y;

            this.FImageLogos.Add(logo);
        }

        /// <summary>
        /// Wraps the loading task as a Windows Runtime async action. The logo is only queued once
        /// that action completes.
        /// </summary>
        public IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y)
        {
            return Video_Effects_Add_ImageLogo_(folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// This is the short form. It sets only position, text, font family, size and colour, and
        /// marks the logo as having no additional parameters.
        /// </summary>
        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            VFTextLogo logo = new VFTextLogo();

            logo.X = x;
            logo.Y = y;
            logo.Text = text;
            logo.FontFamily = fontFamily;
            logo.FontSize = fontSize;
            logo.FontColor = fontColor;
            logo.AdditionalParameters = false;

            this.FTextLogos.Add(logo);
        }

        public void Video_Effects_Add_TextLogo(int x, int y, string text, string fontFamily, int fontSize, Color fontColor, Classes.D2DTypes.FontWeight fontWeight, Classes.D2DTypes.FontStyle fontStyle, Classes.D2DTypes.FontStretch fontStretch, 
            Classes.D2DTypes.TextAlignment textAlignment, Classes.D2DTypes.ParagraphAlignment paragraphAlignment, Classes.D2DTypes.WordWrapping wordWrapping, Classes.D2DTypes.ReadingDirection readingDirection)
        {
            VFTextLogo logo = new VFTextLogo();

            logo.X = x;
            logo.Y = y;
            logo.Text = text;
            logo.FontFamily = fontFamily;
            logo.FontSize = fontSize;
            logo.FontColor = fontColor;

            // Setting the flag tells the overlay effect to use the font weight, style, stretch,
            // alignment, wrapping and reading direction given here.
            logo.AdditionalParameters = true;
            logo.FontWeight = fontWeight;
            logo.FontStyle = fontStyle;
            logo.FontStretch = fontStretch;

            logo.WordWrapping = wordWrapping;
            logo.TextAlignment = textAlignment;
            logo.ParagraphAlignment = paragraphAlignment;
            logo.ReadingDirection = readingDirection;

            this.FTextLogos.Add(logo);
        }
    }
}
