// Stand-in for the Windows Runtime capture pipeline (Windows.Media.Capture, Windows.Media.Devices).
// There is no camera here: MediaCapture opens the stand-in devices, keeps the formats, controls,
// preview state and effects it is given, and a recording writes a plain text record of what would
// have been recorded into the output file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Media.Devices;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.Storage;

namespace Windows.Media.Capture
{
    public enum MediaStreamType
    {
        VideoPreview = 0,
        VideoRecord = 1,
        Audio = 2,
        Photo = 3,
    }

    public enum StreamingCaptureMode
    {
        AudioAndVideo = 0,
        Audio = 1,
        Video = 2,
    }

    public enum PowerlineFrequency
    {
        Disabled = 0,
        FiftyHertz = 1,
        SixtyHertz = 2,
    }

    public sealed class MediaCaptureInitializationSettings
    {
        public string VideoDeviceId { get; set; }

        public string AudioDeviceId { get; set; }

        public StreamingCaptureMode StreamingCaptureMode { get; set; }
    }

    public sealed class MediaCapture : IDisposable
    {
        private readonly Dictionary<MediaStreamType, List<VideoEffectDefinition>> effects = new Dictionary<MediaStreamType, List<VideoEffectDefinition>>();

        private DeviceInformation videoDevice;

        private DeviceInformation audioDevice;

        private StorageFile recordFile;

        private bool disposed;

        public VideoDeviceController VideoDeviceController { get; private set; }

        public AudioDeviceController AudioDeviceController { get; private set; }

        /// <summary>
        /// Stand-in only: whether a preview is running.
        /// </summary>
        public bool IsPreviewing { get; private set; }

        /// <summary>
        /// Opens the devices named by the settings; an empty id takes the first device of its kind.
        /// An id that names no device fails, and so does video without any camera.
        /// </summary>
        public IAsyncAction InitializeAsync(MediaCaptureInitializationSettings settings)
        {
            return Task.Run(() =>
            {
                var mode = settings.StreamingCaptureMode;
                videoDevice = mode == StreamingCaptureMode.Audio ? null : Find(settings.VideoDeviceId, DeviceClass.VideoCapture);
                audioDevice = mode == StreamingCaptureMode.Video ? null : Find(settings.AudioDeviceId, DeviceClass.AudioCapture);
                if (mode != StreamingCaptureMode.Audio && videoDevice == null)
                {
                    throw new InvalidOperationException("No capture devices are available.");
                }

                VideoDeviceController = new VideoDeviceController(videoDevice == null ? new IMediaEncodingProperties[0] : videoDevice.Formats);
                AudioDeviceController = new AudioDeviceController(audioDevice == null ? new IMediaEncodingProperties[0] : audioDevice.Formats);
            }).AsAsyncAction();
        }

        public IAsyncAction StartPreviewAsync()
        {
            // Only the preview flag is set here; no video flows to any sink, unlike a real
            // preview.
            return Run(() => IsPreviewing = true);
        }

        public IAsyncAction StopPreviewAsync()
        {
            return Run(() => IsPreviewing = false);
        }

        public IAsyncAction AddEffectAsync(MediaStreamType mediaStreamType, string effectActivationID, PropertySet effectSettings)
        {
            // Only the definition is stored; no effect is loaded or applied to frames.
            return Run(() => Effects(mediaStreamType).Add(new VideoEffectDefinition(effectActivationID, effectSettings)));
        }

        public IAsyncAction ClearEffectsAsync(MediaStreamType mediaStreamType)
        {
            return Run(() => Effects(mediaStreamType).Clear());
        }

        /// <summary>
        /// Stand-in only: the effects now on a stream, in the order they were added.
        /// </summary>
        public IReadOnlyList<VideoEffectDefinition> GetEffects(MediaStreamType mediaStreamType)
        {
            return Effects(mediaStreamType).ToList();
        }

        /// <summary>
        /// Writes the record of the recording into the file: the devices, the profile and the
        /// effects on the record stream.
        /// </summary>
        public IAsyncAction StartRecordToStorageFileAsync(MediaEncodingProfile encodingProfile, StorageFile file)
        {
            return Run(() =>
            {
                // Instead of encoding media, this writes a text record when recording starts. The
                // file is therefore complete before StopRecordAsync appends its closing line.
                if (encodingProfile == null || file == null)
                {
                    throw new ArgumentNullException(encodingProfile == null ? "encodingProfile" : "file");
                }

                var record = new StringBuilder("recording\n");
                record.Append("video device: " + (videoDevice == null ? "none" : videoDevice.Name) + "\n");
                record.Append("audio device: " + (audioDevice == null ? "none" : audioDevice.Name) + "\n");
                record.Append(encodingProfile.Describe());
                foreach (var effect in Effects(MediaStreamType.VideoRecord))
                {
                    record.Append(effect);
                }

                File.WriteAllText(file.Path, record.ToString());
                recordFile = file;
            });
        }

        public IAsyncAction StopRecordAsync()
        {
            return Run(() =>
            {
                if (recordFile == null)
                {
                    throw new InvalidOperationException("The recording has not started.");
                }

                File.AppendAllText(recordFile.Path, "stopped\n");
                recordFile = null;
            });
        }

        /// <summary>
        /// Releases the devices; the capture object cannot be used after it.
        /// </summary>
        public void Dispose()
        {
            // Only a flag is set; nothing is released. Later calls through Run then throw
            // ObjectDisposedException.
            disposed = true;
        }

        private List<VideoEffectDefinition> Effects(MediaStreamType mediaStreamType)
        {
            List<VideoEffectDefinition> list;
            if (!effects.TryGetValue(mediaStreamType, out list))
            {
                list = new List<VideoEffectDefinition>();
                effects[mediaStreamType] = list;
            }

            return list;
        }

        private IAsyncAction Run(Action action)
        {
            return Task.Run(() =>
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(MediaCapture));
                }

                if (VideoDeviceController == null)
                {
                    throw new InvalidOperationException("The capture object has not been initialized.");
                }

                action();
            }).AsAsyncAction();
        }

        private static DeviceInformation Find(string id, DeviceClass kind)
        {
            var devices = DeviceInformation.StandInDevices.Where(device => device.Kind == kind);
            if (string.IsNullOrEmpty(id))
            {
                return devices.FirstOrDefault();
            }

            var found = devices.FirstOrDefault(device => device.Id == id);
            if (found == null)
            {
                throw new ArgumentException("No device has the id " + id + ".");
            }

            return found;
        }
    }
}

namespace Windows.Media.Devices
{
    using Windows.Media.Capture;

    public sealed class MediaDeviceControlCapabilities
    {
        internal MediaDeviceControlCapabilities(bool supported, double min, double max, double step, double @default, bool autoModeSupported)
        {
            Supported = supported;
            Min = min;
            Max = max;
            Step = step;
            Default = @default;
            AutoModeSupported = autoModeSupported;
        }

        public bool Supported { get; }

        public double Min { get; }

        public double Max { get; }

        public double Step { get; }

        public double Default { get; }

        public bool AutoModeSupported { get; }
    }

    /// <summary>
    /// One camera control. An unsupported control refuses every call; a value outside Min..Max is refused.
    /// </summary>
    public sealed class MediaDeviceControl
    {
        private double value;

        private bool auto;

        internal MediaDeviceControl(MediaDeviceControlCapabilities capabilities)
        {
            Capabilities = capabilities;
            value = capabilities.Default;
        }

        public MediaDeviceControlCapabilities Capabilities { get; }

        public bool TryGetValue(out double value)
        {
            value = Capabilities.Supported ? this.value : 0;
            return Capabilities.Supported;
        }

        public bool TrySetValue(double value)
        {
            if (!Capabilities.Supported || value < Capabilities.Min || value > Capabilities.Max)
            {
                return false;
            }

            this.value = value;
            return true;
        }

        public bool TryGetAuto(out bool value)
        {
            value = Capabilities.AutoModeSupported && auto;
            return Capabilities.AutoModeSupported;
        }

        public bool TrySetAuto(bool value)
        {
            if (!Capabilities.AutoModeSupported)
            {
                return false;
            }

            auto = value;
            return true;
        }
    }

    /// <summary>
    /// The stream formats a device offers and the one chosen for each stream (the first until one is set).
    /// </summary>
    public abstract class StreamFormats
    {
        private readonly IReadOnlyList<IMediaEncodingProperties> available;

        private readonly Dictionary<MediaStreamType, IMediaEncodingProperties> chosen = new Dictionary<MediaStreamType, IMediaEncodingProperties>();

        internal StreamFormats(IReadOnlyList<IMediaEncodingProperties> available)
        {
            this.available = available;
        }

        internal abstract bool Carries(MediaStreamType mediaStreamType);

        public IReadOnlyList<IMediaEncodingProperties> GetAvailableMediaStreamProperties(MediaStreamType mediaStreamType)
        {
            return Carries(mediaStreamType) ? available : new IMediaEncodingProperties[0];
        }

        public IMediaEncodingProperties GetMediaStreamProperties(MediaStreamType mediaStreamType)
        {
            IMediaEncodingProperties properties;
            return chosen.TryGetValue(mediaStreamType, out properties) ? properties : GetAvailableMediaStreamProperties(mediaStreamType).FirstOrDefault();
        }

        public IAsyncAction SetMediaStreamPropertiesAsync(MediaStreamType mediaStreamType, IMediaEncodingProperties mediaEncodingProperties)
        {
            return Task.Run(() =>
            {
                if (!GetAvailableMediaStreamProperties(mediaStreamType).Contains(mediaEncodingProperties))
                {
                    throw new ArgumentException("The device does not offer this format.", nameof(mediaEncodingProperties));
                }

                chosen[mediaStreamType] = mediaEncodingProperties;
            }).AsAsyncAction();
        }
    }

    public sealed class VideoDeviceController : StreamFormats
    {
        private PowerlineFrequency powerlineFrequency = PowerlineFrequency.FiftyHertz;

        internal VideoDeviceController(IReadOnlyList<IMediaEncodingProperties> formats)
            : base(formats)
        {
        }

        /// <summary>
        /// These fixed capabilities stand in for what a real camera reports. For example, Focus,
        /// Pan, Tilt and Roll are always unsupported here, and Brightness always spans -64 to 64.
        /// </summary>
        public MediaDeviceControl Brightness { get; } = Control(true, -64, 64, 1, 0, false);

        public MediaDeviceControl Contrast { get; } = Control(true, 0, 100, 1, 50, false);

        public MediaDeviceControl Hue { get; } = Control(true, -180, 180, 1, 0, false);

        public MediaDeviceControl Exposure { get; } = Control(true, -13, -1, 1, -6, true);

        public MediaDeviceControl Focus { get; } = Control(false, 0, 0, 0, 0, false);

        public MediaDeviceControl BacklightCompensation { get; } = Control(true, 0, 1, 1, 0, false);

        public MediaDeviceControl Pan { get; } = Control(false, 0, 0, 0, 0, false);

        public MediaDeviceControl Tilt { get; } = Control(false, 0, 0, 0, 0, false);

        public MediaDeviceControl Zoom { get; } = Control(true, 100, 400, 10, 100, false);

        public MediaDeviceControl WhiteBalance { get; } = Control(true, 2800, 6500, 10, 4600, true);

        public MediaDeviceControl Roll { get; } = Control(false, 0, 0, 0, 0, false);

        internal override bool Carries(MediaStreamType mediaStreamType)
        {
            return mediaStreamType != MediaStreamType.Audio;
        }

        public bool TryGetPowerlineFrequency(out PowerlineFrequency value)
        {
            value = powerlineFrequency;
            return true;
        }

        /// <summary>
        /// Every value is accepted and reported as set, whereas Windows returns false when the
        /// camera cannot apply the value.
        /// </summary>
        public bool TrySetPowerlineFrequency(PowerlineFrequency value)
        {
            powerlineFrequency = value;
            return true;
        }

        private static MediaDeviceControl Control(bool supported, double min, double max, double step, double @default, bool autoModeSupported)
        {
            return new MediaDeviceControl(new MediaDeviceControlCapabilities(supported, min, max, step, @default, autoModeSupported));
        }
    }

    public sealed class AudioDeviceController : StreamFormats
    {
        internal AudioDeviceController(IReadOnlyList<IMediaEncodingProperties> formats)
            : base(formats)
        {
        }

        public bool Muted { get; set; }

        public float VolumePercent { get; set; } = 100;

        internal override bool Carries(MediaStreamType mediaStreamType)
        {
            return mediaStreamType == MediaStreamType.Audio;
        }
    }
}
