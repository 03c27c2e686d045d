/*
 * Wraps the Windows MediaCapture API to list cameras, microphones and audio outputs, open one
 * camera or microphone, show its preview in a CaptureElement, record to a StorageFile, and adjust
 * camera and microphone controls. The expected call order is Init, then setting the device and
 * encoding properties, then StartDevice, then StartPreview or StartCapture with their Stop
 * counterparts, and StopDevice last. Device names are kept in lists whose indices match the
 * enumerated DeviceInformationCollection objects, and a chosen name is turned back into a device
 * id by that index. Text logos, image logos and simple effects build up in lists and are pushed to
 * the preview and record streams as property sets by Video_Effects_Update, which also checks the
 * license key. Each public asynchronous method wraps a private Task method as a Windows Runtime
 * IAsyncAction or IAsyncOperation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Media;
using Windows.Media.Capture;
using Windows.Media.MediaProperties;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using VisioForge.MediaFramework.WinRT.Classes;
using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
using VisioForge.MediaFramework.WinRT.Types;

namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    /// <summary>
    /// Holds a single MediaCapture at a time in mediaCapture. Nearly every device method returns a
    /// neutral value or does nothing while it is null, so the object can be configured before
    /// StartDevice.
    /// </summary>
    internal sealed class CaptureEngine : IVideoCapture
    {
        /// <summary>
        /// Stored by SetLicenseKey and only read in Video_Effects_UpdateAsync, where
        /// GetLicenseStatus decides whether an extra text logo is added.
        /// </summary>
        private string license_key;

        /// <summary>
        /// Only VideoSource and AudioSource make StartDeviceAsync open a device. Any other value
        /// leaves mediaCapture untouched.
        /// </summary>
        public StreamSourceType Source { get; set; }

        /// <summary>
        /// Passed to EncodingProfileFactory.CreateProfile when recording starts, which picks the
        /// container and codecs from it.
        /// </summary>
        public OutputFormat Output_Format { get; set; }

        /// <summary>
        /// The file StartCaptureAsync records into. It must be set before StartCapture.
        /// </summary>
        public StorageFile Output_File { get; set; }

        /// <summary>
        /// A device name, not an id. It has to equal an entry of Video_CaptureDevices, because
        /// StartDeviceAsync and VideoCaptureDevicePropertiesAsync look it up with IndexOf.
        /// </summary>
        public string Video_CaptureDevice { get; set; }

        /// <summary>
        /// Compared as text with "Subtype WxH" strings, which are built the same way as the entries
        /// Video_CaptureDevice_Formats returns, so a value taken from that list will match.
        /// </summary>
        public string Video_CaptureDevice_Format { get; set; }

        public string Audio_OutputDevice { get; set; }

        /// <summary>
        /// A device name matched with IndexOf against Audio_CaptureDevices. It is needed when
        /// Audio_Record is true or audio formats are listed.
        /// </summary>
        public string Audio_CaptureDevice { get; set; }

        public string Audio_CaptureDevice_Format { get; set; }

        public VideoResolution Video_Encoding_Quality { get; set; }

        public VideoQuality Audio_Encoding_Quality { get; set; }

        /// <summary>
        /// The frame rate is the numerator divided by the denominator. The defaults 25 and 1 give
        /// 25 frames per second.
        /// </summary>
        public uint Video_Encoding_FrameRate_Numerator { get; set; }

        public uint Video_Encoding_FrameRate_Denominator { get; set; }

        public uint Video_Encoding_Width { get; set; }

        public uint Video_Encoding_Height { get; set; }

        public uint Video_Encoding_Bitrate { get; set; }

        /// <summary>
        /// Passed as the pixel aspect numerator, with AspectRatioY as the denominator. The defaults
        /// 1 and 1 mean square pixels.
        /// </summary>
        public uint Video_Encoding_AspectRatioX { get; set; }

        public uint Video_Encoding_AspectRatioY { get; set; }

        public uint Audio_Encoding_Bitrate { get; set; }

        public uint Audio_Encoding_Channels { get; set; }

        public uint Audio_Encoding_SampleRate { get; set; }

        public uint Audio_Encoding_BPS { get; set; }

        /// <summary>
        /// When true, StartDeviceAsync also binds the microphone named by Audio_CaptureDevice to
        /// the capture session.
        /// </summary>
        public bool Audio_Record { get; set; }

        public event EventHandler<ErrorsEventArgs> OnError;

        public bool Debug_Mode { get; set; }

        /// <summary>
        /// Routes both diagnostics and errors through OnError. Debug-level messages are dropped
        /// unless Debug_Mode is set, while other levels always go out. Nothing is reported when no
        /// handler is attached.
        /// </summary>
        private void DebugWrite(DebugLevel type, string message)
        {
            if ((type == DebugLevel.Debug) && (!Debug_Mode))
                return;

            if ((OnError != null))
                OnError(this, new ErrorsEventArgs(type, message));
        }

        /// <summary>
        /// Created by StartDeviceAsync and released by StopDevice. Most other methods check it for
        /// null before use.
        /// </summary>
        private MediaCapture mediaCapture;
        /// <summary>
        /// Filled by FindDevices. Entry i is the device whose name is videoCaptureDevices[i]. It
        /// stays null until Init runs, so name lookups before Init throw.
        /// </summary>
        private DeviceInformationCollection captureDevices = null;
        private DeviceInformationCollection renderDevices = null;
        private DeviceInformationCollection audioCaptureDevices = null;

        /// <summary>
        /// The name lists are filled in the same loop as their DeviceInformationCollection, which
        /// keeps the indices aligned. With two devices of the same name, IndexOf always resolves to
        /// the first.
        /// </summary>
        private List<string> videoCaptureDevices;
        private List<string> audioCaptureDeviceNames;
        private List<string> audioRenderDevices;

        // videoCaptureDevices
        public System.Collections.Generic.IEnumerable<string> Video_CaptureDevices
        {
            get
            {
                return videoCaptureDevices;
            }
        }

        // audioCaptureDeviceNames
        public System.Collections.Generic.IEnumerable<string> Audio_CaptureDevices
        {
            get
            {
                return audioCaptureDeviceNames;
            }
        }

        // audioRenderDevices
        public System.Collections.Generic.IEnumerable<string> Audio_OutputDevices
        {
            get
            {
                return audioRenderDevices;
            }
        }

        /// <summary>
        /// Creates the lists up front so the effect methods and getters never see null, and sets
        /// default encoding values: 1280x720 at 25/1 fps and 2,000,000 bps video, with 44,100 Hz, 2
        /// channels, 16 bits and 128,000 bps audio.
        /// </summary>
        public CaptureEngine()
        {
            this.videoCaptureDevices = new List<string>();
            this.audioCaptureDeviceNames = new List<string>();
            this.audioRenderDevices = new List<string>();
            this.textLogos = new List<RenderSettings>();
            this.videoEffects = new List<CaptureOptions>();
            this.imageLogos = new List<ImageLogo>();

            Video_Encoding_FrameRate_Numerator = 25;
            Video_Encoding_FrameRate_Denominator = 1;
            Video_Encoding_AspectRatioX = 1;
            Video_Encoding_AspectRatioY = 1;
            Video_Encoding_Bitrate = 2000000;
            Video_Encoding_Quality = VideoResolution.HD720p; // default
            Video_Encoding_Width = 1280;
            Video_Encoding_Height = 720;
            Audio_Encoding_Bitrate = 128000;
            Audio_Encoding_Quality = VideoQuality.High; // default
            Audio_Encoding_Channels = 2;
            Audio_Encoding_SampleRate = 44100;
            Audio_Encoding_BPS = 16;
        }

        public void SetLicenseKey(string license)
        {
            license_key = license;
        }

        #region Camera control
        /// <summary>
        /// Maps a CameraProperty value to the matching control on the device controller. Values
        /// outside the listed cases return null, which every caller treats as "do nothing".
        /// </summary>
        private Windows.Media.Devices.MediaDeviceControl CameraControl_Get(CameraProperty option)
        {
            Windows.Media.Devices.VideoDeviceController controller = this.mediaCapture.VideoDeviceController;

            switch (option)
            {
                case CameraProperty.Brightness:
                    return controller.Brightness;
                case CameraProperty.Hue:
                    return controller.Hue;
                case CameraProperty.Exposure:
                    return controller.Exposure;
                case CameraProperty.Contrast:
                    return controller.Contrast;
                case CameraProperty.Focus:
                    return controller.Focus;
                case CameraProperty.BacklightCompensation:
                    return controller.BacklightCompensation;
                case CameraProperty.Pan:
                    return controller.Pan;
                case CameraProperty.Tilt:
                    return controller.Tilt;
                case CameraProperty.Zoom:
                    return controller.Zoom;
                case CameraProperty.WhiteBalance:
                    return controller.WhiteBalance;
                case CameraProperty.Roll:
                    return controller.Roll;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when no device is open or the property has no control, so callers need to
        /// check for null before reading the capability ranges.
        /// </summary>
        public Windows.Media.Devices.MediaDeviceControlCapabilities CameraControl_GetCapabilities(CameraProperty option)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
                return null;

            Windows.Media.Devices.MediaDeviceControl control = CameraControl_Get(option);
            if (control == null)
                return null;

            return control.Capabilities;
        }

        /// <summary>
        /// Both the auto flag and the value come from the Try methods of the control. When no
        /// device is open or the property is unknown, auto is false and the result is 0.
        /// </summary>
        public double CameraControl_GetValue(CameraProperty option, out bool auto)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
            {
                auto = false;
                return 0;
            }

            Windows.Media.Devices.MediaDeviceControl control = CameraControl_Get(option);
            if (control == null)
            {
                auto = false;
                return 0;
            }

            double value;
            control.TryGetAuto(out auto);
            control.TryGetValue(out value);
            return value;
        }

        /// <summary>
        /// Sets auto mode before the value. Both calls are Try calls whose results are not
        /// returned, so a value the device rejects is dropped without notice.
        /// </summary>
        public void CameraControl_SetValue(CameraProperty option, bool auto, double value)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
                return;

            Windows.Media.Devices.MediaDeviceControl control = CameraControl_Get(option);
            if (control == null)
                return;

            control.TrySetAuto(auto);
            control.TrySetValue(value);
        }

        /// <summary>
        /// Returns Disabled when no device is open. Otherwise it returns what
        /// TryGetPowerlineFrequency wrote to the out variable.
        /// </summary>
        public PowerlineFrequency CameraControl_PowerlineFrequency_Get()
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
                return PowerlineFrequency.Disabled;

            PowerlineFrequency frequency;
            this.mediaCapture.VideoDeviceController.TryGetPowerlineFrequency(out frequency);
            return frequency;
        }

        /// <summary>
        /// Returns false when no device is open. Otherwise it returns the device controller's own
        /// success result.
        /// </summary>
        public bool CameraControl_PowerlineFrequency_Set(PowerlineFrequency frequency)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
                return false;

            return this.mediaCapture.VideoDeviceController.TrySetPowerlineFrequency(frequency);
        }
        #endregion

        #region License
        /// <summary>
        /// Derives one byte from value. shift is reduced modulo 25 and shift2 modulo 3. When the
        /// reduced shift is even, the mask is ORed into value shifted by shift2, and when it is
        /// odd, the mask is ANDed into it. Either way the result is XORed with the byte at value
        /// shifted by shift, and the cast keeps the low 8 bits. For example, arguments 1 and 75
        /// reduce to shift 1 and shift2 0, which takes the AND branch.
        /// </summary>
        private static byte HexFunc(long value, byte shift, byte shift2, byte mask)
        {
            try
            {
                shift = (byte)(shift % 25);
                shift2 %= 3;

                if (shift % 2 == 0)
                    return (byte)(((value >> shift) & 0xFF) ^ ((value >> shift2) | mask));
                return (byte)(((value >> shift) & 0xFF) ^ ((value >> shift2) & mask));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs two folded sums over the low byte of each character. b adds the character and c
        /// adds the new b, and each drops by 255 when it passes 255. The result is c as the high
        /// byte and b as the low byte, written as four uppercase hex digits. For "A" (65), b
        /// becomes 240 and c becomes 326, which folds to 71, giving 0x47F0, or "47F0".
        /// </summary>
        private static string GetChecksum(string key)
        {
            try
            {
                ushort c = 86;
                ushort b = 175;

                for (int i = 0; i < key.Length; ++i)
                {
                    b += (byte)key[i];
                    if (b > 255) b -= 255;

                    c += b;
                    if (c > 255) c -= 255;
                }

                ushort z = (ushort)((c << 8) + b);
                return z.ToString("x4").ToUpperInvariant();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// After removing dashes and upper-casing, the key must be exactly 24 characters. Its last
        /// four characters must equal GetChecksum of the first twenty. Any exception gives false.
        /// </summary>
        private static bool CheckKey(string lic)
        {
            try
            {
                string key = lic.Replace("-", string.Empty).ToUpper();

                if (key.Length != 24)
                    return false;

                string checksum = key.Substring(20, 4);

                key = key.Remove(20, 4);

                return (checksum == GetChecksum(key));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 1 when the checksum test fails or an exception occurs, 3 when the checksum
        /// passes but a later field check fails, and 0 only when every check passes. Callers treat
        /// any value above 0 as unlicensed.
        /// </summary>
        private static int GetLicenseStatus(string lic)
        {
            int result;

            try
            {
                result = 1;

                if (!CheckKey(lic))
                    return result;

                string licnf = lic.Replace("-", string.Empty).ToUpper();

                result = 3;

                long num;

                try
                {
                    // The first eight characters are parsed as hexadecimal. A non-hex character
                    // makes Convert throw, and that case returns 3.
                    num = Convert.ToInt32("0x" + licnf.Substring(0, 8), 16);
                }
                catch
                {
                    return result;
                }

                // Each two-character field at offsets 10, 12, 16 and 18 has to equal the uppercase
                // hex form of a HexFunc byte derived from the parsed number. The first mismatch
                // returns 3.
                string key = licnf.Substring(10, 2);

                byte check = HexFunc(num, 1, 75, 71);
                if (key != check.ToString("X2"))
                    return result;

                key = licnf.Substring(12, 2);

                check = HexFunc(num, 71, 22, 11);
                if (key != check.ToString("X2"))
                    return result;

                key = licnf.Substring(16, 2);

                check = HexFunc(num, 173, 14, 10);
                if (key != check.ToString("X2").ToUpper())
                    return result;

                key = licnf.Substring(18, 2);

                check = HexFunc(num, 79, 111, 217);
                if (key != check.ToString("X2").ToUpper())
                    return result;

                result = 0;
            }
            catch
            {
                result = 1;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Rebuilds the name list from scratch, so a second Init does not duplicate entries. It
        /// returns true even when enumeration throws, because the exception is reported through
        /// DebugWrite and the collection is left null.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> FindDevices()
        {
            try
            {
                captureDevices = null;
                videoCaptureDevices.Clear();

                captureDevices = await DeviceInformation.FindAllAsync(DeviceClass.VideoCapture);
                if (captureDevices == null || captureDevices.Count == 0)
                    DebugWrite(DebugLevel.Debug, "No video capture devices found.");
                else
                {
                    for (int i = 0; i < captureDevices.Count; i++)
                    {
                        var captureDevice = captureDevices.ElementAt(i);

                        videoCaptureDevices.Add(captureDevice.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugWrite(DebugLevel.Error, ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Same pattern as FindDevices, applied to audio render devices and audioRenderDevices.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> FindRenderDevices()
        {
            try
            {
                renderDevices = null;
                audioRenderDevices.Clear();

                renderDevices = await DeviceInformation.FindAllAsync(DeviceClass.AudioRender);
                if (renderDevices == null || renderDevices.Count == 0)
                    DebugWrite(DebugLevel.Debug, "No audio render devices found.");
                else
                {
                    for (int i = 0; i < renderDevices.Count; i++)
                    {
                        var captureDevice = renderDevices.ElementAt(i);

                        audioRenderDevices.Add(captureDevice.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugWrite(DebugLevel.Error, ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Same pattern as FindDevices, applied to audio capture devices, whose names feed the
        /// Audio_CaptureDevice lookup.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> FindAudioDevices()
        {
            try
            {
                audioCaptureDevices = null;
                audioCaptureDeviceNames.Clear();

                audioCaptureDevices = await DeviceInformation.FindAllAsync(DeviceClass.AudioCapture);
                if (audioCaptureDevices == null || audioCaptureDevices.Count == 0)
                    DebugWrite(DebugLevel.Debug, "No audio capture devices found.");
                else
                {
                    for (int i = 0; i < audioCaptureDevices.Count; i++)
                    {
                        var captureDevice = audioCaptureDevices.ElementAt(i);

                        audioCaptureDeviceNames.Add(captureDevice.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugWrite(DebugLevel.Error, ex.Message);
            }

            return true;
        }

        public IAsyncOperation<bool> Init()
        {
            return InitAsync().AsAsyncOperation();
        }

        /// <summary>
        /// Enumerates cameras, then microphones, then outputs, one after another. Because
        /// &amp;&amp; short-circuits, a false result would skip the later searches. Each search
        /// currently returns true, so all three run.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> InitAsync()
        {
            bool result = await FindDevices();
            result = result && await FindAudioDevices();
            result = result && await FindRenderDevices();

            return result;
        }

        /// <summary>
        /// Each entry is "Subtype WxH", the same text SetVideoCaptureFormatAsync compares with
        /// Video_CaptureDevice_Format. The list is empty when no video device name is set.
        /// </summary>
        private async System.Threading.Tasks.Task<IEnumerable<string>> GetVideoCaptureDeviceFormatsAsync()
        {
            List<string> ret = new List<string>();

            List<VideoEncodingProperties> videoCaptureDeviceProperties = await VideoCaptureDevicePropertiesAsync();
            foreach (VideoEncodingProperties props in videoCaptureDeviceProperties)
            {
                ret.Add(props.Subtype + " " + props.Width + "x" + props.Height);
            }

            return ret;
        }

        public IAsyncOperation<IEnumerable<string>> Video_CaptureDevice_Formats()
        {
            return GetVideoCaptureDeviceFormatsAsync().AsAsyncOperation();
        }

        /// <summary>
        /// Each entry reads "Subtype rate Hz n ch bits bps". The list is empty when
        /// Audio_CaptureDevice is empty.
        /// </summary>
        private async System.Threading.Tasks.Task<IEnumerable<string>> GetAudioCaptureDeviceFormatsAsync()
        {
            List<string> ret = new List<string>();

            List<AudioEncodingProperties> audioCaptureDeviceProperties = await AudioCaptureDevicePropertiesAsync();
            foreach (AudioEncodingProperties props in audioCaptureDeviceProperties)
            {
                ret.Add(props.Subtype + " " + props.SampleRate + " Hz " + props.ChannelCount + " ch " + props.BitsPerSample + " bps");
            }

            return ret;
        }

        public IAsyncOperation<IEnumerable<string>> Audio_CaptureDevice_Formats()
        {
            return GetAudioCaptureDeviceFormatsAsync().AsAsyncOperation();
        }

        /// <summary>
        /// Builds a new MediaCapture for the selected source. The camera id comes from the name's
        /// index in videoCaptureDevices. An unknown name gives IndexOf -1, and ElementAt then
        /// throws. Audio-only mode is set only for AudioSource.
        /// </summary>
        private async System.Threading.Tasks.Task StartDeviceAsync()
        {
            if ((this.Source == StreamSourceType.VideoSource) || (this.Source == StreamSourceType.AudioSource))
            {
                this.mediaCapture = new MediaCapture();

                var settings = new MediaCaptureInitializationSettings();

                if (this.Source == StreamSourceType.VideoSource)
                {
                    var captureDevice = captureDevices.ElementAt(videoCaptureDevices.IndexOf(this.Video_CaptureDevice));
                    settings.VideoDeviceId = captureDevice.Id;
                }
                else
                {
                    settings.StreamingCaptureMode = StreamingCaptureMode.Audio;
                }

                // A microphone is bound only when Audio_Record is true. For an audio source with
                // Audio_Record false, no audio device id is set.
                if (this.Audio_Record)
                {
                    var audioCaptureDevice = audioCaptureDevices.ElementAt(audioCaptureDeviceNames.IndexOf(this.Audio_CaptureDevice));
                    settings.AudioDeviceId = audioCaptureDevice.Id;
                }

                // The stream format can only be applied after InitializeAsync, because the device
                // controller and its format list are not ready before that.
                await mediaCapture.InitializeAsync(settings);

                if (this.Source == StreamSourceType.VideoSource)
                {
                    await SetVideoCaptureFormatAsync();
                }
            }
        }

        public IAsyncAction StartDevice()
        {
            return StartDeviceAsync().AsAsyncAction();
        }

        /// <summary>
        /// Disposes the capture object, which releases the devices, and drops the reference. It
        /// does not stop preview or recording first, so those should be stopped before this is
        /// called.
        /// </summary>
        public void StopDevice()
        {
            this.mediaCapture?.Dispose();
            this.mediaCapture = null;
        }

        /// <summary>
        /// Needs StartDevice to have completed. The element is bound to the capture object before
        /// preview starts so frames have somewhere to render.
        /// </summary>
        private async System.Threading.Tasks.Task StartPreviewAsync(CaptureElement screen)
        {
            screen.Source = mediaCapture;
            await mediaCapture.StartPreviewAsync();
        }

        public IAsyncAction StartPreview(CaptureElement screen)
        {
            return StartPreviewAsync(screen).AsAsyncAction();
        }

        /// <summary>
        /// Preview is stopped before the element is detached from the capture object.
        /// </summary>
        private async System.Threading.Tasks.Task StopPreviewAsync(CaptureElement screen)
        {
            await mediaCapture.StopPreviewAsync();
            screen.Source = null;
        }

        public IAsyncAction StopPreview(CaptureElement screen)
        {
            return StopPreviewAsync(screen).AsAsyncAction();
        }

        /// <summary>
        /// The profile is built from the current property values at the moment of the call, so
        /// changes made after this do not affect a recording in progress. The method returns true
        /// once recording has started.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> StartCaptureAsync()
        {
            MediaEncodingProfile mep;

            EncodingSettings videoSettings = new EncodingSettings()
            {
                Quality = this.Video_Encoding_Quality,
                Bitrate = this.Video_Encoding_Bitrate,
                FrameRateNumerator = this.Video_Encoding_FrameRate_Numerator,
                FrameRateDenominator = this.Video_Encoding_FrameRate_Denominator,
                Width = this.Video_Encoding_Width,
                Height = this.Video_Encoding_Height,
                PixelAspectNumerator = this.Video_Encoding_AspectRatioX,
                PixelAspectDenominator = this.Video_Encoding_AspectRatioY
            };

            AudioEncodingOptions audioSettings = new AudioEncodingOptions()
            {
                Quality = this.Audio_Encoding_Quality,
                Bitrate = this.Audio_Encoding_Bitrate,
                BitsPerSample = this.Audio_Encoding_BPS,
                ChannelCount = this.Audio_Encoding_Channels,
                SampleRate = this.Audio_Encoding_SampleRate
            };

            // OnError is handed to the factory so that problems while building the profile reach
            // the same handlers as DebugWrite.
            mep = EncodingProfileFactory.CreateProfile(this.Output_Format, videoSettings, audioSettings, OnError);

            // Requires an open device and Output_File. Any failure from the device surfaces as an
            // exception from the awaited task, not as a false result.
            await this.mediaCapture.StartRecordToStorageFileAsync(mep, this.Output_File);


            return true;
        }

        public IAsyncOperation<bool> StartCapture()
        {
            return StartCaptureAsync().AsAsyncOperation<bool>();
        }

        /// <summary>
        /// Ends the recording started by StartCaptureAsync. The device stays open.
        /// </summary>
        private async System.Threading.Tasks.Task StopCaptureAsync()
        {
            await this.mediaCapture.StopRecordAsync();
        }

        public IAsyncAction StopCapture()
        {
            return StopCaptureAsync().AsAsyncAction();
        }

        /// <summary>
        /// Mute is applied before the volume. Nothing happens when no device is open or it has no
        /// audio controller.
        /// </summary>
        public void Audio_CaptureDevice_Volume_Set(float volumePercent, bool mute)
        {
            if (this.mediaCapture == null || this.mediaCapture.AudioDeviceController == null)
                return;

            this.mediaCapture.AudioDeviceController.Muted = mute;
            this.mediaCapture.AudioDeviceController.VolumePercent = volumePercent;
        }

        /// <summary>
        /// Returns 0 and mute false when no device is open. Otherwise it reads both values from the
        /// audio controller.
        /// </summary>
        public float Audio_CaptureDevice_Volume_Get(out bool mute)
        {
            if (this.mediaCapture == null || this.mediaCapture.AudioDeviceController == null)
            {
                mute = false;
                return 0;
            }

            mute = this.mediaCapture.AudioDeviceController.Muted;
            return this.mediaCapture.AudioDeviceController.VolumePercent;
        }

        /// <summary>
        /// test method.
        /// </summary>
        private async System.Threading.Tasks.Task TestAsync()
        {
        }

        public IAsyncAction Test()
        {
            return TestAsync().AsAsyncAction();
        }


        #region Video

        /// <summary>
        /// Sets the narrowest supported video stream format that matches the filter
        /// </summary>
        private async System.Threading.Tasks.Task<IMediaEncodingProperties> SetMediaStreamPropertiesAsync(MediaStreamType mediaStreamType, Func<IMediaEncodingProperties, bool> filterSettings)
        {
            IMediaEncodingProperties props = null;

            // Only VideoPreview and VideoRecord are accepted. The sort below casts each entry to
            // VideoEncodingProperties, which audio and photo entries are not.
            if ((mediaStreamType == MediaStreamType.Audio) || (mediaStreamType == MediaStreamType.Photo))
            {
                throw new ArgumentException("mediaStreamType value of MediaStreamType.Audio or MediaStreamType.Photo is not supported", "mediaStreamType");
            }

            if (filterSettings == null)
            {
                throw new ArgumentNullException("filterSettings");
            }

            IReadOnlyList<IMediaEncodingProperties> availableMediaTypes = this.mediaCapture.VideoDeviceController.GetAvailableMediaStreamProperties(mediaStreamType);

            IEnumerable<IMediaEncodingProperties> filteredMediaTypes = availableMediaTypes.Where(filterSettings);
            var result = filteredMediaTypes.ToArray();

            // Sorts by ascending width so result[0] is the narrowest match. With no matches the
            // device format is left as it is and null is returned.
            Array.Sort(result, (x, y) => (int)((x as VideoEncodingProperties).Width - (y as VideoEncodingProperties).Width));

            if (result.Length > 0)
            {
                props = result[0];
                await mediaCapture.VideoDeviceController.SetMediaStreamPropertiesAsync(mediaStreamType, result[0]);
            }

            return props;
        }

        /// <summary>
        /// Lists the camera's preview formats. When a device is already open it reads from that
        /// device rather than from Video_CaptureDevice. Otherwise it opens the named camera briefly
        /// in video-only mode.
        /// </summary>
        private async System.Threading.Tasks.Task<List<VideoEncodingProperties>> VideoCaptureDevicePropertiesAsync()
        {
            List<VideoEncodingProperties> ret = new List<VideoEncodingProperties>();
            
            if (string.IsNullOrEmpty(this.Video_CaptureDevice))
                return ret;

            MediaCapture mediaCaptureTemp;
            if (this.mediaCapture != null)
                mediaCaptureTemp = this.mediaCapture;
            else
            {
                mediaCaptureTemp = new MediaCapture();

                var settings = new MediaCaptureInitializationSettings();

                var captureDevice = captureDevices.ElementAt(videoCaptureDevices.IndexOf(this.Video_CaptureDevice));
                settings.VideoDeviceId = captureDevice.Id;
                settings.StreamingCaptureMode = StreamingCaptureMode.Video;

                await mediaCaptureTemp.InitializeAsync(settings);
            }

            IReadOnlyList<IMediaEncodingProperties> videoMediaTypes = mediaCaptureTemp.VideoDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.VideoPreview);

            foreach (IMediaEncodingProperties item in videoMediaTypes)
            {
                // The direct cast throws InvalidCastException if the preview list ever holds a
                // non-video entry.
                VideoEncodingProperties vp = (VideoEncodingProperties)item;

                ret.Add(vp);
            }

            // A temporary capture object is disposed so that it does not keep the device open.
            if (mediaCaptureTemp != this.mediaCapture)
                mediaCaptureTemp.Dispose();

            mediaCaptureTemp = null;

            return ret;
        }
        #endregion

        #region Audio
        /// <summary>
        /// Mirrors VideoCaptureDevicePropertiesAsync for audio. It reuses the open capture object
        /// when there is one, or else opens the named microphone in audio-only mode just long
        /// enough to read its formats.
        /// </summary>
        private async System.Threading.Tasks.Task<List<AudioEncodingProperties>> AudioCaptureDevicePropertiesAsync()
        {
            List<AudioEncodingProperties> ret = new List<AudioEncodingProperties>();

            if (string.IsNullOrEmpty(this.Audio_CaptureDevice))
                return ret;

            MediaCapture mediaCaptureTemp;
            if (this.mediaCapture != null)
                mediaCaptureTemp = this.mediaCapture;
            else
            {
                mediaCaptureTemp = new MediaCapture();

                var settings = new MediaCaptureInitializationSettings();

                var captureDevice = audioCaptureDevices.ElementAt(audioCaptureDeviceNames.IndexOf(this.Audio_CaptureDevice));
                settings.AudioDeviceId = captureDevice.Id;
                settings.StreamingCaptureMode = StreamingCaptureMode.Audio;

                await mediaCaptureTemp.InitializeAsync(settings);
            }

            IReadOnlyList<IMediaEncodingProperties> audioMediaTypes = mediaCaptureTemp.AudioDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.Audio);

            foreach (IMediaEncodingProperties item in audioMediaTypes)
            {
                AudioEncodingProperties vp = (AudioEncodingProperties)item;

                ret.Add(vp);
            }

            // A temporary capture object is disposed so that it does not keep the device open.
            if (mediaCaptureTemp != this.mediaCapture)
                mediaCaptureTemp.Dispose();

            mediaCaptureTemp = null;

            return ret;
        }
        #endregion

        #region Video
        /// <summary>
        /// Turns the Video_CaptureDevice_Format text back into subtype, width and height, then
        /// applies the narrowest preview format that matches all three. If the text matches
        /// nothing, the filter looks for width and height 0, and SetMediaStreamPropertiesAsync
        /// changes the stream only if some entry has that size.
        /// </summary>
        private async System.Threading.Tasks.Task SetVideoCaptureFormatAsync()
        {
            string cmpName;
            string formatSubtype = string.Empty;
            uint formatWidth = 0;
            uint formatHeight = 0;

            // Called from StartDeviceAsync after initialization, so mediaCapture is already set
            // and this reads from the open device instead of opening a second one.
            List <VideoEncodingProperties> videoCaptureDeviceProperties = await VideoCaptureDevicePropertiesAsync();

            foreach (VideoEncodingProperties props in videoCaptureDeviceProperties)
            {
                cmpName = props.Subtype + " " + props.Width + "x" + props.Height;

                // The first format whose text matches wins, and break stops further overwrites.
                if (cmpName == Video_CaptureDevice_Format)
                {
                    formatSubtype = props.Subtype;
                    formatWidth = props.Width;
                    formatHeight = props.Height;
                    break;
                }
            }

            await this.SetMediaStreamPropertiesAsync(MediaStreamType.VideoPreview, (item) =>
            {
                VideoEncodingProperties vp = item as VideoEncodingProperties;

                if (vp != null && vp.Width == formatWidth && vp.Height == formatHeight && vp.Subtype == formatSubtype)
                {
                    return true;
                }

                return false;
            });
        }
        #endregion

        #region Video Effects
        private List<RenderSettings> textLogos;
        private List<ImageLogo> imageLogos;
        private List<CaptureOptions> videoEffects;

        /// <summary>
        /// Packs the color as 0xAARRGGBB for the effect's integer property. For example, opaque red
        /// (A 255, R 255, G 0, B 0) becomes 0xFFFF0000.
        /// </summary>
        private uint ARGBToUInt32(Windows.UI.Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | ((uint)color.B << 0);
        }

        /// <summary>
        /// Writes every selected text logo into one property set, which a single effect instance
        /// reads. The set is left empty when the list is empty or no logo is selected for this
        /// stream, and callers skip empty sets.
        /// </summary>
        private void Video_Effects_TextLogo_AddToProperties(bool preview, ref Windows.Foundation.Collections.PropertySet properties)
        {
            if (this.textLogos.Count == 0)
                return;

            // Each enabled logo's keys end with its index n. n counts only the logos written, so
            // the indices stay contiguous from 0, and n is written as the count after the loop.
            int n = 0;
            foreach (RenderSettings item in this.textLogos)
            {
                // The preview set includes logos flagged Preview, and the record set includes
                // those flagged Capture.
                if (preview && !item.Preview)
                    continue;

                if (!preview && !item.Capture)
                    continue;

                properties.Add("text_logo_text_" + n, item.Text);
                properties.Add("text_logo_font_family_" + n, item.FontFamily);
                properties.Add("text_logo_font_size_" + n, item.FontSize);

                // Colors are passed as packed integers, not as Color structs.
                properties.Add("text_logo_font_color_" + n, ARGBToUInt32(item.FontColor));

                properties.Add("text_logo_x_" + n, item.X);
                properties.Add("text_logo_y_" + n, item.Y);


                // Passed as 1 or 0, not as a bool. A value of 1 means the font enum fields below
                // were set by the longer overload.
                if (item.AdditionalParameters)
                    properties.Add("text_logo_additional_" + n, 1);
                else
                    properties.Add("text_logo_additional_" + n, 0);


                // The font, paragraph, reading and wrapping enums are written as ints for every
                // logo, even when text_logo_additional is 0.
                properties.Add("text_logo_font_weight_" + n, (int)item.FontWeight);
                properties.Add("text_logo_font_stretch_" + n, (int)item.FontStretch);
                properties.Add("text_logo_font_style_" + n, (int)item.FontStyle);
                properties.Add("text_logo_pa_" + n, (int)item.ParagraphAlignment);
                properties.Add("text_logo_rd_" + n, (int)item.ReadingDirection);
                properties.Add("text_logo_ta_" + n, (int)item.TextAlignment);
                properties.Add("text_logo_ww_" + n, (int)item.WordWrapping);
                
                n++;
            }

            // Written even when n is 0. A list whose logos all skip this stream therefore yields a
            // set holding only this key, and that set still counts as non-empty.
            properties.Add("text_logos_count", n);
        }

        /// <summary>
        /// Builds one property set for all selected image logos, keyed by index like the text
        /// logos, with the loaded pixel buffer and its size.
        /// </summary>
        private void Video_Effects_ImageLogo_AddToProperties(bool preview, ref Windows.Foundation.Collections.PropertySet properties)
        {
            if (this.imageLogos.Count == 0)
                return;

            // As with text logos, n counts only the logos written and is the count.
            int n = 0;
            foreach (ImageLogo item in this.imageLogos)
            {
                // For preview, the Preview flag selects the logo. For record, Capture does.
                if (preview && !item.Preview)
                    continue;

                if (!preview && !item.Capture)
                    continue;

                properties.Add("image_logo_x_" + n, item.X);
                properties.Add("image_logo_y_" + n, item.Y);
                properties.Add("image_logo_width_" + n, item.Width);
                properties.Add("image_logo_height_" + n, item.Height);

                properties.Add("image_logo_buffer_" + n, item.Buffer);

                n++;
            }

            // As with text logos, a count of 0 is still written when every logo was skipped, which
            // makes the set non-empty.
            properties.Add("image_logos_count", n);
        }

        /// <summary>
        /// Puts one effect's type, as an int, and its value into the given set. Each simple effect
        /// gets its own set and effect instance, because the keys carry no index.
        /// </summary>
        private void Video_Effects_Simple_AddToProperties(bool preview, ref Windows.Foundation.Collections.PropertySet properties, CaptureOptions item)
        {
            // For preview, Preview selects the effect. For record, Capture does. Both flags are
            // set in Video_Effects_Add_Simple.
            if (preview && !item.Preview)
                return;

            if (!preview && !item.Capture)
                return;

            properties.Add("video_effect_type", (int)item.EffectType);
            properties.Add("video_effect_value", item.Value);
        }

        /// <summary>
        /// Empties all three lists, then removes effects from both video streams if a device is
        /// open. Logos and effects added afterwards apply only on the next Video_Effects_Update.
        /// </summary>
        private async System.Threading.Tasks.Task ClearEffectsAll()
        {
            if (this.textLogos != null)
                this.textLogos.Clear();

            if (this.videoEffects != null)
                this.videoEffects.Clear();

            if (this.imageLogos != null)
                this.imageLogos.Clear();

            if (this.mediaCapture != null)
                await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);
                
            if (this.mediaCapture != null)
                await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);
        }

        public IAsyncAction Video_Effects_Clear()
        {
            return ClearEffectsAll().AsAsyncAction();
        }

        /// <summary>
        /// Rebuilds every effect from the current lists. Both streams are cleared first, then text
        /// logos, image logos and simple effects are added in that order, each stream getting its
        /// own set. It does nothing without an open device.
        /// </summary>
        private async System.Threading.Tasks.Task Video_Effects_UpdateAsync()
        {
            if (this.mediaCapture == null)
                return;

            await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);

            await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);

            // When the license status is not 0, a red text logo is appended to textLogos for both
            // preview and record before the property sets are built, so it is drawn like any other
            // text logo.
            if (GetLicenseStatus(license_key) > 0)
            {
                // text logo addition for unregistered version
                this.Video_Effects_Add_TextLogo(true, true, 50, 50,
                        "Unregistered version!",
                        "Arial", 40,
                        Colors.Red);
            }


            Windows.Foundation.Collections.PropertySet properties_preview_text = new Windows.Foundation.Collections.PropertySet();
            Windows.Foundation.Collections.PropertySet properties_capture_text = new Windows.Foundation.Collections.PropertySet();

            Video_Effects_TextLogo_AddToProperties(true, ref properties_preview_text);
            Video_Effects_TextLogo_AddToProperties(false, ref properties_capture_text);

            // The effect is added only when its set has entries, so a stream with nothing selected
            // gets no text effect instance.
            if (properties_preview_text.Count > 0)
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", properties_preview_text);

            if (properties_capture_text.Count > 0)
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", properties_capture_text);


            Windows.Foundation.Collections.PropertySet properties_preview_image = new Windows.Foundation.Collections.PropertySet();
            Windows.Foundation.Collections.PropertySet properties_capture_image = new Windows.Foundation.Collections.PropertySet();

            Video_Effects_ImageLogo_AddToProperties(true, ref properties_preview_image);
            Video_Effects_ImageLogo_AddToProperties(false, ref properties_capture_image);

            if (properties_preview_image.Count > 0)
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_VideoEffects.VideoEffects", properties_preview_image);

            if (properties_capture_image.Count > 0)
                await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_VideoEffects.VideoEffects", properties_capture_image);


            // One shader effect per list entry, added in list order. The order of
            // Video_Effects_Add_Simple calls therefore sets the order in which the effects are
            // applied.
            foreach (CaptureOptions item in videoEffects)
            {
                Windows.Foundation.Collections.PropertySet properties_preview = new Windows.Foundation.Collections.PropertySet();
                Windows.Foundation.Collections.PropertySet properties_capture = new Windows.Foundation.Collections.PropertySet();

                Video_Effects_Simple_AddToProperties(true, ref properties_preview, item);
                Video_Effects_Simple_AddToProperties(false, ref properties_capture, item);

                if (properties_preview.Count > 0)
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoPreview, "VisioForge_Shaders.Shaders", properties_preview);

                if (properties_capture.Count > 0)
                    await mediaCapture.AddEffectAsync(MediaStreamType.VideoRecord, "VisioForge_Shaders.Shaders", properties_capture);
            }
        }

        public IAsyncAction Video_Effects_Update()
        {
            return Video_Effects_UpdateAsync().AsAsyncAction();
        }

        /// <summary>
        /// Loads the image through ImageLoader and stores its buffer and size. The logo appears
        /// only after the next Video_Effects_Update.
        /// </summary>
        private async System.Threading.Tasks.Task Video_Effects_Add_ImageLogoAsync(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            ImageFrame logoData = await ImageLoader.LoadFrameAsync(folder, filename);

            ImageLogo item = new ImageLogo()
            {
                Preview = preview,
                Capture = capture,
                Buffer = logoData.Buffer,
                Width = logoData.Width,
                Height = logoData.Height,
                X = x,
                Y = y
            };

            this.imageLogos.Add(item);
        }

        public IAsyncAction Video_Effects_Add_ImageLogo(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            return this.Video_Effects_Add_ImageLogoAsync(preview, capture, folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// Stores the effect for both, either or neither stream as the flags say. It takes effect
        /// on the next Video_Effects_Update.
        /// </summary>
        public void Video_Effects_Add_Simple(bool preview, bool capture, VideoEffect effectType, double value)
        {
            CaptureOptions item = new CaptureOptions() { Preview = preview, Capture = capture, EffectType = effectType, Value = value };

            this.videoEffects.Add(item);
        }

        /// <summary>
        /// Sets AdditionalParameters to false, so the font enum fields keep their defaults and are
        /// sent with a 0 flag.
        /// </summary>
        public void Video_Effects_Add_TextLogo(bool preview, bool capture, int x, int y, string text, string fontFamily, int fontSize, Color fontColor)
        {
            RenderSettings item = new RenderSettings()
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

            this.textLogos.Add(item);
        }

        /// <summary>
        /// Sets AdditionalParameters to true so the font fields are read as set.
        /// </summary>
        public void Video_Effects_Add_TextLogo(bool preview, bool capture, int x, int y, string text, string fontFamily, int fontSize, Windows.UI.Color fontColor,
            FontWeight fontWeight, FontStyle fontStyle,
            FontStretch fontStretch, TextAlignment textAlignment,
            ParagraphAlignment paragraphAlignment, WordWrapping wordWrapping,
            ReadingDirection readingDirection)
        {
            RenderSettings item = new RenderSettings()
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
                FontStyle = fontStyle,
                FontStretch = fontStretch,
                WordWrapping = wordWrapping,
                TextAlignment = textAlignment,
                ParagraphAlignment = paragraphAlignment,
                ReadingDirection = readingDirection
            };

            this.textLogos.Add(item);
        }
        #endregion
    }
}
