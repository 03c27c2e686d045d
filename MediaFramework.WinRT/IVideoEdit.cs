/*
 * Declares the contract for a video editing job: license key, image logo and effect setup, and
 * asynchronous start and cancel.
 */
using Windows.Foundation;
using Windows.Storage;

namespace VisioForge.MediaFramework.WinRT
{
    internal interface IVideoEdit
    {
        IAsyncAction Cancel();

        void SetLicenseKey(string license);

        IAsyncOperation<bool> Start();

        IAsyncAction Video_Effects_Add_ImageLogo(StorageFolder folder, string filename, uint x, uint y);

        void Video_Effects_Clear();
    }
}
