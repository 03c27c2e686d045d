// Stand-in for the Windows Runtime device enumeration (Windows.Devices.Enumeration): this machine
// has no capture devices, so it lists stand-in ones, each with the stream formats it offers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Media.MediaProperties;

namespace Windows.Devices.Enumeration
{
    public enum DeviceClass
    {
        AudioCapture = 1,
        AudioRender = 2,
        VideoCapture = 4,
    }

    public sealed class DeviceInformation
    {
        /// <summary>
        /// The devices FindAllAsync lists: one camera, one microphone and one speaker. A test may
        /// replace them.
        /// </summary>
        public static readonly List<DeviceInformation> StandInDevices = new List<DeviceInformation>
        {
            new DeviceInformation(@"\\?\USB#VID_0001&PID_0001#camera", "Stand-in Camera", DeviceClass.VideoCapture,
                Video("YUY2", 640, 480, 30), Video("YUY2", 1280, 720, 10), Video("MJPG", 1920, 1080, 30)),
            new DeviceInformation(@"\\?\SWD#MMDEVAPI#microphone", "Stand-in Microphone", DeviceClass.AudioCapture,
                Audio(44100), Audio(48000)),
            new DeviceInformation(@"\\?\SWD#MMDEVAPI#speaker", "Stand-in Speaker", DeviceClass.AudioRender),
        };

        internal DeviceInformation(string id, string name, DeviceClass kind, params IMediaEncodingProperties[] formats)
        {
            Id = id;
            Name = name;
            Kind = kind;
            Formats = formats;
        }

        public string Id { get; }

        public string Name { get; }

        internal DeviceClass Kind { get; }

        internal IReadOnlyList<IMediaEncodingProperties> Formats { get; }

        public static IAsyncOperation<DeviceInformationCollection> FindAllAsync(DeviceClass deviceClass)
        {
            // Lists only the StandInDevices entries of the asked class, where Windows enumerates
            // the devices actually present.
            var found = StandInDevices.Where(device => device.Kind == deviceClass).ToList();
            return Task.FromResult(new DeviceInformationCollection(found)).AsAsyncOperation();
        }

        private static VideoEncodingProperties Video(string subtype, uint width, uint height, uint frameRate)
        {
            return new VideoEncodingProperties { Subtype = subtype, Width = width, Height = height, FrameRate = { Numerator = frameRate, Denominator = 1 } };
        }

        private static AudioEncodingProperties Audio(uint sampleRate)
        {
            return new AudioEncodingProperties { Subtype = "PCM", SampleRate = sampleRate, ChannelCount = 2, BitsPerSample = 16, Bitrate = sampleRate * 2 * 16 };
        }
    }

    public sealed class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> devices)
            : base(devices)
        {
        }
    }
}
