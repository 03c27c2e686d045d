/*
 * Ranks log messages by severity, rising from Debug at 0 to Error at 2.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation.Metadata;

namespace VisioForge.MediaFramework.WinRT.Types
{
    [Version(16777216)]
    public enum DebugLevel
    {
        Debug = 0,
        Warning = 1,
        Error = 2
    }
}
