/*
 * Declares the WinRT contract of a video editing component. VFVideoEdit can be activated without
 * arguments and implements IVFVideoEditClass, which ExclusiveTo reserves for it. Start is an
 * asynchronous operation that yields a bool, and Cancel is an asynchronous action with no result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Metadata;
using Windows.Foundation.Collections;
using VisioForge.MediaFramework.WinRT.VideoEdit;

namespace VisioForge.MediaFramework.WinRT.VideoEdit
{
    [Windows.Foundation.Metadata.Guid(3952676109u, 50661, 22803, 81, 115, 12, 246, 155, 31, 201, 16)]
    [ExclusiveTo(typeof(VFVideoEdit))]
    [Version(16777216)]
    internal interface IVFVideoEditClass
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncOperation<bool> Start();
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAsyncAction Video_Effects_Add_ImageLogo([In] Windows.Storage.StorageFolder folder, [In] string filename, [In] uint x, [In] uint y);
        /// <summary>
        /// Clearing effects returns synchronously, while adding an image logo must be awaited.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Video_Effects_Clear();
    }
    [Version(16777216)]
    [Activatable(16777216)]
    public sealed partial class VFVideoEdit : VisioForge.MediaFramework.WinRT.VideoEdit.IVFVideoEditClass
    {
    }
}
