#pragma warning disable 0108
#pragma warning disable 0169
#pragma warning disable 0649
#pragma warning disable 1591
#pragma warning disable 8305
#pragma warning disable 8655
#pragma warning disable 8669
#pragma warning disable 8670
namespace VisioForge.MediaFramework.WinRT
{
    [global::Windows.Foundation.Metadata.ExclusiveToAttribute(typeof(global::VisioForge.MediaFramework.WinRT.VideoCapture.VFVideoCapture))]
    [global::Windows.Foundation.Metadata.GuidAttribute(463379870, 28297, 24016, 117, 64, 202, 84, 68, 141, 118, 115)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal interface IVideoCapture
    {
        float Audio_CaptureDevice_Volume_Get(out bool mute);
        void Audio_CaptureDevice_Volume_Set([global::System.Runtime.InteropServices.In] float volumePercent, [global::System.Runtime.InteropServices.In] bool mute);
        global::Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        bool CameraControl_PowerlineFrequency_Set([global::System.Runtime.InteropServices.In] global::Windows.Media.Capture.PowerlineFrequency frequency);
        global::Windows.Foundation.IAsyncOperation<bool> Init();
        void SetLicenseKey([global::System.Runtime.InteropServices.In] string license);
        global::Windows.Foundation.IAsyncOperation<bool> StartCapture();
        global::Windows.Foundation.IAsyncAction StartDevice();
        global::Windows.Foundation.IAsyncAction StartPreview([global::System.Runtime.InteropServices.In] global::Windows.UI.Xaml.Controls.CaptureElement screen);
        global::Windows.Foundation.IAsyncAction StopCapture();
        void StopDevice();
        global::Windows.Foundation.IAsyncAction StopPreview([global::System.Runtime.InteropServices.In] global::Windows.UI.Xaml.Controls.CaptureElement screen);
        global::Windows.Foundation.IAsyncAction Test();
        global::Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([global::System.Runtime.InteropServices.In] bool preview, [global::System.Runtime.InteropServices.In] bool capture, [global::System.Runtime.InteropServices.In] global::Windows.Storage.StorageFolder folder, [global::System.Runtime.InteropServices.In] string filename, [global::System.Runtime.InteropServices.In] uint x, [global::System.Runtime.InteropServices.In] uint y);
        global::Windows.Foundation.IAsyncAction Video_Effects_Clear();
        global::Windows.Foundation.IAsyncAction Video_Effects_Update();
    }
    [global::Windows.Foundation.Metadata.ExclusiveToAttribute(typeof(global::VisioForge.MediaFramework.WinRT.Types.ProgressEventArgs))]
    [global::Windows.Foundation.Metadata.GuidAttribute(610327306, 19444, 23761, 70, 38, 144, 78, 184, 98, 199, 176)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal interface IProgressEventArgsFactory
    {
        global::VisioForge.MediaFramework.WinRT.Types.ProgressEventArgs CreateProgressEventArgs([global::System.Runtime.InteropServices.In] double progress);
    }
    [global::Windows.Foundation.Metadata.ExclusiveToAttribute(typeof(global::VisioForge.MediaFramework.WinRT.Types.ErrorsEventArgs))]
    [global::Windows.Foundation.Metadata.GuidAttribute(4088719954, 12849, 21558, 122, 113, 198, 104, 58, 114, 223, 147)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal interface IErrorsEventArgsFactory
    {
        global::VisioForge.MediaFramework.WinRT.Types.ErrorsEventArgs CreateErrorsEventArgs([global::System.Runtime.InteropServices.In] global::VisioForge.MediaFramework.WinRT.Types.DebugLevel level, [global::System.Runtime.InteropServices.In] string message);
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    [global::Windows.Foundation.Metadata.ActivatableAttribute(typeof(global::VisioForge.MediaFramework.WinRT.IErrorsEventArgsFactory), 117440512)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public sealed class ErrorsEventArgs : global::EventArgsBase
    {
        public extern ErrorsEventArgs([global::System.Runtime.InteropServices.In] global::VisioForge.MediaFramework.WinRT.Types.DebugLevel level, [global::System.Runtime.InteropServices.In] string message);
    }
    [global::Windows.Foundation.Metadata.ActivatableAttribute(typeof(global::VisioForge.MediaFramework.WinRT.IProgressEventArgsFactory), 117440512)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public sealed class ProgressEventArgs : global::ProgressBase
    {
        public extern ProgressEventArgs([global::System.Runtime.InteropServices.In] double progress);
    }
}
namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    [global::Windows.Foundation.Metadata.ActivatableAttribute(117440512)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public sealed class VFVideoCapture : global::VisioForge.MediaFramework.WinRT.IVideoCapture
    {
        public extern VFVideoCapture();
        public extern float Audio_CaptureDevice_Volume_Get(out bool mute);
        public extern void Audio_CaptureDevice_Volume_Set([global::System.Runtime.InteropServices.In] float volumePercent, [global::System.Runtime.InteropServices.In] bool mute);
        public extern global::Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        public extern bool CameraControl_PowerlineFrequency_Set([global::System.Runtime.InteropServices.In] global::Windows.Media.Capture.PowerlineFrequency frequency);
        public extern global::Windows.Foundation.IAsyncOperation<bool> Init();
        public extern void SetLicenseKey([global::System.Runtime.InteropServices.In] string license);
        public extern global::Windows.Foundation.IAsyncOperation<bool> StartCapture();
        public extern global::Windows.Foundation.IAsyncAction StartDevice();
        public extern global::Windows.Foundation.IAsyncAction StartPreview([global::System.Runtime.InteropServices.In] global::Windows.UI.Xaml.Controls.CaptureElement screen);
        public extern global::Windows.Foundation.IAsyncAction StopCapture();
        public extern void StopDevice();
        public extern global::Windows.Foundation.IAsyncAction StopPreview([global::System.Runtime.InteropServices.In] global::Windows.UI.Xaml.Controls.CaptureElement screen);
        public extern global::Windows.Foundation.IAsyncAction Test();
        public extern global::Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([global::System.Runtime.InteropServices.In] bool preview, [global::System.Runtime.InteropServices.In] bool capture, [global::System.Runtime.InteropServices.In] global::Windows.Storage.StorageFolder folder, [global::System.Runtime.InteropServices.In] string filename, [global::System.Runtime.InteropServices.In] uint x, [global::System.Runtime.InteropServices.In] uint y);
        public extern global::Windows.Foundation.IAsyncAction Video_Effects_Clear();
        public extern global::Windows.Foundation.IAsyncAction Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes
{
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public struct VFDeintBlend
    {
        public int BlendThresh1;
        public int BlendThresh2;
        public double BlendConstants1;
        public double BlendConstants2;
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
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
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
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
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public struct VFZoom
    {
        public double zoomX;
        public double zoomY;
        public int shiftX;
        public int shiftY;
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum VideoEffect
    {
        Brightness = 0,
        Contrast = 1,
        Saturation = 2,
        Invert = 3,
        Grayscale = 4,
        Sharp = 5,
        Sepia = 6,
        Posterize = 7,
        Emboss = 8,
        Blur = 9,
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public enum DebugLevel
    {
        Debug = 0,
        Warning = 1,
        Error = 2,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum WinRTDebugLevel
    {
        Debug = 0,
        Warning = 1,
        Error = 2,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum VideoQuality
    {
        Auto = 0,
        High = 1,
        Medium = 2,
        Low = 3,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum CameraProperty
    {
        Brightness = 0,
        Hue = 1,
        Exposure = 2,
        Contrast = 3,
        Focus = 4,
        BacklightCompensation = 5,
        Pan = 6,
        Tilt = 7,
        Zoom = 8,
        WhiteBalance = 9,
        Roll = 10,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum OutputFormat
    {
        WMV = 0,
        MP4 = 1,
        WMA = 2,
        M4A_AAC = 3,
        MP3 = 4,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum StreamSourceType
    {
        VideoSource = 0,
        AudioSource = 1,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum VideoResolution
    {
        Auto = 0,
        HD1080p = 1,
        HD720p = 2,
        WVGA = 3,
        NTSC = 4,
        PAL = 5,
        VGA = 6,
        QVGA = 7,
    }
}
namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    [global::Windows.Foundation.Metadata.ActivatableAttribute(117440512)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public sealed class VFMediaPlayer : global::VisioForge.MediaFramework.WinRT.IMediaPlayer
    {
        public extern VFMediaPlayer();
        public extern void Init([global::System.Runtime.InteropServices.In] global::Windows.UI.Xaml.Controls.MediaElement me);
        public extern void Pause();
        public extern global::Windows.Foundation.IAsyncAction Play();
        public extern void Resume();
        public extern void SetLicenseKey([global::System.Runtime.InteropServices.In] string license);
        public extern void Stop();
        public extern global::Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([global::System.Runtime.InteropServices.In] global::Windows.Storage.StorageFolder folder, [global::System.Runtime.InteropServices.In] string filename, [global::System.Runtime.InteropServices.In] uint x, [global::System.Runtime.InteropServices.In] uint y);
        public extern void Video_Effects_Clear();
        public extern void Video_Effects_Update();
    }
}
namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    [global::Windows.Foundation.Metadata.ActivatableAttribute(117440512)]
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public sealed class VFVideoEdit : global::VisioForge.MediaFramework.WinRT.IVideoEdit
    {
        public extern VFVideoEdit();
        public extern global::Windows.Foundation.IAsyncAction Cancel();
        public extern void SetLicenseKey([global::System.Runtime.InteropServices.In] string license);
        public extern global::Windows.Foundation.IAsyncOperation<bool> Start();
        public extern global::Windows.Foundation.IAsyncAction Video_Effects_Add_ImageLogo([global::System.Runtime.InteropServices.In] global::Windows.Storage.StorageFolder folder, [global::System.Runtime.InteropServices.In] string filename, [global::System.Runtime.InteropServices.In] uint x, [global::System.Runtime.InteropServices.In] uint y);
        public extern void Video_Effects_Clear();
    }
}
namespace VisioForge.MediaFramework.WinRT.Classes.D2DTypes
{
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum FontStretch
    {
        DWRITE_FONT_STRETCH_UNDEFINED = 0,
        DWRITE_FONT_STRETCH_ULTRA_CONDENSED = 1,
        DWRITE_FONT_STRETCH_EXTRA_CONDENSED = 2,
        DWRITE_FONT_STRETCH_CONDENSED = 3,
        DWRITE_FONT_STRETCH_SEMI_CONDENSED = 4,
        DWRITE_FONT_STRETCH_NORMAL = 5,
        DWRITE_FONT_STRETCH_MEDIUM = 5,
        DWRITE_FONT_STRETCH_SEMI_EXPANDED = 6,
        DWRITE_FONT_STRETCH_EXPANDED = 7,
        DWRITE_FONT_STRETCH_EXTRA_EXPANDED = 8,
        DWRITE_FONT_STRETCH_ULTRA_EXPANDED = 9,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum FontStyle
    {
        DWRITE_FONT_STYLE_NORMAL = 0,
        DWRITE_FONT_STYLE_OBLIQUE = 1,
        DWRITE_FONT_STYLE_ITALIC = 2,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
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
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum ParagraphAlignment
    {
        DWRITE_PARAGRAPH_ALIGNMENT_NEAR = 0,
        DWRITE_PARAGRAPH_ALIGNMENT_FAR = 1,
        DWRITE_PARAGRAPH_ALIGNMENT_CENTER = 2,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum ReadingDirection
    {
        DWRITE_READING_DIRECTION_LEFT_TO_RIGHT = 0,
        DWRITE_READING_DIRECTION_RIGHT_TO_LEFT = 1,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum TextAlignment
    {
        DWRITE_TEXT_ALIGNMENT_LEADING = 0,
        DWRITE_TEXT_ALIGNMENT_TRAILING = 1,
        DWRITE_TEXT_ALIGNMENT_CENTER = 2,
        DWRITE_TEXT_ALIGNMENT_JUSTIFIED = 3,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    internal enum WordWrapping
    {
        DWRITE_WORD_WRAPPING_WRAP = 0,
        DWRITE_WORD_WRAPPING_NO_WRAP = 1,
    }
}
#pragma warning restore 0108
#pragma warning restore 0169
#pragma warning restore 0649
#pragma warning restore 1591
#pragma warning restore 8305
#pragma warning restore 8655
#pragma warning restore 8669
#pragma warning restore 8670
