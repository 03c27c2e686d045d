using System;
using VisioForge.MediaFramework.WinRT.Types;
using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// Builds encoding profiles from a preset chosen by the output format, then overrides it with
    /// explicit parameters.
    /// </summary>
    internal static class ProfileManager
    {
        public static MediaEncodingProfile CreateProfile(OutputFormat outputFormat, VFVideoEncodingParameters videoEncodingParameters, VFAudioEncodingParameters audioEncodingParameters, EventHandler<StatusEventArgs> onError)
        {
            try
            {
                MediaEncodingProfile profile;

                switch (outputFormat)
                {
                    case OutputFormat.WMV:
                        // Quality is cast straight to the Windows enum, so the VideoQuality values
                        // must line up with VideoEncodingQuality.
                        profile = MediaEncodingProfile.CreateWmv((VideoEncodingQuality)videoEncodingParameters.Quality);
                        break;
                    case OutputFormat.MP4:
                        profile = MediaEncodingProfile.CreateMp4((VideoEncodingQuality)videoEncodingParameters.Quality);
                        break;
                    case OutputFormat.WMA:
                        // AudioQuality values must line up with AudioEncodingQuality for this cast
                        // to pick the intended preset.
                        profile = MediaEncodingProfile.CreateWma((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    case OutputFormat.M4A_AAC:
                        profile = MediaEncodingProfile.CreateM4a((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    case OutputFormat.MP3:
                        profile = MediaEncodingProfile.CreateMp3((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("outputFormat");
                }    

                // Both parameter objects must be non-null whatever the format, since both are
                // always applied; a null one ends in the catch and a null result.
                videoEncodingParameters.InitEncoder(ref profile);
                audioEncodingParameters.InitEncoder(ref profile);

                return profile;
            }
            catch (Exception ex)
            {
                // Errors are reported as two events, a general message then the exception text,
                // with a null sender; with no handler the failure is silent.
                if(onError != null)
                {
                    onError(null, new StatusEventArgs(StatusSeverity.Error, "Unable to create profile."));
                    onError(null, new StatusEventArgs(StatusSeverity.Error, ex.Message));
                }
            }

            return null;
        }

    }
}
