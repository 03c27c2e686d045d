/*
 * Declares the WinRT contract of a video capture component. VFVideoCapture can be activated
 * without arguments and implements IVFVideoCaptureClass, which ExclusiveTo reserves for it. The
 * members cover device, preview and capture sessions, audio input volume, camera powerline
 * frequency and image-logo effects. Ten of the fifteen members are asynchronous WinRT operations,
 * and of these Init and StartCapture yield a bool. StopDevice and the volume and powerline members
 * return synchronously.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.Foundation.Collections;
using VisioForge.MediaFramework.WinRT.VideoCapture;
using Windows.Media.Capture;

namespace VisioForge.MediaFramework.WinRT.VideoCapture
{
    [Windows.Foundation.Metadata.Guid(463379870u, 28297, 24016, 117, 64, 202, 84, 68, 141, 118, 115)]
    [ExclusiveTo(typeof(VFVideoCapture))]
    [Version(16777216)]
    internal interface IVFVideoCaptureClass
    {
        /// <summary>
        /// The volume comes back as the return value and the mute state through the out parameter,
        /// matching the two inputs of the setter, which takes the volume as a percentage.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        float Audio_CaptureDevice_Volume_Get(out bool mute);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Audio_CaptureDevice_Volume_Set([In] float volumePercent, [In] bool mute);
        [MethodImpl(MethodImplOptions.InternalCall)]
        Windows.Media.Capture.PowerlineFrequency CameraControl_PowerlineFrequency_Get();
        /// <summary>
        /// The powerline setter reports a bool outcome, whereas the volume setter returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool CameraControl_PowerlineFrequency_Set([In] Windows.Media.Capture.PowerlineFrequency frequency);
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncOperation<bool> Init();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncOperation<bool> StartCapture();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction StartDevice();
        /// <summary>
        /// StartPreview and StopPreview each take the XAML CaptureElement that serves as the
        /// preview surface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction StartPreview([In] Windows.UI.Xaml.Controls.CaptureElement screen);
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction StopCapture();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopDevice();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction StopPreview([In] Windows.UI.Xaml.Controls.CaptureElement screen);
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Test();
        /// <summary>
        /// Two bool flags, preview and capture, come ahead of the folder, filename and x/y position
        /// arguments that the player and editor versions also take.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Video_Effects_Add_ImageLogo([In] bool preview, [In] bool capture, [In] Windows.Storage.StorageFolder folder, [In] string filename, [In] uint x, [In] uint y);
        /// <summary>
        /// Here Clear and Update must be awaited, whereas the media player's Clear and Update
        /// return synchronously.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Video_Effects_Clear();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Video_Effects_Update();
    }
    [Version(16777216)]
    [Activatable(16777216)]
    public sealed partial class VFVideoCapture : VisioForge.MediaFramework.WinRT.VideoCapture.IVFVideoCaptureClass
    {
    }
}
