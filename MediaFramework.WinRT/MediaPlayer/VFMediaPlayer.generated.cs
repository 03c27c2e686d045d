/*
 * Declares the WinRT contract of a media player. VFMediaPlayer can be activated with no arguments
 * and implements IVFMediaPlayerClass, which the ExclusiveTo attribute reserves for that class
 * alone. None of the interface methods has a managed body: InternalCall leaves their
 * implementation to the runtime.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.Foundation.Collections;
using VisioForge.MediaFramework.WinRT.MediaPlayer;

namespace VisioForge.MediaFramework.WinRT.MediaPlayer
{
    /// <summary>
    /// The Guid attribute gives the interface its fixed WinRT identity, and callers bind to that
    /// value rather than to the interface name.
    /// </summary>
    [Windows.Foundation.Metadata.Guid(3993776440u, 32180, 22888, 96, 34, 103, 182, 65, 223, 207, 113)]
    [ExclusiveTo(typeof(VFMediaPlayer))]
    [Version(16777216)]
    internal interface IVFMediaPlayerClass
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Init([In] Windows.UI.Xaml.Controls.MediaElement me);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();
        /// <summary>
        /// Play returns an IAsyncAction, so callers must await it, while Pause, Resume and Stop
        /// return at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Play();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Resume();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLicenseKey([In] string license);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Stop();
        /// <summary>
        /// The logo image is named by filename inside the given StorageFolder. Its position is
        /// given as unsigned x and y, so negative offsets cannot be expressed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Video_Effects_Add_ImageLogo([In] Windows.Storage.StorageFolder folder, [In] string filename, [In] uint x, [In] uint y);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Video_Effects_Clear();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Video_Effects_Update();
    }
    [Version(16777216)]
    [Activatable(16777216)]
    public sealed partial class VFMediaPlayer : VisioForge.MediaFramework.WinRT.MediaPlayer.IVFMediaPlayerClass
    {
    }
}
