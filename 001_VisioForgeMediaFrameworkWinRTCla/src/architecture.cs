namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are positional, from Brightness = 0 to Blur = 9. Add new effects only at the end so
    /// stored or passed values keep their meaning.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum EffectType
    {
        Brightness,
        Contrast,
        Saturation,
        Invert,
        Grayscale,
        Sharp,
        Sepia,
        Posterize,
        Emboss,
        Blur,
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout: the two ints precede the two doubles, and that order is part of the
    /// binary layout.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi), Windows.Foundation.Metadata.Version(117440512u)]
    public struct VFDeintBlend
    {
        public int BlendThresh1;
        public int BlendThresh2;
        public double BlendConstants1;
        public double BlendConstants2;
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sequential layout of ten ints. Field order is the binary layout, so keep it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi), Windows.Foundation.Metadata.Version(117440512u)]
    public struct VFDenoiseCAST
    {
        public int TemporalDifferenceThreshold;
        public int NumberOfMotionPixelsThreshold;
        public int StrongEdgeThreshold;
        public int BlockWidth;
        public int BlockHeight;
        public int EdgePixelWeight;
        public int NonEdgePixelWeight;
        public int GaussianThresholdY;
        public int GaussianThresholdUV;
        public int HistoryWeight;
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Start and stop rectangles, each given as position plus size. Field order is the binary
    /// layout.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi), Windows.Foundation.Metadata.Version(117440512u)]
    public struct VFPan
    {
        public int startX;
        public int startY;
        public int startWidth;
        public int startHeight;
        public int stopX;
        public int stopY;
        public int stopWidth;
        public int stopHeight;
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Two double zoom factors followed by two int shifts, laid out in that order.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi), Windows.Foundation.Metadata.Version(117440512u)]
    public struct VFZoom
    {
        public double zoomX;
        public double zoomY;
        public int shiftX;
        public int shiftY;
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Plain holder for one effect's kind, amount and enabled/reversed flags. The setters accept
    /// any value without checks.
    /// </summary>
    internal class EffectSettings
    {
        private EffectType effect;
        private double amount;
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
    /// Pixels carries no stride or format of its own, so its meaning depends on Width and Height
    /// being set to match it.
    /// </summary>
    internal struct RawFrame
    {
        public uint Width;
        public uint Height;
        public byte[] Pixels;
    }
    internal class TextOverlaySettings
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
        public string Text;
        public string FontFamily;
        public bool WrapText;
        public string Locale;
    }
    /// <summary>
    /// Width, Height, X and Y are unsigned, so a logo position can never be negative.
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
    /// Layout is sequential, so field order is the binary layout. Insert, remove or reorder fields
    /// only together with every reader of this block.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
    internal struct EffectParameters
    {
        public EffectType Effect;

        public int Intensity;

        /// <summary>
        /// StartTime and StopTime are 64-bit and bound the span in which the effect applies.
        /// </summary>
        public long StartTime;

        public long StopTime;

        /// <summary>
        /// Marshalled as a 4-byte Win32 BOOL, not a 1-byte bool, so the offsets of the fields after
        /// it depend on this attribute.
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
        /// The nested blocks below are laid out inline, in this order, after Index.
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
namespace VisioForge.MediaFramework.WinRT.Classes.D2DTypes
{
    using System;
    using System.Runtime.InteropServices;

    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum FontStretch
    {
        /// <summary>
        /// Members take implicit values by position, so UNDEFINED is 0 and NORMAL lands on 5, which
        /// is why MEDIUM = 5 is an alias of NORMAL rather than a new value. Inserting or reordering
        /// a member above NORMAL would shift every later value.
        /// </summary>
        DWRITE_FONT_STRETCH_UNDEFINED,
        DWRITE_FONT_STRETCH_ULTRA_CONDENSED,
        DWRITE_FONT_STRETCH_EXTRA_CONDENSED,
        DWRITE_FONT_STRETCH_CONDENSED,
        DWRITE_FONT_STRETCH_SEMI_CONDENSED,
        DWRITE_FONT_STRETCH_NORMAL,
        DWRITE_FONT_STRETCH_MEDIUM = 5,
        /// <summary>
        /// Numbering carries on from the explicit MEDIUM = 5, so SEMI_EXPANDED is 6 and
        /// ULTRA_EXPANDED is 9.
        /// </summary>
        DWRITE_FONT_STRETCH_SEMI_EXPANDED,
        DWRITE_FONT_STRETCH_EXPANDED,
        DWRITE_FONT_STRETCH_EXTRA_EXPANDED,
        DWRITE_FONT_STRETCH_ULTRA_EXPANDED,
    }
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum FontStyle
    {
        DWRITE_FONT_STYLE_NORMAL,
        DWRITE_FONT_STYLE_OBLIQUE,
        DWRITE_FONT_STYLE_ITALIC,
    }
    /// <summary>
    /// Several names share one value (200, 400, 600, 800, 900, 950). Converting such a value back
    /// to a name may give either alias, so compare numbers, not names.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum FontWeight
    {
        DWRITE_FONT_WEIGHT_THIN = 100,
        DWRITE_FONT_WEIGHT_EXTRA_LIGHT = 200,
        DWRITE_FONT_WEIGHT_ULTRA_LIGHT = 200,
        DWRITE_FONT_WEIGHT_LIGHT = 300,
        DWRITE_FONT_WEIGHT_SEMI_LIGHT = 350,
        DWRITE_FONT_WEIGHT_NORMAL = 400,
        DWRITE_FONT_WEIGHT_REGULAR = 400,
        DWRITE_FONT_WEIGHT_MEDIUM = 500,
        DWRITE_FONT_WEIGHT_DEMI_BOLD = 600,
        DWRITE_FONT_WEIGHT_SEMI_BOLD = 600,
        DWRITE_FONT_WEIGHT_BOLD = 700,
        DWRITE_FONT_WEIGHT_EXTRA_BOLD = 800,
        DWRITE_FONT_WEIGHT_ULTRA_BOLD = 800,
        DWRITE_FONT_WEIGHT_BLACK = 900,
        DWRITE_FONT_WEIGHT_HEAVY = 900,
        DWRITE_FONT_WEIGHT_EXTRA_BLACK = 950,
        DWRITE_FONT_WEIGHT_ULTRA_BLACK = 950,
    }
    /// <summary>
    /// NEAR = 0, FAR = 1, CENTER = 2 is not visual order. Keep this order, because the values are
    /// positional.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum ParagraphAlignment
    {
        DWRITE_PARAGRAPH_ALIGNMENT_NEAR,
        DWRITE_PARAGRAPH_ALIGNMENT_FAR,
        DWRITE_PARAGRAPH_ALIGNMENT_CENTER,
    }
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum ReadingDirection
    {
        DWRITE_READING_DIRECTION_LEFT_TO_RIGHT,
        DWRITE_READING_DIRECTION_RIGHT_TO_LEFT,
    }
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum TextAlignment
    {
        DWRITE_TEXT_ALIGNMENT_LEADING,
        DWRITE_TEXT_ALIGNMENT_TRAILING,
        DWRITE_TEXT_ALIGNMENT_CENTER,
        DWRITE_TEXT_ALIGNMENT_JUSTIFIED,
    }
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum WordWrapping
    {
        DWRITE_WORD_WRAPPING_WRAP,
        DWRITE_WORD_WRAPPING_NO_WRAP,
    }
}
namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ExclusiveTo ties this interface to VFMediaPlayer alone. The interface is identified by its
    /// GUID, so changing any signature here needs a new GUID.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFMediaPlayer)), Windows.Foundation.Metadata.Guid(3993776440u, 32180, 22888, 96, 34, 103, 182, 65, 223, 207, 113)]
    internal interface IMediaPlayer
    {
        void Init([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.MediaElement me);
        void Pause();
        /// <summary>
        /// Play is asynchronous while Pause, Resume and Stop return at once.
        /// </summary>
        Windows.Foundation.IAsyncAction Play();
        void Resume();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        void Stop();
        /// <summary>
        /// Asynchronous because the logo is loaded from a storage folder. X and Y are unsigned
        /// offsets.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        void Video_Effects_Clear();
        void Video_Effects_Update();
    }

    /// <summary>
    /// Activatable with no factory, so it is created through its parameterless constructor.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ActivatableAttribute(117440512u)]
    public sealed class VFMediaPlayer : IMediaPlayer
    {
        public extern VFMediaPlayer();
        public extern void Init([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.MediaElement me);
        public extern void Pause();
        public extern Windows.Foundation.IAsyncAction Play();
        public extern void Resume();
        public extern void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        public extern void Stop();
        public extern Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        public extern void Video_Effects_Clear();
        public extern void Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Auto = 0 comes first, so a zero-initialised value means Auto.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum EncodingQuality
    {
        Auto,
        High,
        Medium,
        Low,
    }
    /// <summary>
    /// Auto = 0 comes first, so a zero-initialised value means Auto.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    internal enum VideoResolution
    {
        Auto,
        HD1080p,
        HD720p,
        WVGA,
        NTSC,
        PAL,
        VGA,
        QVGA,
    }
    /// <summary>
    /// Debug = 0, Warning = 1, Error = 2, ordered by severity.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u)]
    public enum DebugLevel
    {
        Debug,
        Warning,
        Error,
    }
    /// <summary>
    /// Activatable through IErrorsEventArgsFactory, so this constructor and CreateInstance must
    /// keep the same parameters in the same order.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ActivatableAttribute(typeof(IErrorsEventArgsFactory), 117440512u)]
    public sealed class ErrorsEventArgs : ErrorEventBase
    {
        public extern ErrorsEventArgs([System.Runtime.InteropServices.In()] VisioForge.MediaFramework.WinRT.Types.DebugLevel level, [System.Runtime.InteropServices.In()] string message);
    }
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.Guid(4088719954u, 12849, 21558, 122, 113, 198, 104, 58, 114, 223, 147), Windows.Foundation.Metadata.ExclusiveTo(typeof(ErrorsEventArgs))]
    internal interface IErrorsEventArgsFactory
    {
        VisioForge.MediaFramework.WinRT.Types.ErrorsEventArgs CreateInstance([System.Runtime.InteropServices.In()] VisioForge.MediaFramework.WinRT.Types.DebugLevel level, [System.Runtime.InteropServices.In()] string message);
    }
    /// <summary>
    /// Activatable through IProgressEventArgsFactory, so this constructor and CreateInstance must
    /// keep the same single double parameter.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ActivatableAttribute(typeof(IProgressEventArgsFactory), 117440512u)]
    public sealed class ProgressEventArgs : ProgressEventBase
    {
        public extern ProgressEventArgs([System.Runtime.InteropServices.In()] double progress);
    }
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.Guid(610327306u, 19444, 23761, 70, 38, 144, 78, 184, 98, 199, 176), Windows.Foundation.Metadata.ExclusiveTo(typeof(ProgressEventArgs))]
    internal interface IProgressEventArgsFactory
    {
        VisioForge.MediaFramework.WinRT.Types.ProgressEventArgs CreateInstance([System.Runtime.InteropServices.In()] double progress);
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Video and Audio can only be set from inside this class. With no constructor shown, both stay
    /// null.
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
    /// ExclusiveTo ties this interface to VFVideoCapture, and the GUID fixes its identity, so
    /// changing a signature needs a new GUID.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFVideoCapture)), Windows.Foundation.Metadata.Guid(463379870u, 28297, 24016, 117, 64, 202, 84, 68, 141, 118, 115)]
    internal interface IVideoCapture
    {
        /// <summary>
        /// The level comes back as the return value and the mute state through the out parameter,
        /// so one call reads both.
        /// </summary>
        float Audio_CaptureDevice_Volume_Get(out bool mute);
        /// <summary>
        /// Volume and mute are always set together, so keep the current mute state when only the
        /// volume changes.
        /// </summary>
        void Audio_CaptureDevice_Volume_Set([System.Runtime.InteropServices.In()] float volumePercent, [System.Runtime.InteropServices.In()] bool mute);
        Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        /// <summary>
        /// Reports success as a bool rather than by throwing, so callers should check the result.
        /// </summary>
        bool CameraControl_PowerlineFrequency_Set([System.Runtime.InteropServices.In()] Windows.Media.Capture.PowerlineFrequency frequency);
        /// <summary>
        /// Asynchronous with a bool result, so a failed initialisation can show up as false rather
        /// than as an exception.
        /// </summary>
        Windows.Foundation.IAsyncOperation<bool> Init();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        Windows.Foundation.IAsyncOperation<bool> StartCapture();
        Windows.Foundation.IAsyncAction StartDevice();
        Windows.Foundation.IAsyncAction StartPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        Windows.Foundation.IAsyncAction StopCapture();
        void StopDevice();
        Windows.Foundation.IAsyncAction StopPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        Windows.Foundation.IAsyncAction Test();
        /// <summary>
        /// Preview and capture are separate flags, so a logo can apply to one path, the other, or
        /// both.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] bool preview, [System.Runtime.InteropServices.In()] bool capture, [System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        /// <summary>
        /// Asynchronous here, unlike the synchronous Clear on the player and editor.
        /// </summary>
        Windows.Foundation.IAsyncAction Video_Effects_Clear();
        Windows.Foundation.IAsyncAction Video_Effects_Update();
    }

    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ActivatableAttribute(117440512u)]
    public sealed class VFVideoCapture : IVideoCapture
    {
        public extern VFVideoCapture();
        public extern float Audio_CaptureDevice_Volume_Get(out bool mute);
        public extern void Audio_CaptureDevice_Volume_Set([System.Runtime.InteropServices.In()] float volumePercent, [System.Runtime.InteropServices.In()] bool mute);
        public extern Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        public extern bool CameraControl_PowerlineFrequency_Set([System.Runtime.InteropServices.In()] Windows.Media.Capture.PowerlineFrequency frequency);
        public extern Windows.Foundation.IAsyncOperation<bool> Init();
        public extern void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        public extern Windows.Foundation.IAsyncOperation<bool> StartCapture();
        public extern Windows.Foundation.IAsyncAction StartDevice();
        public extern Windows.Foundation.IAsyncAction StartPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        public extern Windows.Foundation.IAsyncAction StopCapture();
        public extern void StopDevice();
        public extern Windows.Foundation.IAsyncAction StopPreview([System.Runtime.InteropServices.In()] Windows.UI.Xaml.Controls.CaptureElement screen);
        public extern Windows.Foundation.IAsyncAction Test();
        public extern Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] bool preview, [System.Runtime.InteropServices.In()] bool capture, [System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        public extern Windows.Foundation.IAsyncAction Video_Effects_Clear();
        public extern Windows.Foundation.IAsyncAction Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ExclusiveTo ties this interface to VFVideoEdit, and the GUID fixes its identity, so changing
    /// a signature needs a new GUID.
    /// </summary>
    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ExclusiveTo(typeof(VFVideoEdit)), Windows.Foundation.Metadata.Guid(3952676109u, 50661, 22803, 81, 115, 12, 246, 155, 31, 201, 16)]
    internal interface IVideoEdit
    {
        Windows.Foundation.IAsyncAction Cancel();
        void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        /// <summary>
        /// Start finishes with a bool result, and Cancel is a separate asynchronous call.
        /// </summary>
        Windows.Foundation.IAsyncOperation<bool> Start();
        Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        void Video_Effects_Clear();
    }

    [Windows.Foundation.Metadata.Version(117440512u), Windows.Foundation.Metadata.ActivatableAttribute(117440512u)]
    public sealed class VFVideoEdit : IVideoEdit
    {
        public extern VFVideoEdit();
        public extern Windows.Foundation.IAsyncAction Cancel();
        public extern void SetLicenseKey([System.Runtime.InteropServices.In()] string license);
        public extern Windows.Foundation.IAsyncOperation<bool> Start();
        public extern Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([System.Runtime.InteropServices.In()] Windows.Storage.StorageFolder folder, [System.Runtime.InteropServices.In()] string filename, [System.Runtime.InteropServices.In()] uint x, [System.Runtime.InteropServices.In()] uint y);
        public extern void Video_Effects_Clear();
    }
}
