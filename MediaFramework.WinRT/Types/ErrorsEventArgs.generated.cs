/*
 * Declares two WinRT event-argument classes, ErrorsEventArgs and ProgressEventArgs, together with
 * a set of public option enums. Neither class offers a parameterless activation: each one names
 * its own factory interface in its Activatable attribute. ErrorsEventArgs is built from a
 * DebugLevel and a message string, and ProgressEventArgs is built from a double progress value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.Foundation.Collections;
using VisioForge.MediaFramework.WinRT.Types;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    /// Because Activatable names this factory, WinRT constructs a ProgressEventArgs only through
    /// CreateProgressEventArgs, passing the progress value.
    /// </summary>
    [Windows.Foundation.Metadata.Guid(610327306u, 19444, 23761, 70, 38, 144, 78, 184, 98, 199, 176)]
    [ExclusiveTo(typeof(ProgressEventArgs))]
    [Version(16777216)]
    internal interface IProgressEventArgsFactory
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        ProgressEventArgs CreateProgressEventArgs([In] double progress);
    }
    [Windows.Foundation.Metadata.Guid(4088719954u, 12849, 21558, 122, 113, 198, 104, 58, 114, 223, 147)]
    [ExclusiveTo(typeof(ErrorsEventArgs))]
    [Version(16777216)]
    internal interface IErrorsEventArgsFactory
    {
        /// <summary>
        /// The level parameter takes the public DebugLevel rather than the internal LogSeverity,
        /// although both enums declare the same three names with the same values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        ErrorsEventArgs CreateErrorsEventArgs([In] VisioForge.MediaFramework.WinRT.Types.DebugLevel level, [In] string message);
    }
    [Version(16777216)]
    [Activatable(typeof(IErrorsEventArgsFactory), 16777216)]
    public sealed partial class ErrorsEventArgs : VisioForge.MediaFramework.WinRT.Types.IErrorsEventArgsClass
    {
    }
    [Version(16777216)]
    [Activatable(typeof(IProgressEventArgsFactory), 16777216)]
    public sealed partial class ProgressEventArgs : VisioForge.MediaFramework.WinRT.Types.IProgressEventArgsClass
    {
    }
}
namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    /// Being internal, LogSeverity cannot appear in any public member signature. DebugLevel serves
    /// in its place at the boundary.
    /// </summary>
    [Version(16777216)]
    internal enum LogSeverity
    {
        Debug = 0,
        Warning = 1,
        Error = 2
    }
    [Version(16777216)]
    public enum EncodingQuality
    {
        /// <summary>
        /// Auto is 0, so it is the value an EncodingQuality field holds when nothing has been
        /// assigned.
        /// </summary>
        Auto = 0,
        High = 1,
        Medium = 2,
        Low = 3
    }
    [Version(16777216)]
    public enum CameraControlProperty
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
        Roll = 10
    }
    /// <summary>
    /// The enum mixes video containers (WMV, MP4) with audio-only formats (WMA, M4A_AAC, MP3).
    /// </summary>
    [Version(16777216)]
    public enum MediaFormat
    {
        WMV = 0,
        MP4 = 1,
        WMA = 2,
        M4A_AAC = 3,
        MP3 = 4
    }
    [Version(16777216)]
    public enum SourceKind
    {
        VideoSource = 0,
        AudioSource = 1
    }
    [Version(16777216)]
    public enum VideoResolution
    {
        /// <summary>
        /// Auto is 0, so it is the default VideoResolution when no value is set.
        /// </summary>
        Auto = 0,
        HD1080p = 1,
        HD720p = 2,
        WVGA = 3,
        NTSC = 4,
        PAL = 5,
        VGA = 6,
        QVGA = 7
    }
}
