using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Enumeration;

namespace VisioForge.MediaFramework.WinRT
{
    /// <summary>
    /// Lists video capture devices by blocking on the asynchronous device query.
    /// </summary>
    internal static class VFEnumDevices
    {
        public static bool VideoCaptureDevices(out List<string> devices, out DeviceInformationCollection devInfoCollection, 
            out String error)
        {
            error = "";
            devices = new List<string>();
            devInfoCollection = null;
            try
            {
                // Waits synchronously, so calling this on the UI thread blocks it until
                // enumeration finishes.
                devInfoCollection = DeviceInformation.FindAllAsync(DeviceClass.VideoCapture).AsTask().GetAwaiter().GetResult();

                // An empty list counts as failure: the result is false with an error message and
                // an empty name list.
                if (devInfoCollection == null || devInfoCollection.Count == 0)
                {
                    error = "No video capture devices found.";
                    return false;
                }
                else
                {
                    // Names keep the order of devInfoCollection, so an index in devices matches
                    // the same index there.
                    for (int i = 0; i < devInfoCollection.Count; i++)
                    {
                        var devInfo = devInfoCollection.ElementAt(i);
                        devices.Add(devInfo.Name);
                    }
                }
            }
            catch (Exception exc)
            {
                error = exc.Message;
                return false;
            }

            return true;
        }
    }
}
