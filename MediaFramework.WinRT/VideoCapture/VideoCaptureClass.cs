/*
 * Wraps a Windows Runtime MediaCapture so an app can list capture and render devices, open a
 * chosen camera or microphone, show a preview, record to a file and queue overlay effects. Init
 * fills name lists and matching DeviceInformation collections. The caller then picks device names
 * and format strings from those lists, and StartDevice maps each name back to a device Id by its
 * list index, initializes the capture and applies the chosen formats. Preview, recording, camera
 * controls and volume all use the single capture object until StopDevice disposes it. Encoding
 * settings sit in plain fields until StartCapture copies them into a profile, and queued logos and
 * effects are flattened into PropertySet entries with indexed keys.
 */
namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.WindowsRuntime;
    using System.Threading.Tasks;

    using VisioForge.MediaFramework.WinRT.Classes;
    using VisioForge.MediaFramework.WinRT.Classes.D2DTypes;
    using VisioForge.MediaFramework.WinRT.Types;

    using Windows.Devices.Enumeration;
    using Windows.Foundation;
    using Windows.Foundation.Collections;
    using Windows.Foundation.Metadata;
    using Windows.Media.Capture;
    using Windows.Media.Devices;
    using Windows.Media.MediaProperties;
    using Windows.Storage;
    using Windows.UI;
    using Windows.UI.Xaml.Controls;

    public sealed partial class VFVideoCapture : IVFVideoCaptureClass
    {
        /// <summary>
        /// The live capture object. It is null before StartDevice and after StopDevice, and the
        /// guarded control and volume methods return defaults or do nothing while it is null.
        /// StartPreview, StopPreview, StartCapture, StopCapture and the format appliers dereference
        /// it directly, so they need a finished StartDevice first.
        /// </summary>
        private MediaCapture mediaCapture;

        /// <summary>
        /// Filled by EnumerateVideoCaptureAsync in the same order as FVideoCaptureDevices, so
        /// element i here is the device whose name sits at index i there. StartDevice and
        /// GetVideoCaptureDeviceFormats rely on this pairing to turn a name into a device Id.
        /// </summary>
        private DeviceInformationCollection videoCaptureDevicesInfo;

        /// <summary>
        /// Paired by index with FAudioCaptureDevices, in the same way as the video collection.
        /// </summary>
        private DeviceInformationCollection audioCaptureDevicesInfo;

        /// <summary>
        /// Paired by index with FAudioOutputDevices and refreshed by EnumerateAudioRenderersAsync.
        /// </summary>
        private DeviceInformationCollection audioRendererDevicesInfo;
        /// <summary>
        /// Created on first use by GetOrCreateEventRegistrationTokenTable, so it may stay null
        /// until a handler is added or a message is reported.
        /// </summary>
        private EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>> errorTokenTable;
        /// <summary>
        /// These name lists are created once in the constructor and then only cleared and refilled,
        /// never replaced, so the enumerables handed out by the device-list getters keep tracking
        /// the current contents.
        /// </summary>
        private readonly List<string> FVideoCaptureDevices;
        private readonly List<string> FAudioCaptureDevices;
        private readonly List<string> FAudioOutputDevices;
        /// <summary>
        /// Queues filled by the Video_Effects_Add methods. They persist until Video_Effects_Clear,
        /// and AddTextLogos, AddImageLogos and AddVideoEffect read them when building property
        /// sets.
        /// </summary>
        private readonly List<VFVideoEffect> FVideoEffects;
        private readonly List<VFTextLogo> FTextLogos;
        private readonly List<VFImageLogo> FImageLogos;
        /// <summary>
        /// StartDevice checks this value. VideoSource opens the selected camera, AudioSource opens
        /// an audio-only capture, and any other value makes StartDevice create nothing.
        /// </summary>
        private SourceKind source;
        private MediaFormat outputFormat;
        private StorageFile outputFile;
        private string videoCaptureDevice;
        private string videoCaptureDeviceFormat;
        private string audioOutputDevice;
        private string audioCaptureDevice;
        private string audioCaptureDeviceFormat;
        /// <summary>
        /// This and the encoding fields below are held unchanged until StartCapture copies them
        /// into the parameters passed to ProfileManager.CreateProfile. The constructor sets their
        /// defaults.
        /// </summary>
        private VideoResolution videoEncodingQuality;
        private EncodingQuality audioEncodingQuality;
        private uint videoEncodingFrameRateNumerator;
        private uint videoEncodingFrameRateDenominator;
        private uint videoEncodingWidth;
        private uint videoEncodingHeight;
        private uint videoEncodingBitrate;
        private uint videoEncodingAspectRatioX;
        private uint videoEncodingAspectRatioY;
        private uint audioEncodingBitrate;
        private uint audioEncodingChannels;
        private uint audioEncodingSampleRate;
        private uint audioEncodingBps;
        /// <summary>
        /// When true, StartDevice binds the selected microphone by Id and applies its format after
        /// initialization, for either source kind.
        /// </summary>
        private bool audioRecord;
        /// <summary>
        /// Read on each OnErrorS call to decide whether Debug-level messages reach handlers.
        /// </summary>
        private bool debugMode;

        /// <summary>
        /// Returns the device controller's capability record for one property, whose Supported,
        /// Min, Max and Step a caller can check before CameraControl_SetValue. It returns null when
        /// no capture is open or the option is not one of the eleven handled here.
        /// </summary>
        public MediaDeviceControlCapabilities CameraControl_GetCapabilities(CameraControlProperty option)
        {
            // A capture without a video device controller is treated the same as no capture.
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
            {
                return null;
            }
            switch (option)
            {
                case CameraControlProperty.Brightness:
                    return this.mediaCapture.VideoDeviceController.Brightness.Capabilities;
                case CameraControlProperty.Hue:
                    return this.mediaCapture.VideoDeviceController.Hue.Capabilities;
                case CameraControlProperty.Exposure:
                    return this.mediaCapture.VideoDeviceController.Exposure.Capabilities;
                case CameraControlProperty.Contrast:
                    return this.mediaCapture.VideoDeviceController.Contrast.Capabilities;
                case CameraControlProperty.Focus:
                    return this.mediaCapture.VideoDeviceController.Focus.Capabilities;
                case CameraControlProperty.BacklightCompensation:
                    return this.mediaCapture.VideoDeviceController.BacklightCompensation.Capabilities;
                case CameraControlProperty.Pan:
                    return this.mediaCapture.VideoDeviceController.Pan.Capabilities;
                case CameraControlProperty.Tilt:
                    return this.mediaCapture.VideoDeviceController.Tilt.Capabilities;
                case CameraControlProperty.Zoom:
                    return this.mediaCapture.VideoDeviceController.Zoom.Capabilities;
                case CameraControlProperty.WhiteBalance:
                    return this.mediaCapture.VideoDeviceController.WhiteBalance.Capabilities;
                case CameraControlProperty.Roll:
                    return this.mediaCapture.VideoDeviceController.Roll.Capabilities;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the auto flag and the current value of one property. The method passes on whatever
        /// TryGetAuto and TryGetValue put in their out parameters without looking at their Boolean
        /// results. Use Supported from CameraControl_GetCapabilities to tell a real zero from an
        /// unsupported property.
        /// </summary>
        public double CameraControl_GetValue(CameraControlProperty option, out bool auto)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
            {
                // An out parameter must be assigned on every path, so both the no-device branch
                // and the default branch set auto to false and return 0.
                auto = false;
                return 0.0;
            }
            switch (option)
            {
                case CameraControlProperty.Brightness:
                    this.mediaCapture.VideoDeviceController.Brightness.TryGetAuto(out auto);
                    // Each case uses its own local (result, result2 and so on) because all case
                    // sections of a switch share one declaration scope.
                    double result;
                    this.mediaCapture.VideoDeviceController.Brightness.TryGetValue(out result);
                    return result;
                case CameraControlProperty.Hue:
                    this.mediaCapture.VideoDeviceController.Hue.TryGetAuto(out auto);
                    double result2;
                    this.mediaCapture.VideoDeviceController.Hue.TryGetValue(out result2);
                    return result2;
                case CameraControlProperty.Exposure:
                    this.mediaCapture.VideoDeviceController.Exposure.TryGetAuto(out auto);
                    double result3;
                    this.mediaCapture.VideoDeviceController.Exposure.TryGetValue(out result3);
                    return result3;
                case CameraControlProperty.Contrast:
                    this.mediaCapture.VideoDeviceController.Contrast.TryGetAuto(out auto);
                    double result4;
                    this.mediaCapture.VideoDeviceController.Contrast.TryGetValue(out result4);
                    return result4;
                case CameraControlProperty.Focus:
                    this.mediaCapture.VideoDeviceController.Focus.TryGetAuto(out auto);
                    double result5;
                    this.mediaCapture.VideoDeviceController.Focus.TryGetValue(out result5);
                    return result5;
                case CameraControlProperty.BacklightCompensation:
                    this.mediaCapture.VideoDeviceController.BacklightCompensation.TryGetAuto(out auto);
                    double result6;
                    this.mediaCapture.VideoDeviceController.BacklightCompensation.TryGetValue(out result6);
                    return result6;
                case CameraControlProperty.Pan:
                    this.mediaCapture.VideoDeviceController.Pan.TryGetAuto(out auto);
                    double result7;
                    this.mediaCapture.VideoDeviceController.Pan.TryGetValue(out result7);
                    return result7;
                case CameraControlProperty.Tilt:
                    this.mediaCapture.VideoDeviceController.Tilt.TryGetAuto(out auto);
                    double result8;
                    this.mediaCapture.VideoDeviceController.Tilt.TryGetValue(out result8);
                    return result8;
                case CameraControlProperty.Zoom:
                    this.mediaCapture.VideoDeviceController.Zoom.TryGetAuto(out auto);
                    double result9;
                    this.mediaCapture.VideoDeviceController.Zoom.TryGetValue(out result9);
                    return result9;
                case CameraControlProperty.WhiteBalance:
                    this.mediaCapture.VideoDeviceController.WhiteBalance.TryGetAuto(out auto);
                    double result10;
                    this.mediaCapture.VideoDeviceController.WhiteBalance.TryGetValue(out result10);
                    return result10;
                case CameraControlProperty.Roll:
                    this.mediaCapture.VideoDeviceController.Roll.TryGetAuto(out auto);
                    double result11;
                    this.mediaCapture.VideoDeviceController.Roll.TryGetValue(out result11);
                    return result11;
                default:
                    auto = false;
                    return 0.0;
            }
        }

        /// <summary>
        /// For one property, sets the auto mode first and then the manual value. Both calls are
        /// made whatever auto is, and their success results are not returned, so the caller should
        /// read back with CameraControl_GetValue. Options not listed fall out of the switch with no
        /// action.
        /// </summary>
        public void CameraControl_SetValue(CameraControlProperty option, bool auto, double value)
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
            {
                return;
            }
            switch (option)
            {
                case CameraControlProperty.Brightness:
                    this.mediaCapture.VideoDeviceController.Brightness.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Brightness.TrySetValue(value);
                    break;
                case CameraControlProperty.Hue:
                    this.mediaCapture.VideoDeviceController.Hue.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Hue.TrySetValue(value);
                    break;
                case CameraControlProperty.Exposure:
                    this.mediaCapture.VideoDeviceController.Exposure.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Exposure.TrySetValue(value);
                    break;
                case CameraControlProperty.Contrast:
                    this.mediaCapture.VideoDeviceController.Contrast.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Contrast.TrySetValue(value);
                    break;
                case CameraControlProperty.Focus:
                    this.mediaCapture.VideoDeviceController.Focus.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Focus.TrySetValue(value);
                    break;
                case CameraControlProperty.BacklightCompensation:
                    this.mediaCapture.VideoDeviceController.BacklightCompensation.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.BacklightCompensation.TrySetValue(value);
                    break;
                case CameraControlProperty.Pan:
                    this.mediaCapture.VideoDeviceController.Pan.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Pan.TrySetValue(value);
                    break;
                case CameraControlProperty.Tilt:
                    this.mediaCapture.VideoDeviceController.Tilt.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Tilt.TrySetValue(value);
                    break;
                case CameraControlProperty.Zoom:
                    this.mediaCapture.VideoDeviceController.Zoom.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Zoom.TrySetValue(value);
                    break;
                case CameraControlProperty.WhiteBalance:
                    this.mediaCapture.VideoDeviceController.WhiteBalance.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.WhiteBalance.TrySetValue(value);
                    break;
                case CameraControlProperty.Roll:
                    this.mediaCapture.VideoDeviceController.Roll.TrySetAuto(auto);
                    this.mediaCapture.VideoDeviceController.Roll.TrySetValue(value);
                    break;
            }
        }

        /// <summary>
        /// Returns Disabled when no capture is open. Otherwise it returns the out value of
        /// TryGetPowerlineFrequency.
        /// </summary>
        public PowerlineFrequency CameraControl_PowerlineFrequency_Get()
        {
            if (this.mediaCapture == null || this.mediaCapture.VideoDeviceController == null)
            {
                return PowerlineFrequency.Disabled;
            }
            PowerlineFrequency result;
            this.mediaCapture.VideoDeviceController.TryGetPowerlineFrequency(out result);
            return result;
        }

        public bool CameraControl_PowerlineFrequency_Set(PowerlineFrequency frequency)
        {
            // The && chain short-circuits, so TrySetPowerlineFrequency runs only on an open video
            // controller. The method returns false without an open controller or when the device
            // rejects the frequency.
            return this.mediaCapture != null && this.mediaCapture.VideoDeviceController != null && this.mediaCapture.VideoDeviceController.TrySetPowerlineFrequency(frequency);
        }

        /// <summary>
        /// StartDevice reads this value once, so a change while a device is open takes effect only
        /// after StopDevice and another StartDevice.
        /// </summary>
        public SourceKind Source
        {
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }

        public MediaFormat Output_Format
        {
            get
            {
                return this.outputFormat;
            }
            set
            {
                this.outputFormat = value;
            }
        }

        /// <summary>
        /// The file StartCapture records into through StartRecordToStorageFileAsync. It must be set
        /// before StartCapture.
        /// </summary>
        public StorageFile Output_File
        {
            get
            {
                return this.outputFile;
            }
            set
            {
                this.outputFile = value;
            }
        }

        /// <summary>
        /// Must be a name from Video_CaptureDevices, because it is found with IndexOf on that list.
        /// A name that is not there gives index -1, and the ElementAt lookup then throws. With two
        /// devices of the same name, the first is always chosen. Null or empty makes
        /// Video_CaptureDevice_Formats return an empty list.
        /// </summary>
        public string Video_CaptureDevice
        {
            get
            {
                return this.videoCaptureDevice;
            }
            set
            {
                this.videoCaptureDevice = value;
            }
        }

        /// <summary>
        /// Must exactly equal one string from Video_CaptureDevice_Formats, such as "NV12 1280x720".
        /// ApplyVideoFormat rebuilds that string for every format to find the match.
        /// </summary>
        public string Video_CaptureDevice_Format
        {
            get
            {
                return this.videoCaptureDeviceFormat;
            }
            set
            {
                this.videoCaptureDeviceFormat = value;
            }
        }

        public string Audio_OutputDevice
        {
            get
            {
                return this.audioOutputDevice;
            }
            set
            {
                this.audioOutputDevice = value;
            }
        }

        /// <summary>
        /// Looked up by IndexOf in FAudioCaptureDevices when Audio_Record is true, with the same -1
        /// and first-duplicate behaviour as the video device name.
        /// </summary>
        public string Audio_CaptureDevice
        {
            get
            {
                return this.audioCaptureDevice;
            }
            set
            {
                this.audioCaptureDevice = value;
            }
        }

        /// <summary>
        /// Must exactly equal one string from Audio_CaptureDevice_Formats, of the form subtype,
        /// sample rate, channels and bits per sample, for example "PCM 44100 Hz 2 ch 16 bps".
        /// </summary>
        public string Audio_CaptureDevice_Format
        {
            get
            {
                return this.audioCaptureDeviceFormat;
            }
            set
            {
                this.audioCaptureDeviceFormat = value;
            }
        }

        /// <summary>
        /// Passed to ProfileManager.CreateProfile as Quality, alongside the explicit width, height
        /// and bitrate below.
        /// </summary>
        public VideoResolution Video_Encoding_Quality
        {
            get
            {
                return this.videoEncodingQuality;
            }
            set
            {
                this.videoEncodingQuality = value;
            }
        }

        public EncodingQuality Audio_Encoding_Quality
        {
            get
            {
                return this.audioEncodingQuality;
            }
            set
            {
                this.audioEncodingQuality = value;
            }
        }

        /// <summary>
        /// The frame rate is numerator over denominator. The defaults of 25 and 1 give 25 frames
        /// per second, and 30000 over 1001 would give about 29.97.
        /// </summary>
        public uint Video_Encoding_FrameRate_Numerator
        {
            get
            {
                return this.videoEncodingFrameRateNumerator;
            }
            set
            {
                this.videoEncodingFrameRateNumerator = value;
            }
        }

        public uint Video_Encoding_FrameRate_Denominator
        {
            get
            {
                return this.videoEncodingFrameRateDenominator;
            }
            set
            {
                this.videoEncodingFrameRateDenominator = value;
            }
        }

        /// <summary>
        /// The default 1280 by 720 matches the default HD720p quality.
        /// </summary>
        public uint Video_Encoding_Width
        {
            get
            {
                return this.videoEncodingWidth;
            }
            set
            {
                this.videoEncodingWidth = value;
            }
        }

        public uint Video_Encoding_Height
        {
            get
            {
                return this.videoEncodingHeight;
            }
            set
            {
                this.videoEncodingHeight = value;
            }
        }

        /// <summary>
        /// In bits per second. The default of 2000000 is 2 Mbit/s.
        /// </summary>
        public uint Video_Encoding_Bitrate
        {
            get
            {
                return this.videoEncodingBitrate;
            }
            set
            {
                this.videoEncodingBitrate = value;
            }
        }

        /// <summary>
        /// With the constructor defaults, X and Y are both 1, a 1:1 ratio.
        /// </summary>
        public uint Video_Encoding_AspectRatioX
        {
            get
            {
                return this.videoEncodingAspectRatioX;
            }
            set
            {
                this.videoEncodingAspectRatioX = value;
            }
        }

        public uint Video_Encoding_AspectRatioY
        {
            get
            {
                return this.videoEncodingAspectRatioY;
            }
            set
            {
                this.videoEncodingAspectRatioY = value;
            }
        }

        /// <summary>
        /// In bits per second. The default is 128000, that is 128 kbit/s.
        /// </summary>
        public uint Audio_Encoding_Bitrate
        {
            get
            {
                return this.audioEncodingBitrate;
            }
            set
            {
                this.audioEncodingBitrate = value;
            }
        }

        /// <summary>
        /// The defaults give stereo at 44100 Hz with 16 bits per sample.
        /// </summary>
        public uint Audio_Encoding_Channels
        {
            get
            {
                return this.audioEncodingChannels;
            }
            set
            {
                this.audioEncodingChannels = value;
            }
        }

        public uint Audio_Encoding_SampleRate
        {
            get
            {
                return this.audioEncodingSampleRate;
            }
            set
            {
                this.audioEncodingSampleRate = value;
            }
        }

        public uint Audio_Encoding_BPS
        {
            get
            {
                return this.audioEncodingBps;
            }
            set
            {
                this.audioEncodingBps = value;
            }
        }

        /// <summary>
        /// Read by StartDevice. Setting it after the device is open changes nothing until the next
        /// StartDevice.
        /// </summary>
        public bool Audio_Record
        {
            get
            {
                return this.audioRecord;
            }
            set
            {
                this.audioRecord = value;
            }
        }

        /// <summary>
        /// Handlers receive errors from enumeration and, when Debug_Mode is true, the debug
        /// messages that OnErrorS passes through.
        /// </summary>
        public event EventHandler<ErrorsEventArgs> OnError
        {
            add
            {
                // The token table keeps the Windows Runtime add and remove event pattern, in which
                // each add registers the handler under a registration token.
                EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>>.GetOrCreateEventRegistrationTokenTable(
                    ref this.errorTokenTable).AddEventHandler(value);
            }
            remove
            {
                // Removal goes through the same table, so a handler that was added once is dropped
                // once.
                EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.errorTokenTable).RemoveEventHandler(value);
            }
        }

        /// <summary>
        /// Checked on every OnErrorS call, so toggling it affects the very next message.
        /// </summary>
        public bool Debug_Mode
        {
            get
            {
                return this.debugMode;
            }
            set
            {
                this.debugMode = value;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so its contents change when Init runs again.
        /// </summary>
        public IEnumerable<string> Video_CaptureDevices
        {
            get
            {
                return this.FVideoCaptureDevices;
            }
        }

        public IEnumerable<string> Audio_CaptureDevices
        {
            get
            {
                return this.FAudioCaptureDevices;
            }
        }

        public IEnumerable<string> Audio_OutputDevices
        {
            get
            {
                return this.FAudioOutputDevices;
            }
        }

        /// <summary>
        /// Creates the queues and name lists before any method can touch them and sets encoding
        /// defaults: 1280x720 at 25 frames per second and 2 Mbit/s, plus 16-bit stereo audio at
        /// 44.1 kHz and 128 kbit/s. No device is opened here; Init and StartDevice do that.
        /// </summary>
        public VFVideoCapture()
        {
            this.FVideoCaptureDevices = new List<string>();
            this.FAudioCaptureDevices = new List<string>();
            this.FAudioOutputDevices = new List<string>();
            this.FTextLogos = new List<VFTextLogo>();
            this.FVideoEffects = new List<VFVideoEffect>();
            this.FImageLogos = new List<VFImageLogo>();
            this.Video_Encoding_FrameRate_Numerator = 25u;
            this.Video_Encoding_FrameRate_Denominator = 1u;
            this.Video_Encoding_AspectRatioX = 1u;
            this.Video_Encoding_AspectRatioY = 1u;
            this.Video_Encoding_Bitrate = 2000000u;
            this.Video_Encoding_Quality = VideoResolution.HD720p;
            this.Video_Encoding_Width = 1280u;
            this.Video_Encoding_Height = 720u;
            this.Audio_Encoding_Bitrate = 128000u;
            this.Audio_Encoding_Quality = EncodingQuality.High;
            this.Audio_Encoding_Channels = 2u;
            this.Audio_Encoding_SampleRate = 44100u;
            this.Audio_Encoding_BPS = 16u;
        }

        private void OnErrorS(DebugLevel level, string message)
        {
            // Events are raised only while handlers are registered. Debug messages are suppressed
            // unless Debug_Mode is true.
            if (EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.errorTokenTable).InvocationList != null)
            {
                if (level == DebugLevel.Debug && !this.Debug_Mode)
                {
                    return;
                }
                // The message is wrapped in ErrorsEventArgs together with its level, with this
                // instance as sender.
                EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.errorTokenTable).InvocationList(this, new ErrorsEventArgs(level, message));
            }
        }

        /// <summary>
        /// Runs the three enumerations one after another. Each catches and reports its own
        /// exceptions, so this task always ends with true. Init must finish before StartDevice or
        /// any format query, because those index into the collections it fills.
        /// </summary>
        private async Task<bool> Init_()
        {
            await this.EnumerateVideoCaptureAsync();
            await this.EnumerateAudioCaptureAsync();
            await this.EnumerateAudioRenderersAsync();
            return true;
        }

        public IAsyncOperation<bool> Init()
        {
            // Public members expose the Windows Runtime async types IAsyncOperation and
            // IAsyncAction rather than Task, so each public async method wraps a private
            // Task-based one like this.
            return Init_().AsAsyncOperation();
        }

        /// <summary>
        /// Builds one "subtype WxH" string per preview format, in the order the device reports
        /// them. Formats that differ only in frame rate or other fields give equal strings, so the
        /// list can repeat entries. The list is empty when no video device is selected.
        /// </summary>
        private async Task<IEnumerable<string>> Video_CaptureDevice_Formats_()
        {
            var result = new List<string>();

            List<VideoEncodingProperties> formats = await this.GetVideoCaptureDeviceFormats();
            foreach (var format in formats)
            {
                result.Add(format.Subtype + " " + format.Width + "x" + format.Height);
            }

            return result;
        }

        public IAsyncOperation<IEnumerable<string>> Video_CaptureDevice_Formats()
        {
            return Video_CaptureDevice_Formats_().AsAsyncOperation();
        }

        /// <summary>
        /// Builds one "subtype rate Hz channels ch bits bps" string per audio format. The list is
        /// empty when no audio device is selected.
        /// </summary>
        private async Task<IEnumerable<string>> Audio_CaptureDevice_Formats_()
        {
            var result = new List<string>();

            List<AudioEncodingProperties> formats = await this.GetAudioCaptureDeviceFormats();
            foreach (var format in formats)
            {
                result.Add(format.Subtype + " " + format.SampleRate + " Hz " + format.ChannelCount + " ch " +
                           format.BitsPerSample + " bps");
            }

            return result;
        }

        public IAsyncOperation<IEnumerable<string>> Audio_CaptureDevice_Formats()
        {
            return Audio_CaptureDevice_Formats_().AsAsyncOperation();
        }

        /// <summary>
        /// Refreshes the camera names and their DeviceInformation collection. Failures are reported
        /// through OnError, not thrown.
        /// </summary>
        private async Task<bool> EnumerateVideoCaptureAsync()
        {
            // Finds all video capture devices
            try
            {
                // Both are reset before the await. If FindAllAsync throws, the collection stays
                // null and the name list stays empty, instead of holding the previous device set.
                this.videoCaptureDevicesInfo = null;
                this.FVideoCaptureDevices.Clear();

                // Enumerate devices 
                this.videoCaptureDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.VideoCapture);

                // Check if there are any capture devices
                if (this.videoCaptureDevicesInfo == null || this.videoCaptureDevicesInfo.Count == 0)
                {
                    // Reported at Debug level, so handlers see it only in Debug_Mode. The name
                    // list stays empty.
                    this.OnErrorS(DebugLevel.Debug, "No video capture devices found.");
                }
                else
                {
                    // Names are added in collection order, which keeps name index i pointing at
                    // element i of the collection.
                    for (int i = 0; i < this.videoCaptureDevicesInfo.Count; i++)
                    {
                        DeviceInformation dev = this.videoCaptureDevicesInfo.ElementAt(i);
                        FVideoCaptureDevices.Add(dev.Name);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is reported and not rethrown, so Init still completes with true.
                this.OnErrorS(DebugLevel.Error, e.Message);
            }

            return true;
        }

        /// <summary>
        /// Refreshes microphone names the same way as the camera enumeration, with the same reset,
        /// pairing and error reporting.
        /// </summary>
        private async Task<bool> EnumerateAudioCaptureAsync()
        {
            // Finds all audio capture devices
            try
            {
                // Reset first so that a failing FindAllAsync leaves no stale microphone entries.
                this.audioCaptureDevicesInfo = null;
                this.FAudioCaptureDevices.Clear();

                // Enumerate devices 
                this.audioCaptureDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.AudioCapture);

                // Check if there are any capture devices
                if (this.audioCaptureDevicesInfo == null || this.audioCaptureDevicesInfo.Count == 0)
                {
                    this.OnErrorS(DebugLevel.Debug, "No audio capture devices found.");
                }
                else
                {
                    for (int i = 0; i < this.audioCaptureDevicesInfo.Count; i++)
                    {
                        var dev = this.audioCaptureDevicesInfo.ElementAt(i);
                        this.FAudioCaptureDevices.Add(dev.Name);
                    }
                }
            }
            catch (Exception e)
            {
                this.OnErrorS(DebugLevel.Error, e.Message);
            }

            return true;
        }

        /// <summary>
        /// Refreshes audio render device names into FAudioOutputDevices, keeping the same index
        /// pairing with audioRendererDevicesInfo.
        /// </summary>
        private async Task<bool> EnumerateAudioRenderersAsync()
        {
            // Finds all audio render devices
            try
            {
                this.audioRendererDevicesInfo = null;
                this.FAudioOutputDevices.Clear();

                // Enumerate devices 
                this.audioRendererDevicesInfo = await DeviceInformation.FindAllAsync(DeviceClass.AudioRender);

                // Check if there are any render devices
                if (this.audioRendererDevicesInfo == null || this.audioRendererDevicesInfo.Count == 0)
                {
                    this.OnErrorS(DebugLevel.Debug, "No audio render devices found.");
                }
                else
                {
                    for (int i = 0; i < this.audioRendererDevicesInfo.Count; i++)
                    {
                        DeviceInformation dev = this.audioRendererDevicesInfo.ElementAt(i);
                        this.FAudioOutputDevices.Add(dev.Name);
                    }
                }
            }
            catch (Exception e)
            {
                this.OnErrorS(DebugLevel.Error, e.Message);
            }

            return true;
        }

        /// <summary>
        /// Opens the capture that the preview, recording, control and volume methods then use. Each
        /// call assigns a new MediaCapture to the field; the previous one is disposed only by
        /// StopDevice.
        /// </summary>
        private async Task StartDevice_()
        {
            // Initialize capture
            if (this.Source == SourceKind.VideoSource || this.Source == SourceKind.AudioSource)
            {
                this.mediaCapture = new MediaCapture();

                var captureInitSettings = new MediaCaptureInitializationSettings();

                if (this.Source == SourceKind.VideoSource)
                {
                    // A name is turned into a device Id through the paired lists. A name missing
                    // from the list makes IndexOf return -1, and ElementAt then throws.
                    DeviceInformation videoCaptureInfo =
                        this.videoCaptureDevicesInfo.ElementAt(
                            this.FVideoCaptureDevices.IndexOf(this.Video_CaptureDevice));

                    captureInitSettings.VideoDeviceId = videoCaptureInfo.Id;
                }
                else
                {
                    // An audio source sets no VideoDeviceId and restricts streaming to audio. The
                    // video branch leaves the streaming mode at its default.
                    captureInitSettings.StreamingCaptureMode = StreamingCaptureMode.Audio;
                }

                // Capture audio
                if (this.Audio_Record)
                {
                    // Without Audio_Record, a video source gets no explicit AudioDeviceId and an
                    // audio source gets no device Id at all.
                    DeviceInformation audioCaptureInfo =
                        this.audioCaptureDevicesInfo.ElementAt(this.FAudioCaptureDevices.IndexOf(this.Audio_CaptureDevice));
                    captureInitSettings.AudioDeviceId = audioCaptureInfo.Id;
                }

                // Exceptions from InitializeAsync are not caught here. They reach the caller
                // through the IAsyncAction returned by StartDevice.
                await this.mediaCapture.InitializeAsync(captureInitSettings);

                // The video format is applied after InitializeAsync, because the device
                // controller's stream properties are only available once the capture object is
                // initialized. The audio format is applied the same way when audio is recorded.
                if (this.Source == SourceKind.VideoSource)
                {
                    await this.ApplyVideoFormat();
                }

                if (this.Audio_Record)
                {
                    // Runs after the video format is applied, on the same freshly initialized
                    // capture. GetAudioCaptureDeviceFormats therefore reads from it instead of
                    // opening a temporary one.
                    await this.ApplyAudioFormat();
                }
            }
        }

        public IAsyncAction StartDevice()
        {
            return StartDevice_().AsAsyncAction();
        }

        public void StopDevice()
        {
            // The capture object is disposed, which releases the camera and microphone, and its
            // reference is dropped, so every guarded method then returns its default value.
            mediaCapture?.Dispose();
            mediaCapture = null;
        }

        /// <summary>
        /// The element gets the capture as its Source before preview starts, so the first frames
        /// have a target. StartDevice must have completed first.
        /// </summary>
        private async Task StartPreview_(CaptureElement screen)
        {
            screen.Source = this.mediaCapture;
            await mediaCapture.StartPreviewAsync();
        }

        public IAsyncAction StartPreview(CaptureElement screen)
        {
            return StartPreview_(screen).AsAsyncAction();
        }

        /// <summary>
        /// Stops the stream first and only then detaches the element from the capture.
        /// </summary>
        private async Task StopPreview_(CaptureElement screen)
        {
            await mediaCapture.StopPreviewAsync();
            screen.Source = null;
        }

        public IAsyncAction StopPreview(CaptureElement screen)
        {
            return StopPreview_(screen).AsAsyncAction();
        }

        private async Task<bool> StartCapture_()
        {
            // Every encoding setting is copied at this moment, so later property changes affect
            // only the next StartCapture. The current OnError invocation list, which is null when
            // no handler is registered, is passed to CreateProfile as well.
            var profile = ProfileManager.CreateProfile(this.Output_Format,
                                                       new VFVideoEncodingParameters()
                                                       {
                                                           Quality = this.Video_Encoding_Quality,
                                                           Bitrate = this.Video_Encoding_Bitrate,
                                                           FrameRateNumerator = this.Video_Encoding_FrameRate_Numerator,
                                                           FrameRateDenominator = this.Video_Encoding_FrameRate_Denominator,
                                                           Height = this.Video_Encoding_Height,
                                                           Width = this.Video_Encoding_Width,
                                                           AspectRatioX = this.Video_Encoding_AspectRatioX,
                                                           AspectRatioY = this.Video_Encoding_AspectRatioY
                                                       },
                                                       new VFAudioEncodingParameters()
                                                       {
                                                           Quality = this.Audio_Encoding_Quality,
                                                           Bitrate = this.Audio_Encoding_Bitrate,
                                                           BPS = this.Audio_Encoding_BPS,
                                                           Channels = this.Audio_Encoding_Channels,
                                                           SampleRate = this.Audio_Encoding_SampleRate
                                                       },
                                                       EventRegistrationTokenTable<EventHandler<ErrorsEventArgs>>.GetOrCreateEventRegistrationTokenTable(ref this.errorTokenTable).InvocationList);

            // Records into Output_File and returns true once recording has started. Exceptions
            // propagate to the caller of StartCapture.
            await this.mediaCapture.StartRecordToStorageFileAsync(profile, this.Output_File);

            return true;
        }

        public IAsyncOperation<bool> StartCapture()
        {
            return StartCapture_().AsAsyncOperation();
        }

        private async Task StopCapture_()
        {
            // Only recording stops. The capture stays open, so StartCapture can run again without
            // another StartDevice.
            await this.mediaCapture.StopRecordAsync();
        }

        public IAsyncAction StopCapture()
        {
            return StopCapture_().AsAsyncAction();
        }

        /// <summary>
        /// Sets the mute state first and then the volume percent, which is passed to the controller
        /// unchanged. Does nothing without an open audio controller.
        /// </summary>
        public void Audio_CaptureDevice_Volume_Set(float volumePercent, bool mute)
        {
            if (this.mediaCapture == null || this.mediaCapture.AudioDeviceController == null)
            {
                return;
            }

            this.mediaCapture.AudioDeviceController.Muted = mute;
            this.mediaCapture.AudioDeviceController.VolumePercent = volumePercent;
        }

        /// <summary>
        /// Reports not muted and a volume of 0 when no capture or audio controller is available.
        /// </summary>
        public float Audio_CaptureDevice_Volume_Get(out bool mute)
        {
            if (this.mediaCapture == null || this.mediaCapture.AudioDeviceController == null)
            {
                mute = false;
                return 0f;
            }

            mute = this.mediaCapture.AudioDeviceController.Muted;
            return this.mediaCapture.AudioDeviceController.VolumePercent;
        }

        private async Task Test_()
        {
        }

        public IAsyncAction Test()
        {
            return Test_().AsAsyncAction();
        }
        
        /// <summary>
        /// Keeps the video controller's available stream properties that filterSettings accepts,
        /// sorts them by width ascending, applies the narrowest and returns it. If nothing matches,
        /// it returns null and leaves the stream unchanged. Audio and Photo stream types are
        /// rejected before any device call.
        /// </summary>
        private async Task<IMediaEncodingProperties> ApplyCameraSettings(MediaStreamType mediaStreamType, Func<IMediaEncodingProperties, bool> filterSettings)
        {
            IMediaEncodingProperties setting = null;

            if (mediaStreamType == MediaStreamType.Audio || mediaStreamType == MediaStreamType.Photo)
            {
                throw new ArgumentException("mediaStreamType value of MediaStreamType.Audio or MediaStreamType.Photo is not supported", "mediaStreamType");
            }

            if (filterSettings == null)
            {
                throw new ArgumentNullException("filterSettings");
            }

            var streamProperties = this.mediaCapture.VideoDeviceController.GetAvailableMediaStreamProperties(mediaStreamType);
            var bestMatches = streamProperties.Where(filterSettings);
            var orderedProperties = bestMatches.ToArray();
            // Example: widths 640 and 1280 subtract as uint and wrap to 4294966656, and the
            // unchecked int cast turns that into -640, so the 640-wide entry sorts first. The as
            // casts rely on the filter having kept only VideoEncodingProperties.
            Array.Sort(orderedProperties, delegate(IMediaEncodingProperties x, IMediaEncodingProperties y)
            {
                return (int)((x as VideoEncodingProperties).Width -
                             (y as VideoEncodingProperties).Width);
            });
            if (orderedProperties.Length > 0)
            {
                setting = orderedProperties[0];
                await this.mediaCapture.VideoDeviceController.SetMediaStreamPropertiesAsync(mediaStreamType, orderedProperties[0]);
            }

            return setting;
        }

        /// <summary>
        /// Turns Video_CaptureDevice_Format back into subtype, width and height by rebuilding each
        /// format's display string and taking the first equal one. It then asks ApplyCameraSettings
        /// for a VideoPreview format with those three values.
        /// </summary>
        private async Task ApplyVideoFormat()
        {
            string subtype = string.Empty;
            uint width = 0, height = 0;

            // Runs while mediaCapture is set, so the list comes from the open capture and not from
            // a temporary one.
            List<VideoEncodingProperties> formats = await this.GetVideoCaptureDeviceFormats();
            foreach (var format in formats)
            {
                if (format.Subtype + " " + format.Width + "x" + format.Height == this.Video_CaptureDevice_Format)
                {
                    subtype = format.Subtype;
                    width = format.Width;
                    height = format.Height;
                    break;
                }
            }

            // If no string matched, the filter looks for width 0, height 0 and an empty subtype,
            // and when the device offers no such format nothing is applied. Frame rate is not
            // compared, so several formats can pass, and since their widths are equal the sort
            // does not choose between them.
            await ApplyCameraSettings(MediaStreamType.VideoPreview, (data) =>
            {
                // The as check rejects anything that is not video, which also keeps the width
                // comparator's casts non-null.
                VideoEncodingProperties vProps = data as VideoEncodingProperties;
                if (vProps == null)
                {
                    return false;
                }
                return vProps.Width == width && vProps.Height == height && vProps.Subtype == subtype;
            });
        }

        /// <summary>
        /// Turns Audio_CaptureDevice_Format back into subtype, sample rate, channel count and bits
        /// per sample by string comparison, then applies an audio stream format with all four
        /// values through ApplyAudioSettings.
        /// </summary>
        private async Task ApplyAudioFormat()
        {
            string subtype = string.Empty;
            uint samplerate = 0, channels = 0, bps = 0;

            List<AudioEncodingProperties> formats = await this.GetAudioCaptureDeviceFormats();
            foreach (var format in formats)
            {
                if (format.Subtype + " " + format.SampleRate + " Hz " + format.ChannelCount + " ch " +
                    format.BitsPerSample + " bps" == this.Audio_CaptureDevice_Format)
                {
                    subtype = format.Subtype;
                    channels = format.ChannelCount;
                    bps = format.BitsPerSample;
                    samplerate = format.SampleRate;
                    break;
                }
            }

            // If no string matched, the filter looks for zeros and an empty subtype, so normally
            // nothing is applied.
            await ApplyAudioSettings(MediaStreamType.Audio, (data) =>
            {
                AudioEncodingProperties vProps = data as AudioEncodingProperties;
                if (vProps == null)
                {
                    return false;
                }

                return vProps.SampleRate == samplerate && vProps.ChannelCount == channels && vProps.BitsPerSample == bps &&
                       vProps.Subtype == subtype;
            });
        }

        /// <summary>
        /// Audio counterpart of ApplyCameraSettings. It filters the audio controller's stream
        /// properties, sorts them by sample rate ascending, applies the first and returns it, or
        /// returns null when none match. Only the Audio stream type is accepted.
        /// </summary>
        private async Task<IMediaEncodingProperties> ApplyAudioSettings(MediaStreamType mediaStreamType,
                                                        Func<IMediaEncodingProperties, bool> filterSettings)
        {
            IMediaEncodingProperties setting = null;

            if (mediaStreamType != MediaStreamType.Audio)
            {
                throw new ArgumentException("mediaStreamType value of MediaStreamType.Audio required", "mediaStreamType");
            }

            if (filterSettings == null)
            {
                throw new ArgumentNullException("filterSettings");
            }

            var streamProperties = this.mediaCapture.AudioDeviceController.GetAvailableMediaStreamProperties(mediaStreamType);
            var bestMatches = streamProperties.Where(filterSettings);
            var orderedProperties = bestMatches.ToArray();
            Array.Sort(orderedProperties, delegate(IMediaEncodingProperties x, IMediaEncodingProperties y)
            {
                // Example: 44100 minus 48000 wraps as uint and casts back to -3900, so the 44100
                // entry sorts first. Under the filter from ApplyAudioFormat all matches share one
                // sample rate.
                return (int)((x as AudioEncodingProperties).SampleRate -
                             (y as AudioEncodingProperties).SampleRate);
            });
            if (orderedProperties.Length > 0)
            {
                setting = orderedProperties[0];
                await this.mediaCapture.AudioDeviceController.SetMediaStreamPropertiesAsync(mediaStreamType, orderedProperties[0]);
            }

            return setting;
        }

        /// <summary>
        /// Lists the selected camera's VideoPreview formats. It reads them from the open capture
        /// when there is one; otherwise it opens a temporary video-only capture for the device and
        /// disposes it afterwards. It returns an empty list when no device name is set, and it
        /// needs Init to have filled the device lists.
        /// </summary>
        private async Task<List<VideoEncodingProperties>> GetVideoCaptureDeviceFormats()
        {
            var result = new List<VideoEncodingProperties>();
            
            if (string.IsNullOrEmpty(this.Video_CaptureDevice))
            {
                return result;
            }

            MediaCapture capture;

            if (this.mediaCapture != null)
            {
                capture = this.mediaCapture;
            }
            else
            {
                capture = new MediaCapture();
                MediaCaptureInitializationSettings captureInitSettings = new MediaCaptureInitializationSettings();

                // Same name-to-Id lookup as StartDevice, with the same -1 behaviour for unknown
                // names.
                DeviceInformation videoCaptureInfo = this.videoCaptureDevicesInfo.ElementAt(FVideoCaptureDevices.IndexOf(Video_CaptureDevice));

                captureInitSettings.VideoDeviceId = videoCaptureInfo.Id;
                captureInitSettings.StreamingCaptureMode = StreamingCaptureMode.Video;

                await capture.InitializeAsync(captureInitSettings);
            }

            // The entries are added in the order the controller reports them, and the format
            // strings and ApplyVideoFormat keep that order.
            IReadOnlyList<IMediaEncodingProperties> streamProperties = capture.VideoDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.VideoPreview);
            
            foreach (var x in streamProperties)
            {
                VideoEncodingProperties vProps = (VideoEncodingProperties)x;
                result.Add(vProps);
            }

            // A temporary capture object is disposed so that it does not keep the device open.
            if (capture != this.mediaCapture)
            {
                capture.Dispose();
            }

            capture = null;

            return result;
        }

        /// <summary>
        /// Lists the selected microphone's Audio stream formats, either from the open capture or
        /// from a temporary audio-only capture that is disposed afterwards. It returns an empty
        /// list when no microphone name is set.
        /// </summary>
        private async Task<List<AudioEncodingProperties>> GetAudioCaptureDeviceFormats()
        {
            var result = new List<AudioEncodingProperties>();

            if (string.IsNullOrEmpty(this.Audio_CaptureDevice))
            {
                return result;
            }

            MediaCapture capture;

            if (this.mediaCapture != null)
            {
                capture = this.mediaCapture;
            }
            else
            {
                capture = new MediaCapture();
                MediaCaptureInitializationSettings captureInitSettings = new MediaCaptureInitializationSettings();

                // Name-to-Id lookup through the paired audio lists.
                DeviceInformation audioCaptureInfo =
                    this.audioCaptureDevicesInfo.ElementAt(this.FAudioCaptureDevices.IndexOf(this.Audio_CaptureDevice));

                captureInitSettings.AudioDeviceId = audioCaptureInfo.Id;
                captureInitSettings.StreamingCaptureMode = StreamingCaptureMode.Audio;

                await capture.InitializeAsync(captureInitSettings);
            }

            IReadOnlyList<IMediaEncodingProperties> streamProperties = capture.AudioDeviceController.GetAvailableMediaStreamProperties(MediaStreamType.Audio);

            foreach (var x in streamProperties)
            {
                AudioEncodingProperties vProps = (AudioEncodingProperties)x;
                result.Add(vProps);
            }

            // A temporary capture object is disposed so that it does not keep the device open.
            if (capture != this.mediaCapture)
            {
                capture.Dispose();
            }

            capture = null;

            return result;
        }

        /// <summary>
        /// Empties all three queues and, when a capture is open, removes effects from both its
        /// preview and its record streams. Without an open capture, only the queues are cleared.
        /// </summary>
        private async Task Video_Effects_Clear_()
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

            if (this.mediaCapture != null)
            {
                // Preview and record streams carry separate effect chains, so each is cleared on
                // its own.
                await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoPreview);
                await this.mediaCapture.ClearEffectsAsync(MediaStreamType.VideoRecord);
            }
        }

        public IAsyncAction Video_Effects_Clear()
        {
            return Video_Effects_Clear_().AsAsyncAction();
        }

        public IAsyncAction Video_Effects_Update()
        {
            return Video_Effects_Update_().AsAsyncAction();
        }

        /// <summary>
        /// Packs the colour as ARGB into one integer. Example: A 0xFF, R 0x10, G 0x20, B 0x30 gives
        /// 0xFF102030. For A of 128 or more, the 24-bit shift sets the int sign bit, and the uint
        /// cast keeps the same bits.
        /// </summary>
        private uint ColorToUInt(Color color)
        {
            return (uint)((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B << 0));
        }

        /// <summary>
        /// Adds one group of indexed keys per text logo selected for the stream. With capture true
        /// it takes logos marked Capture, otherwise logos marked Preview. When no text logos are
        /// queued it adds nothing, not even the count.
        /// </summary>
        private void AddTextLogos(bool capture, ref PropertySet propertySet)
        {
            if (this.FTextLogos.Count == 0)
            {
                return;
            }
            int idx = 0;

            // The count written after the loop is the number of text logos that pass the preview
            // or capture filter below, so indexed keys run from 0 to count - 1.
            foreach (var logo in this.FTextLogos)
            {
                // Example: with three logos where only the second is preview-only, a capture set
                // gets keys with suffix 0 and 1 for the first and third logos and a count of 2. A
                // preview set gets suffix 0 for the second logo and a count of 1.
                if ((capture && logo.Capture) || (!capture && logo.Preview))
                {
                    propertySet.Add("text_logo_text_" + idx, logo.Text);
                    propertySet.Add("text_logo_font_family_" + idx, logo.FontFamily);
                    propertySet.Add("text_logo_font_size_" + idx, logo.FontSize);
                    // The colour is stored as a packed ARGB uint from ColorToUInt.
                    propertySet.Add("text_logo_font_color_" + idx, ColorToUInt(logo.FontColor));
                    propertySet.Add("text_logo_x_" + idx, logo.X);
                    propertySet.Add("text_logo_y_" + idx, logo.Y);
                    // The flag is stored as the integer 1 or 0, not as a Boolean.
                    if (logo.AdditionalParameters)
                        propertySet.Add("text_logo_additional_" + idx, 1);
                    else
                        propertySet.Add("text_logo_additional_" + idx, 0);
                    // Font and layout enums are written as integers for every logo. Logos from the
                    // short overload carry the enum defaults here, with the additional flag set to
                    // 0.
                    propertySet.Add("text_logo_font_weight_" + idx, (int)logo.FontWeight);
                    propertySet.Add("text_logo_font_stretch_" + idx, (int)logo.FontStretch);
                    propertySet.Add("text_logo_font_style_" + idx, (int)logo.FontStyle);
                    propertySet.Add("text_logo_pa_" + idx, (int)logo.ParagraphAlignment);
                    propertySet.Add("text_logo_rd_" + idx, (int)logo.ReadingDirection);
                    propertySet.Add("text_logo_ta_" + idx, (int)logo.TextAlignment);
                    propertySet.Add("text_logo_ww_" + idx, (int)logo.WordWrapping);

                    idx++;
                }
            }

            propertySet.Add("text_logos_count", idx);
        }

        /// <summary>
        /// Adds one group of indexed image keys per logo selected for the stream, using the same
        /// Capture or Preview test as AddTextLogos. When no image logos are queued it adds nothing,
        /// not even the count.
        /// </summary>
        private void AddImageLogos(bool capture, ref PropertySet propertySet)
        {
            if (this.FImageLogos.Count == 0)
            {
                return;
            }
            int idx = 0;

            // As with text logos, the count written after the loop covers only the logos selected
            // for this stream, as the indexed keys do.
            foreach (var logo in this.FImageLogos)
            {
                if ((capture && logo.Capture) || (!capture && logo.Preview))
                {
                    propertySet.Add("image_logo_x_" + idx, logo.X);
                    propertySet.Add("image_logo_y_" + idx, logo.Y);
                    propertySet.Add("image_logo_width_" + idx, logo.Width);
                    propertySet.Add("image_logo_height_" + idx, logo.Height);
                    // The pixel buffer loaded by ImageHelper.LoadImageToArray is stored with the
                    // width and height of that image, so the reader can size it.
                    propertySet.Add("image_logo_buffer_" + idx, logo.Buffer);

                    idx++;
                }
            }

            propertySet.Add("image_logos_count", idx);
        }

        /// <summary>
        /// Writes the effect type and value under fixed keys with no index, unlike the logo keys,
        /// so one property set carries one effect's values. Nothing is added when the effect is not
        /// selected for the stream.
        /// </summary>
        private void AddVideoEffect(bool capture, ref PropertySet propertySet, VFVideoEffect effect)
        {
            if ((capture && effect.Capture) || (!capture && effect.Preview))
            {
                propertySet.Add("video_effect_type", (int)effect.EffectType);
                propertySet.Add("video_effect_value", effect.Value);
            }
        }

        private async Task Video_Effects_Add_ImageLogo_(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            // The image is loaded into a buffer first. The logo is queued only after loading
            // succeeds, and nothing is drawn until the effects are applied.
            ImageData imageData = await ImageHelper.LoadImageToArray(folder, filename);

            VFImageLogo logo = new VFImageLogo
            {
                Preview = preview,
                Capture = capture,
                Buffer = imageData.Buffer,
                Width = imageData.Width,
                Height = imageData.Height,
                X = x,
                Y = y
            };
            this.FImageLogos.Add(logo);
        }

        public IAsyncAction Video_Effects_Add_ImageLogo(bool preview, bool capture, StorageFolder folder, string filename, uint x, uint y)
        {
            return Video_Effects_Add_ImageLogo_(preview, capture, folder, filename, x, y).AsAsyncAction();
        }

        /// <summary>
        /// Queues the effect. It takes effect only when the queues are applied, for example through
        /// Video_Effects_Update.
        /// </summary>
        public void Video_Effects_Add_Simple(bool preview, bool capture, EffectType effectType, double value)
        {
            VFVideoEffect effect = new VFVideoEffect
            {
                Preview = preview,
                Capture = capture,
                EffectType = effectType,
                Value = value
            };
            this.FVideoEffects.Add(effect);
        }

        /// <summary>
        /// Short overload. AdditionalParameters is false, so the font weight, style, stretch and
        /// layout fields keep their enum defaults.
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
            this.FTextLogos.Add(logo);
        }

        /// <summary>
        /// Full overload. AdditionalParameters is true, so AddTextLogos writes 1 for the flag along
        /// with the given font and layout values.
        /// </summary>
        public void Video_Effects_Add_TextLogo(bool preview, bool capture, int x, int y, string text, string fontFamily, int fontSize, Color fontColor,
                                               FontWeight fontWeight, FontStyle fontStyle, FontStretch fontStretch,
                                               TextAlignment textAlignment, ParagraphAlignment paragraphAlignment, WordWrapping wordWrapping,
                                               ReadingDirection readingDirection)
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
                FontStyle = fontStyle,
                FontStretch = fontStretch,
                WordWrapping = wordWrapping,
                TextAlignment = textAlignment,
                ParagraphAlignment = paragraphAlignment,
                ReadingDirection = readingDirection
            };
            this.FTextLogos.Add(logo);
        }

        /// <summary>
        /// Adds a caption as a text logo at the top left of both preview and capture, then applies
        /// the effects.
        /// </summary>
        public IAsyncAction Effects_Captions_Add(string text, string fontFamily, int fontSize, Color fontColor, bool bold, bool italic)
        {
            // Bold and italic choose between bold or normal weight and italic or normal style.
            // Stretch is normal, alignment is leading and near, wrapping is on and reading runs
            // left to right.
            this.Video_Effects_Add_TextLogo(true, true, 0, 0, text, fontFamily, fontSize, fontColor,
                                            bold ? FontWeight.DWRITE_FONT_WEIGHT_BOLD : FontWeight.DWRITE_FONT_WEIGHT_NORMAL,
                                            italic ? FontStyle.DWRITE_FONT_STYLE_ITALIC : FontStyle.DWRITE_FONT_STYLE_NORMAL,
                                            FontStretch.DWRITE_FONT_STRETCH_NORMAL, TextAlignment.DWRITE_TEXT_ALIGNMENT_LEADING,
                                            ParagraphAlignment.DWRITE_PARAGRAPH_ALIGNMENT_NEAR, WordWrapping.DWRITE_WORD_WRAPPING_WRAP,
                                            ReadingDirection.DWRITE_READING_DIRECTION_LEFT_TO_RIGHT);

            // The caption joins any logos already queued rather than replacing them, and the
            // returned action is the one from Video_Effects_Update.
            return this.Video_Effects_Update();
        }
    }
}
