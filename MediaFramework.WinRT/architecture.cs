/*
 * Declares the data shapes and WinRT interface contracts for a media player, a video capture
 * component and a video editor. The effect, overlay and frame types are mutable holders.
 * EffectParameters nests the text and logo overlay structs and several effect-specific structs
 * into one sequentially laid out record for native interop. The three interfaces carry WinRT
 * metadata that ties each one to a single runtime class, and they expose start, stop and logo
 * calls as IAsyncAction or IAsyncOperation<bool>. EncodingEventArgs hands the video and audio
 * option classes to its consumers read-only.
 */
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Every property passes straight through to its backing field, so nothing here validates or
    /// clamps a value; Amount accepts any double, including negative numbers or NaN.
    /// </summary>
    internal class EffectSettings
    {
        private EffectType effect;
        private double amount;
        /// <summary>
        /// The flags default to false, so a new instance stays disabled and not reversed until they
        /// are set.
        /// </summary>
        private bool isEnabled;
        private bool isReversed;
        public EffectType Effect
        {
            get
            {
                return effect;
            }
            set
            {
                this.effect = value;
            }
        }
        public double Amount
        {
            get
            {
                return amount;
            }
            set
            {
                this.amount = value;
            }
        }
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                this.isEnabled = value;
            }
        }
        public bool IsReversed
        {
            get
            {
                return isReversed;
            }
            set
            {
                this.isReversed = value;
            }
        }
    }
    /// <summary>
    /// Nothing here ties the length of Pixels to Width and Height, so code that reads the buffer
    /// cannot assume it matches the dimensions.
    /// </summary>
    internal struct RawFrame
    {
        public uint Width;
        public uint Height;
        public byte[] Pixels;
    }
    /// <summary>
    /// Because this is a struct, assignment copies it, so editing a copy read from
    /// EffectParameters.Text leaves the original unchanged.
    /// </summary>
    internal struct TextOverlaySettings
    {
        public bool Enabled;
        public bool Shadow;
        public bool Outline;
        public int OutlineWidth;
        public int Alpha;
        public bool Bold;
        public int FontSize;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.FontWeight FontWeight;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.FontStyle FontStyle;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.FontStretch FontStretch;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.TextAlignment TextAlignment;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.ParagraphAlignment ParagraphAlignment;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.WordWrapping WordWrapping;
        public VisioForge.MediaFramework.WinRT.Classes.D2DTypes.ReadingDirection ReadingDirection;
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int Rotation;
        public int Angle;
        public bool Underline;
        public int ShadowOffsetX;
        public int ShadowOffsetY;
        /// <summary>
        /// The colour channels, Alpha and ColorAlpha are plain ints, and this struct enforces no
        /// range on them.
        /// </summary>
        public int Red;
        public int Green;
        public int Blue;
        public int ColorAlpha;
        public int BorderWidth;
        public int BorderHeight;
        public bool Italic;
        public int MarginLeft;
        public int MarginTop;
        public int MarginRight;
        public int MarginBottom;
        public int Spacing;
        public int LineHeight;
        /// <summary>
        /// Text, FontFamily and Locale are references, so they are null in a default-constructed
        /// struct.
        /// </summary>
        public string Text;
        public string FontFamily;
        public bool WrapText;
        public string Locale;
    }
    /// <summary>
    /// X and Y are uint, so a logo cannot be placed at negative coordinates.
    /// </summary>
    internal struct LogoOverlaySettings
    {
        public bool Enabled;
        public bool Transparent;
        public uint Width;
        public uint Height;
        public byte[] ImageData;
        public uint X;
        public uint Y;
    }
    /// <summary>
    /// Sequential layout keeps the fields in their declared order, so reordering or inserting
    /// fields changes the layout that native code sees. CharSet.Ansi selects single-byte character
    /// marshaling for strings in this struct.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
    internal struct EffectParameters
    {
        public EffectType Effect;

        public int Intensity;

        /// <summary>
        /// StartTime and StopTime are long, so each marshals as a 64-bit integer.
        /// </summary>
        public long StartTime;

        public long StopTime;

        /// <summary>
        /// UnmanagedType.Bool marshals this flag as a 4-byte Win32 BOOL rather than a single byte,
        /// which sets the offsets of the int fields after it.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Bool)]
        public bool Enabled;

        public int Red;

        public int Green;

        public int Blue;

        public double Scale;

        public double Rotation;

        public int Threshold;

        public int Radius;

        public int Strength;

        public int Sigma;

        public int Levels;

        public int Steps;

        public int Offset;

        public int Count;

        public int Span;

        public int Length;

        public int Index;

        /// <summary>
        /// Each nested settings struct is laid out inline in this record rather than referenced
        /// through a pointer, so its size adds directly to the overall layout.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.TextOverlaySettings Text;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.LogoOverlaySettings Logo;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.VFDenoiseCAST Denoise;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.VFDeintBlend Deinterlace;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.VFZoom Zoom;

        [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public VisioForge.MediaFramework.WinRT.Classes.VFPan Pan;
    }
}
namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ExclusiveTo limits implementation of this interface to the VFMediaPlayer runtime class. The
    /// Guid is the interface identity used when the interface is queried, so changing it breaks
    /// binding with existing metadata.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFMediaPlayer)), Windows.Foundation.Metadata.Guid(3993776440u, 32180, 22888, 96, 34, 103, 182, 65, 223, 207, 113)]
    internal interface IMediaPlayer
    {
        /// <summary>
        /// Takes the XAML MediaElement used for playback; [In] marks the parameter as input-only
        /// for marshaling.
        /// </summary>
        void Init([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.MediaElement me);
        void Pause();
        /// <summary>
        /// Among the playback controls, only Play is asynchronous; Pause, Resume and Stop return
        /// directly, while Play completes through its IAsyncAction.
        /// </summary>
        Windows.Foundation.IAsyncAction Play();
        void Resume();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        void Stop();
        /// <summary>
        /// Reads the logo by file name from the given StorageFolder and places it at unsigned x and
        /// y; the load finishes when the returned action completes.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        /// <summary>
        /// Clear and Update are synchronous on the player, whereas the capture interface returns
        /// IAsyncAction for both.
        /// </summary>
        void Video_Effects_Clear();
        void Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Both properties have private setters, so only code inside this class can assign them and
    /// event handlers can only read them.
    /// </summary>
    internal class EncodingEventArgs : System.EventArgs
    {
        private VideoOptions video;
        private AudioOptions audio;
        public VisioForge.MediaFramework.WinRT.Types.VideoOptions Video
        {
            get;
            private set;
        }
        public VisioForge.MediaFramework.WinRT.Types.AudioOptions Audio
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Video encoding settings held as unsigned pass-through properties with no validation, so zero
    /// width, height, frame rate or bit rate is accepted and nothing keeps BitRate within
    /// MaxBitRate.
    /// </summary>
    internal class VideoOptions
    {
        private VideoResolution resolution;
        private uint width;
        private uint height;
        private uint frameRate;
        private uint bitRate;
        private uint keyFrameInterval;
        private uint maxBitRate;
        private uint profile;
        /// <summary>
        /// Resolution is stored separately from Width and Height, and setting one does not update
        /// the others.
        /// </summary>
        public VideoResolution Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                this.resolution = value;
            }
        }
        public uint Width
        {
            get
            {
                return width;
            }
            set
            {
                this.width = value;
            }
        }
        public uint Height
        {
            get
            {
                return height;
            }
            set
            {
                this.height = value;
            }
        }
        public uint FrameRate
        {
            get
            {
                return frameRate;
            }
            set
            {
                this.frameRate = value;
            }
        }
        public uint BitRate
        {
            get
            {
                return bitRate;
            }
            set
            {
                this.bitRate = value;
            }
        }
        public uint KeyFrameInterval
        {
            get
            {
                return keyFrameInterval;
            }
            set
            {
                this.keyFrameInterval = value;
            }
        }
        public uint MaxBitRate
        {
            get
            {
                return maxBitRate;
            }
            set
            {
                this.maxBitRate = value;
            }
        }
        public uint Profile
        {
            get
            {
                return profile;
            }
            set
            {
                this.profile = value;
            }
        }
    }
    /// <summary>
    /// These are plain unsigned settings with no cross-checks, so Quality, BitRate, SampleRate,
    /// Channels and BitsPerSample can contradict one another.
    /// </summary>
    internal class AudioOptions
    {
        private EncodingQuality quality;
        private uint channels;
        private uint sampleRate;
        private uint bitsPerSample;
        private uint bitRate;
        public EncodingQuality Quality
        {
            get
            {
                return quality;
            }
            set
            {
                this.quality = value;
            }
        }
        public uint Channels
        {
            get
            {
                return channels;
            }
            set
            {
                this.channels = value;
            }
        }
        public uint SampleRate
        {
            get
            {
                return sampleRate;
            }
            set
            {
                this.sampleRate = value;
            }
        }
        public uint BitsPerSample
        {
            get
            {
                return bitsPerSample;
            }
            set
            {
                this.bitsPerSample = value;
            }
        }
        public uint BitRate
        {
            get
            {
                return bitRate;
            }
            set
            {
                this.bitRate = value;
            }
        }
    }
}
namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Carries the same kind of metadata as IMediaPlayer, but binds this interface exclusively to
    /// VFVideoCapture under its own Guid.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFVideoCapture)), Windows.Foundation.Metadata.Guid(463379870u, 28297, 24016, 117, 64, 202, 84, 68, 141, 118, 115)]
    internal interface IVideoCapture
    {
        /// <summary>
        /// Returns the volume as a float and the mute state through the out parameter, so one call
        /// yields both values.
        /// </summary>
        float Audio_CaptureDevice_Volume_Get(out bool mute);
        /// <summary>
        /// Sets volume and mute together; the interface enforces no range on volumePercent.
        /// </summary>
        void Audio_CaptureDevice_Volume_Set([System.Runtime.InteropServices.In()] float volumePercent, [System.Runtime.InteropServices.In()] bool mute);
        Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        /// <summary>
        /// Reports its outcome as a bool, where the other setters here return nothing.
        /// </summary>
        bool CameraControl_PowerlineFrequency_Set([System.Runtime.InteropServices.In()] Windows.Media.Capture.PowerlineFrequency frequency);
        /// <summary>
        /// Init and StartCapture yield IAsyncOperation&lt;bool&gt;, so their bool result is
        /// available only once the operation completes.
        /// </summary>
        Windows.Foundation.IAsyncOperation<bool> Init();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        Windows.Foundation.IAsyncOperation<bool> StartCapture();
        Windows.Foundation.IAsyncAction StartDevice();
        Windows.Foundation.IAsyncAction StartPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        Windows.Foundation.IAsyncAction StopCapture();
        /// <summary>
        /// StopDevice is synchronous, while StartDevice returns an IAsyncAction.
        /// </summary>
        void StopDevice();
        Windows.Foundation.IAsyncAction StopPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        Windows.Foundation.IAsyncAction Test();
        /// <summary>
        /// The preview and capture flags choose which outputs receive the logo; the folder, file
        /// name and unsigned position work as in the other two interfaces.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] bool preview, [System.Runtime.InteropServices.In()] bool capture, [System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        /// <summary>
        /// Clear and Update are asynchronous here, so a caller that needs the clear finished before
        /// adding a logo has to await it.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Clear();
        Windows.Foundation.IAsyncAction Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// WinRT metadata that binds this interface exclusively to VFVideoEdit.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFVideoEdit)), Windows.Foundation.Metadata.Guid(3952676109u, 50661, 22803, 81, 115, 12, 246, 155, 31, 201, 16)]
    internal interface IVideoEdit
    {
        Windows.Foundation.IAsyncAction Cancel();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        /// <summary>
        /// Start yields its bool only after the operation completes, while Cancel returns an
        /// IAsyncAction that can be awaited.
        /// </summary>
        Windows.Foundation.IAsyncOperation<bool> Start();
        /// <summary>
        /// Has the same signature as the player's logo call; this interface has no Update member,
        /// and its Clear is synchronous.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        void Video_Effects_Clear();
    }
}
