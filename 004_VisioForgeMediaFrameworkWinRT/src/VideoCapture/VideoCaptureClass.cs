using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Media;
using Windows.Media.Capture;
using Windows.Media.Devices;
using Windows.Media.MediaProperties;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;

namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    using Windows.Foundation.Collections;
    using Windows.UI;

    using VisioForge.MediaFramework.WinRT.Classes;
    using VisioForge.MediaFramework.WinRT.Types;
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;

    public sealed partial class VideoCaptureClass : IVFVideoCaptureClass
    {
        private string FLicenseKey;

        #region Fields

        private MediaCapture mediaCapture;

        private DeviceInformationCollection videoCaptureDevicesInfo;

        private DeviceInformationCollection audioCaptureDevicesInfo;

        private DeviceInformationCollection audioRendererDevicesInfo;

        private EventRegistrationTokenTable<EventHandler<StatusEventArgs>> onErrorTokenTable;

        /// <summary>
        ///     Video capture devices.
        /// </summary>
        private readonly List<string> FVideo_Capture_Devices;

        /// <summary>
        ///     Audio capture devices.
        /// </summary>
        private readonly List<string> FAudioCaptureDevices;

        /// <summary>
        ///     Audio output devices.
        /// </summary>
        private readonly List<string> FAudioOutputDevices;

        private readonly List<VFVideoEffect> FVideoEffects;

        private readonly List<VFTextLogo> FTextLogos;
        
        private readonly List<VFImageLogo> FImageLogos;

        #endregion

        public MediaDeviceControlCapabilities CameraControl_GetCapabilities(bb option)
        {
            // Returns null both when no device is running and for an option not handled by the
            // switch.
            if (mediaCapture == null || mediaCapture.VideoDeviceController == null)
            {
                return null;
            }

            switch (option)
            {
                case bb.Brightness:
                    return mediaCapture.VideoDeviceController.Brightness.Capabilities;
                case bb.Hue:
                    return mediaCapture.VideoDeviceController.Hue.Capabilities;
                case bb.Exposure:
                    return mediaCapture.VideoDeviceController.Exposure.Capabilities;
                case bb.Contrast:
                    return mediaCapture.VideoDeviceController.Contrast.Capabilities;
                case bb.Focus:
                    return mediaCapture.VideoDeviceController.Focus.Capabilities;
                case bb.BacklightCompensation:
                    return mediaCapture.VideoDeviceController.BacklightCompensation.Capabilities;
                case bb.Pan:
                    return mediaCapture.VideoDeviceController.Pan.Capabilities;
                case bb.Tilt:
                    return mediaCapture.VideoDeviceController.Tilt.Capabilities;
                case bb.Zoom:
                    return mediaCapture.VideoDeviceController.Zoom.Capabilities;
                case bb.WhiteBalance:
                    return mediaCapture.VideoDeviceController.WhiteBalance.Capabilities;
                case bb.Roll:
                    return mediaCapture.VideoDeviceController.Roll.Capabilities;
            }

            return null;
        }

        public double CameraControl_GetValue(bb option, out bool auto)
        {
            if (mediaCapture == null || mediaCapture.VideoDeviceController == null)
            {
                auto = false;
                return 0;
            }

            double val;

            switch (option)
            {
                case bb.Brightness:
                    // Both Try calls ignore failure. The out values come from the controller even
                    // when a property is unsupported.
                    mediaCapture.VideoDeviceController.Brightness.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Brightness.TryGetValue(out val);
                    return val;
                case bb.Hue:
                    mediaCapture.VideoDeviceController.Hue.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Hue.TryGetValue(out val);
                    return val;
                case bb.Exposure:
                    mediaCapture.VideoDeviceController.Exposure.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Exposure.TryGetValue(out val);
                    return val;
                case bb.Contrast:
                    mediaCapture.VideoDeviceController.Contrast.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Contrast.TryGetValue(out val);
                    return val;
                case bb.Focus:
                    mediaCapture.VideoDeviceController.Focus.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Focus.TryGetValue(out val);
                    return val;
                case bb.BacklightCompensation:
                    mediaCapture.VideoDeviceController.BacklightCompensation.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.BacklightCompensation.TryGetValue(out val);
                    return val;
                case bb.Pan:
                    mediaCapture.VideoDeviceController.Pan.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Pan.TryGetValue(out val);
                    return val;
                case bb.Tilt:
                    mediaCapture.VideoDeviceController.Tilt.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Tilt.TryGetValue(out val);
                    return val;
                case bb.Zoom:
                    mediaCapture.VideoDeviceController.Zoom.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Zoom.TryGetValue(out val);
                    return val;
                case bb.WhiteBalance:
                    mediaCapture.VideoDeviceController.WhiteBalance.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.WhiteBalance.TryGetValue(out val);
                    return val;
                case bb.Roll:
                    mediaCapture.VideoDeviceController.Roll.TryGetAuto(out auto);
                    mediaCapture.VideoDeviceController.Roll.TryGetValue(out val);
                    return val;
            }

            auto = false;
            return 0;
        }

        public void CameraControl_SetValue(bb option, bool auto, double value)
        {
            if (mediaCapture == null || mediaCapture.VideoDeviceController == null)
            {
                return;
            }

            switch (option)
            {
                case bb.Brightness:
                    // Auto is set before the value, and failures are ignored. A value set while
                    // auto is on may have no effect.
                    mediaCapture.VideoDeviceController.Brightness.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Brightness.TrySetValue(value);
                    break;
                case bb.Hue:
                    mediaCapture.VideoDeviceController.Hue.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Hue.TrySetValue(value);
                    break;
                case bb.Exposure:
                    mediaCapture.VideoDeviceController.Exposure.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Exposure.TrySetValue(value);
                    break;
                case bb.Contrast:
                    mediaCapture.VideoDeviceController.Contrast.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Contrast.TrySetValue(value);
                    break;
                case bb.Focus:
                    mediaCapture.VideoDeviceController.Focus.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Focus.TrySetValue(value);
                    break;
                case bb.BacklightCompensation:
                    mediaCapture.VideoDeviceController.BacklightCompensation.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.BacklightCompensation.TrySetValue(value);
                    break;
                case bb.Pan:
                    mediaCapture.VideoDeviceController.Pan.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Pan.TrySetValue(value);
                    break;
                case bb.Tilt:
                    mediaCapture.VideoDeviceController.Tilt.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Tilt.TrySetValue(value);
                    break;
                case bb.Zoom:
                    mediaCapture.VideoDeviceController.Zoom.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Zoom.TrySetValue(value);
                    break;
                case bb.WhiteBalance:
                    mediaCapture.VideoDeviceController.WhiteBalance.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.WhiteBalance.TrySetValue(value);
                    break;
                case bb.Roll:
                    mediaCapture.VideoDeviceController.Roll.TrySetAuto(auto);
                    mediaCapture.VideoDeviceController.Roll.TrySetValue(value);
                    break;
            }
        }

        public PowerlineFrequency CameraControl_PowerlineFrequency_Get()
        {
            if (mediaCapture == null || mediaCapture.VideoDeviceController == null)
            {
                return PowerlineFrequency.Disabled;
            }

            PowerlineFrequency frequency;
            // The return value of the Try call is ignored. If the device does not support it, the
            // out value is returned as is.
            mediaCapture.VideoDeviceController.TryGetPowerlineFrequency(out frequency);
            return frequency;
        }

        public bool CameraControl_PowerlineFrequency_Set(PowerlineFrequency frequency)
        {
            if (mediaCapture == null || mediaCapture.VideoDeviceController == null)
            {
                return false;
            }

            return mediaCapture.VideoDeviceController.TrySetPowerlineFrequency(frequency);
        }

        /// <summary>
        ///     Fill video capture devices.
        /// </summary>
        private async Task<bool> EnumerateVideoCaptureAsync()
        {
            // Errors are reported through OnError rather than thrown, and true is returned even
            // then. After a failure the info collection can be null while the name list is empty.
            try
            {
                // Both lists are reset first, so a failed or empty enumeration never leaves names
                // from an earlier run.
                videoCaptureDevicesInfo = null;
                this.FVideo_Capture_Devices.Clear();

                // Fill video capture source
                videoCaptureDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.VideoCapture);


                if (videoCaptureDevicesInfo == null || videoCaptureDevicesInfo.Count == 0)
                {
                    this.OnErrorS(StatusSeverity.Debug, "No video capture devices found.");
                }
                else
                {
                    // Find all the video sources.                     
                    for (int i = 0; i < videoCaptureDevicesInfo.Count; i++)
                    {
                        DeviceInformation item = videoCaptureDevicesInfo.ElementAt(i);
                        this.FVideo_Capture_Devices.Add(item.Name);
                    }
                }
            }
            catch (Exception excep)
            {
                this.OnErrorS(StatusSeverity.Error, excep.Message);
            }

            return true;
        }

        /// <summary>
        ///     Fill audio capture devices.
        /// </summary>
        private async Task<bool> EnumerateAudioCaptureAsync()
        {
            try
            {
                audioCaptureDevicesInfo = null;
                this.FAudioCaptureDevices.Clear();

                // Fill audio capture source
                audioCaptureDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.AudioCapture);


                if (audioCaptureDevicesInfo == null || audioCaptureDevicesInfo.Count == 0)
                {
                    this.OnErrorS(StatusSeverity.Debug, "No audio capture devices found.");
                }
                else
                {
                    // Find all the audio sources.                     
                    for (int i = 0; i < audioCaptureDevicesInfo.Count; i++)
                    {
                        DeviceInformation item = audioCaptureDevicesInfo.ElementAt(i);
                        this.FAudioCaptureDevices.Add(item.Name);
                    }
                }
            }
            catch (Exception excep)
            {
                this.OnErrorS(StatusSeverity.Error, excep.Message);
            }

            return true;
        }

        /// <summary>
        ///     Fill audio renderers.
        /// </summary>
        private async Task<bool> EnumerateAudioRenderersAsync()
        {
            try
            {
                audioRendererDevicesInfo = null;
                this.FAudioOutputDevices.Clear();

                // Fill audio renderers
                audioRendererDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.AudioRender);


                if (audioRendererDevicesInfo == null || audioRendererDevicesInfo.Count == 0)
                {
                    this.OnErrorS(StatusSeverity.Debug, "No audio render devices found.");
                }
                else
                {
                    // Find all the audio renderers.                     
                    for (int i = 0; i < audioRendererDevicesInfo.Count; i++)
                    {
                        DeviceInformation item = audioRendererDevicesInfo.ElementAt(i);
                        this.FAudioOutputDevices.Add(item.Name);
                    }
                }
            }
            catch (Exception excep)
            {
                this.OnErrorS(StatusSeverity.Error, excep.Message);
            }

            return true;
        }

        public void SetLicenseKey(string license)
        {
            this.FLicenseKey = license;
        }

        /// <summary>
        /// The shift amounts are reduced first (a to 0..24, b to 0..2) so the shifts stay within
        /// range. Whether a is even, after that reduction, picks OR or AND when combining with c.
        /// The result keeps only the low 8 bits.
        /// </summary>
        private static byte GetSDByte(long seed, byte a, byte b, byte c)
        {
            try
            {
                a %= 25;
                b %= 3;

                if ((a % 2) == 0)
                {
                    return (byte)(((seed >> a) & 0xff) ^ ((seed >> b) | c));
                }

                return (byte)(((seed >> a) & 0xff) ^ ((seed >> b) & c));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Computes a running two-accumulator sum over the characters and formats it as 4
        /// upper-case hex digits. Both accumulators start non-zero, so an empty input still yields
        /// a fixed non-empty string.
        /// </summary>
        private static string GetSDByteStr(string s)
        {
            try
            {
                ushort a = 86;
                ushort b = 175;

                unchecked
                {
                    if (s.Length > 0)
                    {
                        for (int i = 0; i < s.Length; i++)
                        {
                            b += (byte)s[i];

                            // Each accumulator is kept in the range 0..255 by subtracting 255, so
                            // the two halves of the hash each fit in one byte. A null string
                            // throws and returns an empty string, which never matches a
                            // 4-character checksum.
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
                }

                unchecked
                {
                    var hash = (ushort)((a << 8) + b);
                    return hash.ToString("x4").ToUpperInvariant();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Structural check: after dashes are removed and the text upper-cased, the key must be
        /// exactly 24 characters. The last 4 characters must equal the GetSDByteStr checksum of the
        /// first 20. Any exception, including a null key, yields false.
        /// </summary>
        private static bool Chk(string key)
        {
            try
            {
                string k = key.Replace("-", string.Empty).ToUpper();

                if (k.Length != 24)
                {
                    return false;
                }

                string cs = k.Substring(20, 4);
                k = k.Remove(20, 4);

                return cs == GetSDByteStr(k);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 only when the checksum and all four derived byte pairs match. It returns 1
        /// when the structural check fails or an exception occurs, and 3 when the structure is
        /// valid but a derived field does not match. Callers test for a result greater than 0.
        /// </summary>
        private static int ChkStrStd(string s)
        {
            int res = 1;

            try
            {
                if (!Chk(s))
                {
                    return res;
                }

                string k = s.Replace("-", string.Empty).ToUpper();

                res = 3;
                long seed;

                try
                {
                    // The first 8 hex characters are parsed as a signed 32-bit value and then
                    // widened to long, so a value above 0x7FFFFFFF becomes negative before
                    // shifting. A non-hex prefix returns 3.
                    seed = Convert.ToInt32("0x" + k.Substring(0, 8), 16);
                }
                catch
                {
                    return res;
                }

                // check edition digit
                string currs = k.Substring(10, 2);
                byte correctb = GetSDByte(seed, 1, 75, 71);
                if (currs != correctb.ToString("X2"))
                {
                    return res;
                }

                // check activation count digit
                currs = k.Substring(12, 2);
                correctb = GetSDByte(seed, 71, 22, 11);
                if (currs != correctb.ToString("X2"))
                {
                    return res;
                }

                // check hardware key
                currs = k.Substring(16, 2);
                correctb = GetSDByte(seed, 173, 14, 10);
                if (currs != correctb.ToString("X2").ToUpper())
                {
                    return res;
                }

                currs = k.Substring(18, 2);
                correctb = GetSDByte(seed, 79, 111, 217);
                if (currs != correctb.ToString("X2").ToUpper())
                {
                    return res;
                }

                res = 0;
            }
            catch
            {
                res = 1;
            }

            return res;
        }

        // Events
        public event EventHandler<StatusEventArgs> OnError
        {
            add
            {
                // A WinRT component cannot expose a plain .NET event. The token table converts
                // between delegates and EventRegistrationTokens for callers on either side.
                return EventRegistrationTokenTable<EventHandler<StatusEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.onErrorTokenTable).AddEventHandler(value);
            }

            remove
            {
                EventRegistrationTokenTable<EventHandler<StatusEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.onErrorTokenTable).RemoveEventHandler(value);
            }
        }

        public IEnumerable<string> Video_CaptureDevices
        {
            get
            {
                return this.FVideo_Capture_Devices;
            }
        }

        /// <summary>
        ///     Audio capture devices.
        /// </summary>
        public IEnumerable<string> Audio_CaptureDevices
        {
            get
            {
                return this.FAudioCaptureDevices;
            }
        }

        /// <summary>
        ///     Audio output devices.
        /// </summary>
        public IEnumerable<string> Audio_OutputDevices
        {
            get
            {
                return this.FAudioOutputDevices;
            }
        }

        public VideoCaptureClass()
        {
            // Fill lists
            this.FVideo_Capture_Devices = new List<string>();
            this.FAudioCaptureDevices = new List<string>();
            this.FAudioOutputDevices = new List<string>();
            this.FTextLogos = new List<VFTextLogo>();
            this.FVideoEffects = new List<VFVideoEffect>();
            this.FImageLogos = new List<VFImageLogo>();

            // filling with default values
            this.Video_Encoding_FrameRate_Numerator = 25;
            this.Video_Encoding_FrameRate_Denominator = 1;
            this.Video_Encoding_AspectRatioX = 1;
            this.Video_Encoding_AspectRatioY = 1;
            this.Video_Encoding_Bitrate = 2000000;
            this.Video_Encoding_Quality = VideoQuality.HD720p;
            this.Video_Encoding_Width = 1280;
            this.Video_Encoding_Height = 720;
            this.Audio_Encoding_Bitrate = 128000;
            this.Audio_Encoding_Quality = AudioQuality.High;
            this.Audio_Encoding_Channels = 2;
            this.Audio_Encoding_SampleRate = 44100;
            this.Audio_Encoding_BPS = 16;
        }

        private void OnErrorS(StatusSeverity level, string message)
        {
            // The WinRT token table backs the OnError event. InvocationList is null when nothing
            // is subscribed, so messages are dropped silently in that case.
            var handlers = EventRegistrationTokenTable<EventHandler<StatusEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.onErrorTokenTable).InvocationList;

            if (handlers != null)
            {
                // When Debug_Mode is true, Debug-level messages are suppressed. When it is false
                // they are passed to handlers like any other severity.
                if (level == StatusSeverity.Debug && this.Debug_Mode)
                {
                    return;
                }

                handlers(this, new StatusEventArgs(level, message));
            }
        }

        #region Methods

        /// <summary>
        /// Enumerates video capture, audio capture and audio output devices.
        /// </summary>
        /// <returns>Always true.</returns>
        private async Task<bool> Init_()
        {
            // Devices are enumerated one after another. Each enumeration reports its own errors,
            // so all three always run.
            await EnumerateVideoCaptureAsync();
            await EnumerateAudioCaptureAsync();
            await EnumerateAudioRenderersAsync();

            return true;
        }

        // WinRT and .NET 4.5 interop
        public IAsyncOperation<bool> Init()
        {
            return Init_().AsAsyncOperation();
        }

        #region Get Devices Formats

        /// <summary>
        /// Retuns avaialble formats of video capture device.
        /// </summary>
        /// <returns>List of formats.</returns>
        private async Task<IEnumerable<string>> Video_CaptureDevice_Formats_()
        {
            List<string> fmts = new List<string>();

            var mediaList = await GetVideoCaptureDeviceFormats();

            foreach (VideoEncodingProperties fmt in mediaList)
            {
                fmts.Add(fmt.Subtype + " " + fmt.Width + "x" + fmt.Height);
            }

            return fmts;
        }

        public IAsyncOperation<IEnumerable<string>> Video_CaptureDevice_Formats()
        {
            return Video_CaptureDevice_Formats_().AsAsyncOperation();
        }

        /// <summary>
        /// Retuns avaialble formats of audio capture device.
        /// </summary>
        /// <returns>List of formats.</returns>
        private async Task<IEnumerable<string>> Audio_CaptureDevice_Formats_()
        {
            List<string> fmts = new List<string>();

            var mediaList = await GetAudioCaptureDeviceFormats();

            foreach (AudioEncodingProperties fmt in mediaList)
            {
                fmts.Add(fmt.Subtype + " " + fmt.SampleRate + " Hz " + fmt.ChannelCount + " ch " + fmt.BitsPerSample + " bps");
            }

            return fmts;
        }

        public IAsyncOperation<IEnumerable<string>> Audio_CaptureDevice_Formats()
        {
            return Audio_CaptureDevice_Formats_().AsAsyncOperation();
        }
        #endregion

        #region Start/Stop device
        private async Task StartDevice_()
        {
            // A MediaCapture is created only for video or audio sources. Any other Source leaves
            // mediaCapture unchanged.
            if (Source == av.VideoSource || Source == av.AudioSource)
            {
                mediaCapture = new MediaCapture();

                var mediaSettings = new MediaCaptureInitializationSettings();

                if (Source == av.VideoSource)
                {
                    // The selected device name is mapped back to its DeviceInformation by index.
                    // This relies on the name list and the info collection being filled in the
                    // same order by the enumerate methods. A name not in the list gives index -1,
                    // and ElementAt throws.
                    DeviceInformation deviceInfoVideo = videoCaptureDevicesInfo.ElementAt(FVideo_Capture_Devices.IndexOf(Video_CaptureDevice));
                    mediaSettings.VideoDeviceId = deviceInfoVideo.Id;
                }

                // Audio is attached to the same capture object only when Audio_Record is set,
                // whether the source is video or audio.
                if (this.Audio_Record)
                {
                    DeviceInformation deviceInfoAudio = audioCaptureDevicesInfo.ElementAt(FAudioCaptureDevices.IndexOf(Audio_CaptureDevice));
                    mediaSettings.AudioDeviceId = deviceInfoAudio.Id;
                }

                await mediaCapture.InitializeAsync(mediaSettings);

                // The preview format chosen by Video_CaptureDevice_Format is applied immediately
                // after initialisation, so it is in place before any preview starts.
                await ApplyVideoFormat();
            }
        }

        public IAsyncAction StartDevice()
        {
            return StartDevice_().AsAsyncAction();
        }

        public void StopDevice()
        {
            // Only the reference is dropped. Preview or recording must be stopped first, because
            // every later call that uses mediaCapture without a null check will throw.
            mediaCapture = null;
        }
        #endregion

        #region VideoCapture

        /// <summary>
        /// Preview Video input start.
        /// </summary>
        private async Task StartPreview_(CaptureElement screen)
        {
            // The element must be bound to the capture source before StartPreviewAsync is called.
            screen.Source = mediaCapture;
            await mediaCapture.StartPreviewAsync();
        }

        public IAsyncAction StartPreview(CaptureElement screen)
        {
            return StartPreview_(screen).AsAsyncAction();
        }

        /// <summary>
        /// Preview Video input stop.
        /// </summary>
        private async Task StopPreview_(CaptureElement screen)
        {
            // Preview is stopped before the element is unbound, the reverse of the start order.
            await mediaCapture.StopPreviewAsync();
            screen.Source = null;
        }

        public IAsyncAction StopPreview(CaptureElement screen)
        {
            return StopPreview_(screen).AsAsyncAction();
        }

        private async Task<bool> StartCapture_()
        {
            VFVideoEncodingParameters videoEncodingParams = new VFVideoEncodingParameters
                {
                    Quality = Video_Encoding_Quality,
                    Bitrate = Video_Encoding_Bitrate,
                    FrameRateNumerator = Video_Encoding_FrameRate_Numerator,
                    FrameRateDenominator = Video_Encoding_FrameRate_Denominator,
                    Height = Video_Encoding_Height,
                    Width = Video_Encoding_Width,
                    AspectRatioX = Video_Encoding_AspectRatioX,
                    AspectRatioY = Video_Encoding_AspectRatioY
                };

            VFAudioEncodingParameters audioEncodingParams = new VFAudioEncodingParameters
            {                    
                Quality = Audio_Encoding_Quality,
                Bitrate = Audio_Encoding_Bitrate,
                BPS = Audio_Encoding_BPS,
                Channels = Audio_Encoding_Channels,
                SampleRate = Audio_Encoding_SampleRate
            };

            // The current OnError handlers are passed so that profile creation can report problems
            // through the same event.
            var encodingProfile = ProfileManager.CreateProfile(Output_Format, videoEncodingParams, audioEncodingParams, EventRegistrationTokenTable<EventHandler<StatusEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.onErrorTokenTable).InvocationList);

            // start capture
            await mediaCapture.StartRecordToStorageFileAsync(encodingProfile, Output_File);

            // Returns false even after recording starts successfully. A failure surfaces as an
            // exception from the awaited call instead.
            return false;
        }

        // WinRT and .NET 4.5 interop
        public IAsyncOperation<bool> StartCapture()
        {
            return StartCapture_().AsAsyncOperation();
        }

        /// <summary>
        /// Stop video and audio capture and file output.
        /// </summary>
        private async Task StopCapture_()
        {
            await mediaCapture.StopRecordAsync();
        }

        public IAsyncAction StopCapture()
        {
            return StopCapture_().AsAsyncAction();
        }
        #endregion

        #region Audio capture controls

        public void Audio_CaptureDevice_Volume_Set(float volumePercent, bool mute)
        {
            if (mediaCapture == null || mediaCapture.AudioDeviceController == null)
            {
                return;
            }

            mediaCapture.AudioDeviceController.Muted = mute;
            mediaCapture.AudioDeviceController.VolumePercent = volumePercent;
        }

        public float Audio_CaptureDevice_Volume_Get(out bool mute)
        {
            if (mediaCapture == null || mediaCapture.AudioDeviceController == null)
            {
                mute = false;
                return 0;
            }

            mute = mediaCapture.AudioDeviceController.Muted;
            return mediaCapture.AudioDeviceController.VolumePercent;
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Test function
        /// </summary>
        private async Task Test_()
        {
        }

        public IAsyncAction Test()
        {
            return Test_().AsAsyncAction();
        }

        #endregion

        #region Camera property controller

        /// <summary>
        /// Only VideoPreview and VideoRecord are accepted. Among the properties that pass the
        /// filter, the narrowest is applied. When nothing matches, nothing is set and null is
        /// returned.
        /// </summary>
        private async Task<IMediaEncodingProperties> ApplyCameraSettings(MediaStreamType mediaStreamType, Func<IMediaEncodingProperties, bool> filterSettings)
        {
            IMediaEncodingProperties media = null;

            if (mediaStreamType == MediaStreamType.Audio || mediaStreamType == MediaStreamType.Photo)
            {
                throw new ArgumentException("mediaStreamType value of MediaStreamType.Audio or MediaStreamType.Photo is not supported", "mediaStreamType");
            }

            if (filterSettings == null)
            {
                throw new ArgumentNullException("filterSettings");
            }

            // Query all properties of the specified stream type 
            IReadOnlyList<IMediaEncodingProperties> allStreamProperties = mediaCapture.VideoDeviceController.GetAvailableMediaStreamProperties(mediaStreamType);

            // Apply the custom filtering, and then order the results with the custom ordering 
            IEnumerable<IMediaEncodingProperties> filteredStreamProperties = allStreamProperties.Where(filterSettings);
            IMediaEncodingProperties[] sortedEnabledProperties = filteredStreamProperties.ToArray();

            // ref: http://msdn.microsoft.com/ru-RU/library/windows/apps/system.array.sort.aspx
            // Provide a custom anonymous delegate to order by width 
            Array.Sort(sortedEnabledProperties, delegate(IMediaEncodingProperties x, IMediaEncodingProperties y)
            {
                // The filter must keep only VideoEncodingProperties entries, or this cast throws
                // during the sort.
                return
                    (int)((VideoEncodingProperties)x).Width  - (int)((VideoEncodingProperties)y).Width;
            });

            // If there is a property to set, set it
            if (sortedEnabledProperties.Length > 0)
            {
                media = sortedEnabledProperties[0];
                await mediaCapture.VideoDeviceController.SetMediaStreamPropertiesAsync(mediaStreamType, sortedEnabledProperties[0]);
            }

            return media;
        }

        private async Task ApplyVideoFormat()
        {
            // parsing required video format
            string SubType = string.Empty;
            uint Width = 0;
            uint Height = 0;

            var mediaList = await GetVideoCaptureDeviceFormats();

            foreach (VideoEncodingProperties fmt in mediaList)
            {
                var fmt_str = fmt.Subtype + " " + fmt.Width + "x" + fmt.Height;

                // The format is found by rebuilding the same display string that
                // Video_CaptureDevice_Formats produces, so both string layouts must stay
                // identical. With no match, the empty subtype and zero sizes match no format, and
                // nothing is applied.
                if (fmt_str == this.Video_CaptureDevice_Format)
                {
                    SubType = fmt.Subtype;
                    Width = fmt.Width;
                    Height = fmt.Height;

                    break;
                }
            }

            await ApplyCameraSettings(MediaStreamType.VideoPreview, x =>
            {
                VideoEncodingProperties res = x as VideoEncodingProperties;

                if (res == null)
                {
                    return false;
                }

                return (res.Width == Width && res.Height == Height && res.Subtype == SubType);
            });
        }

        private async Task ApplyAudioFormat()
        {
                string SubType = string.Empty;
                uint SampleRate = 0;
                uint Channels = 0;
                uint BPS = 0;

                var mediaList = await GetAudioCaptureDeviceFormats();

                foreach (AudioEncodingProperties fmt in mediaList)
                {
                    // This must stay identical to the string built in Audio_CaptureDevice_Formats,
                    // or no selection will ever match.
                    var fmt_str = fmt.Subtype + " " + fmt.SampleRate + " Hz " + fmt.ChannelCount + " ch " + fmt.BitsPerSample + " bps";

                    if (fmt_str == this.Audio_CaptureDevice_Format)
                    {
                        SubType = fmt.Subtype;
                        Channels = fmt.ChannelCount;
                        BPS = fmt.BitsPerSample;
                        SampleRate = fmt.SampleRate;

                        break;
                    }
                }
            
                await ApplyAudioSettings(MediaStreamType.Audio, x =>
                {
                    AudioEncodingProperties res = x as AudioEncodingProperties;

                    if (res == null)
                    {
                        return false;
                    }

                    return (res.SampleRate == SampleRate && res.ChannelCount == Channels && res.BitsPerSample == BPS && res.Subtype == SubType);
                });
        }

        private async Task<IMediaEncodingProperties> ApplyAudioSettings(MediaStreamType mediaStreamType, Func<IMediaEncodingProperties, bool> filterSettings)
        {
            IMediaEncodingProperties media = null;

            if (mediaStreamType != MediaStreamType.Audio)
            {
                throw new ArgumentException("mediaStreamType value of MediaStreamType.Audio required", "mediaStreamType");
            }

            if (filterSettings == null)
            {
                throw new ArgumentNullException("filterSettings");
            }

            // Query all properties of the specified stream type 
            IReadOnlyList<IMediaEncodingProperties> allStreamProperties = mediaCapture.VideoDeviceController.GetAvailableMediaStreamProperties(mediaStreamType);

            // Apply the custom filtering, and then order the results with the custom ordering 
            IEnumerable<IMediaEncodingProperties> filteredStreamProperties = allStreamProperties.Where(filterSettings);
            IMediaEncodingProperties[] sortedEnabledProperties = filteredStreamProperties.ToArray();

            // ref: http://msdn.microsoft.com/ru-RU/library/windows/apps/system.array.sort.aspx
            // Provide a custom anonymous delegate to order by sample rate 
            Array.Sort(sortedEnabledProperties, delegate(IMediaEncodingProperties x, IMediaEncodingProperties y)
            {
                // Sorted by ascending sample rate, so the lowest matching rate is applied.
                return
                    (int)((AudioEncodingProperties)x).SampleRate - (int)((AudioEncodingProperties)y).SampleRate;
            });

            // If there is a property to set, set it
            if (sortedEnabledProperties.Length > 0)
            {
                media = sortedEnabledProperties[0];
                await mediaCapture.AudioDeviceController.SetMediaStreamPropertiesAsync(mediaStreamType, sortedEnabledProperties[0]);
            }

            return media;
        }

        private async Task<List<VideoEncodingProperties>> GetVideoCaptureDeviceFormats()
        {
            // With no device selected, an empty list is returned and no capture object is created.
            if (string.IsNullOrEmpty(Video_CaptureDevice))
            {
                return new List<VideoEncodingProperties>();
            }

            List<VideoEncodingProperties> medias = new List<VideoEncodingProperties>();

            var mediaCaptureL = mediaCapture;

            // if viewfinder not used need to create next object
            if (mediaCaptureL == null)
            {
                mediaCaptureL = new MediaCapture();

                var mediaSettings = new MediaCaptureInitializationSettings();

                DeviceInformation deviceInfo = videoCaptureDevicesInfo.ElementAt(FVideo_Capture_Devices.IndexOf(Video_CaptureDevice));

                mediaSettings.VideoDeviceId = deviceInfo.Id;
                mediaSettings.StreamingCaptureMode = StreamingCaptureMode.Video;

                await mediaCaptureL.InitializeAsync(mediaSettings);
            }

            // Only VideoPreview stream formats are listed, and the same stream type is used when a
            // format is applied.
            var availableFormats = mediaCaptureL.VideoDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.VideoPreview);

            foreach (IMediaEncodingProperties media in availableFormats)
            {
                var item = (VideoEncodingProperties)media;

                medias.Add(item);
            }

            mediaCaptureL = null;
            return medias;
        }

        private async Task<List<AudioEncodingProperties>> GetAudioCaptureDeviceFormats()
        {
            if (string.IsNullOrEmpty(Audio_CaptureDevice))
            {
                return new List<AudioEncodingProperties>();
            }

            List<AudioEncodingProperties> media_fmts = new List<AudioEncodingProperties>();

            var mediaCaptureL = mediaCapture;

            // if viewfinder not used need to create next object
            if (mediaCaptureL == null)
            {
                mediaCaptureL = new MediaCapture();

                var mediaSettings = new MediaCaptureInitializationSettings();

                DeviceInformation deviceInfo = audioCaptureDevicesInfo.ElementAt(FAudioCaptureDevices.IndexOf(Audio_CaptureDevice));

                mediaSettings.AudioDeviceId = deviceInfo.Id;
                mediaSettings.StreamingCaptureMode = StreamingCaptureMode.Audio;

                await mediaCaptureL.InitializeAsync(mediaSettings);
            }

            var availableFormats = mediaCaptureL.AudioDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.Audio);

            foreach (IMediaEncodingProperties media in availableFormats)
            {
                var item = (AudioEncodingProperties)media;

                media_fmts.Add(item);
            }

            mediaCaptureL = null;
            return media_fmts;
        }
        #endregion

        #region Effects functions

        #region Initiators
        private async Task Video_Effects_Clear_()
        {
            if (FTextLogos != null)
            {
                FTextLogos.Clear();
            }

            if (FVideoEffects != null)
            {
                FVideoEffects.Clear();
            }

            if (FImageLogos != null)
            {
                FImageLogos.Clear();
            }

            // The lists are cleared even with no active device, so effects added later start
            // fresh.
            if (mediaCapture != null)
            {
                await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);
                await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);
            }
        }

        public IAsyncAction Video_Effects_Clear()
        {
            return Video_Effects_Clear_().AsAsyncAction();
        }

        private uint ColorToUInt(Color color)
        {
            // The colour is packed as ARGB, one byte per channel, alpha in the top byte. For
            // example, opaque red (255,255,0,0) becomes 0xFFFF0000.
            return (uint)((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B << 0));
        }

        private void AddTextLogos(bool capture, ref PropertySet propertySet)
        {
            if (FTextLogos.Count == 0)
            {
                return;
            }

            // The count written is the total number of text logos, not how many pass the
            // preview/capture filter below. The indexed keys run from 0 to count-1 of the matching
            // logos only, so the stored count can exceed the number of indexed entries.
            propertySet.Add("text_logos_count", FTextLogos.Count);

            int count = 0;

            foreach (VFTextLogo logo in FTextLogos)
            {
                // Logos are split per stream: capture=true selects logos flagged for recording,
                // capture=false those flagged for preview. A logo with both flags lands in both
                // property sets.
                if ((capture && logo.Capture) || (!capture && logo.Preview))
                {
                    propertySet.Add("text_logo_text_" + count, logo.Text);
                    propertySet.Add("text_logo_font_family_" + count, logo.FontFamily);
                    propertySet.Add("text_logo_font_size_" + count, logo.FontSize);
                    propertySet.Add("text_logo_font_color_" + count, ColorToUInt(logo.FontColor));
                    propertySet.Add("text_logo_x_" + count, logo.X);
                    propertySet.Add("text_logo_y_" + count, logo.Y);

                    // The flag is passed as 0 or 1, and only the 15-argument overload sets it. The
                    // font weight and the other style fields are sent either way, holding their
                    // defaults when the flag is 0.
                    if (logo.AdditionalParameters)
                    {
                        propertySet.Add("text_logo_additional_" + count, 1);
                    }
                    else
                    {
                        propertySet.Add("text_logo_additional_" + count, 0);
                    }

                    propertySet.Add("text_logo_font_weight_" + count, (int)logo.FontWeight);
                    propertySet.Add("text_logo_font_stretch_" + count, (int)logo.FontStretch);
                    propertySet.Add("text_logo_font_style_" + count, (int)logo.FontStyle);
                    propertySet.Add("text_logo_pa_" + count, (int)logo.ParagraphAlignment);
                    propertySet.Add("text_logo_rd_" + count, (int)logo.ReadingDirection);
                    propertySet.Add("text_logo_ta_" + count, (int)logo.TextAlignment);

                    count++;
                }
            }
        }

        private void AddImageLogos(bool capture, ref PropertySet propertySet)
        {
            if (FImageLogos.Count == 0)
            {
                return;
            }

            // As with text logos, this is the full list size, while the "image_logo_*_N" keys are
            // numbered only over the logos that match the requested stream.
            propertySet.Add("image_logos_count", FImageLogos.Count);

            int count = 0;

            foreach (VFImageLogo logo in FImageLogos)
            {
                if ((capture && logo.Capture) || (!capture && logo.Preview))
                {                    
                    propertySet.Add("image_logo_x_" + count, logo.X);
                    propertySet.Add("image_logo_y_" + count, logo.Y);
                    propertySet.Add("image_logo_width_" + count, logo.Width);
                    propertySet.Add("image_logo_height_" + count, logo.Height);
                    propertySet.Add("image_logo_buffer_" + count, logo.Buffer);

                    count++;
                }
            }
        }

        private void AddVideoEffect(bool capture, ref PropertySet propertySet, VFVideoEffect effect)
        {
            if ((capture && effect.Capture) || (!capture && effect.Preview))
            {
                // The key names carry no index, so each set holds exactly one effect. Adding a
                // second effect to the same PropertySet would throw on the duplicate key.
                propertySet.Add("video_effect_type", (int)effect.EffectType);
                propertySet.Add("video_effect_value", effect.Value);
            }
        }
        
        private async Task Video_Effects_Update_()
        {
            if (mediaCapture == null)
            {
                return;
            }

            // clear video preview
            await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);

            // clear video capture
            await mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);

            // A key that fails validation adds a red warning text logo to both preview and capture
            // before the logo property sets are built. This call appends to FTextLogos on every
            // update and nothing here removes it, so repeated updates without a clearing call add
            // one more copy each time.
            if (ChkStrStd(this.FLicenseKey) > 0)
	        {
                this.Video_Effects_Add_TextLogo(true, true, 50, 50, "Unregistered version!", "Arial", 40, Colors.Red);
	        }

            // add text logos
            var transformTextProperties_Output = new PropertySet();
            var transformTextProperties_Capture = new PropertySet();

            AddTextLogos(false, ref transformTextProperties_Output);
            AddTextLogos(true, ref transformTextProperties_Capture);

            // The count is non-zero whenever any text logo exists, because the total count is
            // added first. The effect is therefore registered even if no logo matched this stream.
            if (transformTextProperties_Output.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", transformTextProperties_Output);
            }

            if (transformTextProperties_Capture.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", transformTextProperties_Capture);
            }

            // add image logos
            var imageLogoProperties_Output = new PropertySet();
            var imageLogoProperties_Capture = new PropertySet();

            AddImageLogos(false, ref imageLogoProperties_Output);
            AddImageLogos(true, ref imageLogoProperties_Capture);

            if (imageLogoProperties_Output.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", imageLogoProperties_Output);
            }

            if (imageLogoProperties_Capture.Count > 0)
            {
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", imageLogoProperties_Capture);
            }


            // Each shader effect gets its own pair of property sets and its own effect instance,
            // because AddVideoEffect writes fixed key names that would collide if two effects
            // shared a set.
            foreach (VFVideoEffect item in FVideoEffects)
            {
                var transformProperties_Output = new PropertySet();
                var transformProperties_Capture = new PropertySet();

                AddVideoEffect(false, ref transformProperties_Output, item);
                AddVideoEffect(true, ref transformProperties_Capture, item);

                // add video effects
                if (transformProperties_Output.Count > 0)
                {
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_Shaders.Shaders", transformProperties_Output);
                }

                if (transformProperties_Capture.Count > 0)
                {
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_Shaders.Shaders", transformProperties_Capture);
                }
            }
        }

        public IAsyncAction Video_Effects_Update()
        {
            return Video_Effects_Update_().AsAsyncAction();
        }
        
        public void Video_Effects_Add_Simple(bool preview, bool capture, VideoEffectType effectType, double value)
        {
            VFVideoEffect element = new VFVideoEffect
            {
                Preview = preview,
                Capture = capture,
                EffectType = effectType,
                Value = value
            };

            FVideoEffects.Add(element);
        }

        private async Task Video_Effects_Add_ImageLogo_(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            // The image is decoded once, at the time it is added. Its buffer and size are stored
            // with the logo and passed to the effect on each update.
            var data = await ImageHelper.LoadImageToArray(folder, filename);

            VFImageLogo logo = new VFImageLogo
            {
                Preview = preview,
                Capture = capture,
                Buffer = data.Buffer,
                Width = data.Width,
                Height = data.Height,
                X = x,
                Y = y
            };

            FImageLogos.Add(logo);
        }

        public IAsyncAction Video_Effects_Add_ImageLogo(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            return Video_Effects_Add_ImageLogo_(preview, capture, folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// The basic overload marks the logo as having no extra DirectWrite settings, so the effect
        /// can ignore the style fields.
        /// </summary>
        public void Video_Effects_Add_TextLogo(bool preview, bool capture, int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            VFTextLogo logo = new VFTextLogo
                {
                    Preview = preview,
                    Capture = capture,
                    X = x,
                    Y = y,
                    Text = text,
                    FontFamily = fontFamily,
                    FontSize = fontSize,
                    FontColor = fontColor,
                    AdditionalParameters = false
                };

            FTextLogos.Add(logo);
        }

        /// <summary>
        /// Word wrapping is stored on the logo, but AddTextLogos does not pass it to the effect.
        /// </summary>
        public void Video_Effects_Add_TextLogo(bool preview, bool capture, int x, int y, string text, string fontFamily, int fontSize, Color fontColor, DWriteFontWeight fontWeight, DWriteFontStyle fontStyle, DWriteFontStretch fontStretch, DWriteTextAlignment textAlignment, DWriteParagraphAlignment paragraphAlignment, DWriteWordWrapping wordWrapping, DWriteReadingDirection readingDirection)
        {
            VFTextLogo logo = new VFTextLogo
            {
                Preview = preview,
                Capture = capture,
                X = x,
                Y = y,
                Text = text,
                FontFamily = fontFamily,
                FontSize = fontSize,
                FontColor = fontColor,
                AdditionalParameters = true,
                FontWeight = fontWeight,
                FontStyle =  fontStyle,
                FontStretch = fontStretch,
                WordWrapping = wordWrapping,
                TextAlignment = textAlignment,
                ParagraphAlignment = paragraphAlignment,
                ReadingDirection = readingDirection
            };

            FTextLogos.Add(logo);
        }
        #endregion

        #endregion
        #endregion
    }
}
