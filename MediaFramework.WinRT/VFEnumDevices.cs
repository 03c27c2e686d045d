/*
 * Lists the names of the system's video capture devices and returns the matching DeviceInformation
 * entries alongside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Enumeration;

namespace VisioForge.MediaFramework.WinRT
{
    internal static class VFEnumDevices
    {
        /// <summary>
        ///     Returns list of video capture devices in system.
        /// </summary>
        public static bool VideoCaptureDevices(out List<string> devices, out DeviceInformationCollection devInfoCollection, out string error)
        {
            // Every out value is set before the try, so each one holds a defined value on every
            // return path.
            error = "";
            devices = new List<string>();
            devInfoCollection = null;

            try
            {
                // Blocks the calling thread until enumeration finishes.
                devInfoCollection = DeviceInformation.FindAllAsync(DeviceClass.VideoCapture).AsTask().GetAwaiter().GetResult();
                if (devInfoCollection == null || devInfoCollection.Count == 0)
                {
                    error = "No video capture devices found.";
                    return false;
                }

                int count = devInfoCollection.Count;
                for (int i = 0; i < count; i++)
                {
                    DeviceInformation devInfo = devInfoCollection.ElementAt(i);

                    // Names are added in collection order, so devices[i] names element i of
                    // devInfoCollection.
                    devices.Add(devInfo.Name);
                }
            }
            catch (Exception ex)
            {
                // On failure the list may be partly filled and the collection may already be set.
                error = ex.Message;
                return false;
            }

            return true;
        }
    }
}
