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
namespace VisioForge.MediaFramework.WinRT.Classes
{
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public enum VideoEffect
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
    internal enum WinRTDebugLevel
    {
        Debug = 0,
        Warning = 1,
        Error = 2,
    }
    [global::Windows.Foundation.Metadata.VersionAttribute(117440512)]
    public enum VideoQuality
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
    public enum OutputFormat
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
}
#pragma warning restore 0108
#pragma warning restore 0169
#pragma warning restore 0649
#pragma warning restore 1591
#pragma warning restore 8305
#pragma warning restore 8655
#pragma warning restore 8669
#pragma warning restore 8670
