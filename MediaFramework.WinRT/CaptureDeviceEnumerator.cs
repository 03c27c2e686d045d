namespace VisioForge.MediaFramework.WinRT
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VisioForge.MediaFramework.WinRT.Classes;

    using Windows.Devices.Enumeration;
    using Windows.Media.Capture;

    /// <summary>
    /// The capture device enumerator.
    /// </summary>
    internal static class CaptureDeviceEnumerator
    {
        /// <summary>
        /// The get capture devices.
        /// </summary>
        /// <param name="names">
        /// The names.
        /// </param>
        /// <param name="devices">
        /// The devices.
        /// </param>
        /// <param name="error">
        /// The error.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool GetCaptureDevices(out List<string> names, out DeviceInformationCollection devices, out string error)
        {
            error = string.Empty;
            names = new List<string>();
            devices = null;

            try
            {
                // The method is synchronous, so it waits for the search to complete before it
                // reads the results.
                devices = DeviceInformation.FindAllAsync(DeviceClass.VideoCapture).AsTask().GetAwaiter().GetResult();

                // An empty device list counts as failure, with names left empty and devices
                // possibly non-null.
                if (devices == null || devices.Count == 0)
                {
                    error = "No video capture devices found.";
                    return false;
                }

                // Collect the device names
                for (int i = 0; i < devices.Count; i++)
                {
                    DeviceInformation device = devices.ElementAt(i);
                    names.Add(device.Name);
                }
            }
            catch (Exception ex)
            {
                // On any exception names keeps whatever was added before the failure.
                error = ex.Message;
                return false;
            }

            // On success error stays empty and names holds one entry per device, in the
            // collection's order.
            return true;
        }
    }
}
