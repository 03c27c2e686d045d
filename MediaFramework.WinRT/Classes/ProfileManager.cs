/*
 * Builds a MediaEncodingProfile for the chosen output format. A factory method first sets the
 * container and codec at a preset quality. The video and audio parameter objects then overwrite
 * the profile's stream properties with their own values. Any failure is reported through onError
 * and the method returns null.
 */
using System;
using VisioForge.MediaFramework.WinRT.Types;
using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    internal static class ProfileManager
    {
        public static MediaEncodingProfile CreateProfile(MediaFormat outputFormat, VFVideoEncodingParameters videoEncodingParameters, VFAudioEncodingParameters audioEncodingParameters, EventHandler<ErrorsEventArgs> onError)
        {
            try
            {
                var result = new MediaEncodingProfile();

                switch (outputFormat)
                {
                    case MediaFormat.WMV:
                        // Quality values are cast to the platform enums by their underlying
                        // number, so each member has to line up with the enum it is cast to.
                        result = MediaEncodingProfile.CreateWmv((VideoEncodingQuality)videoEncodingParameters.Quality);
                        break;
                    case MediaFormat.MP4:
                        result = MediaEncodingProfile.CreateMp4((VideoEncodingQuality)videoEncodingParameters.Quality);
                        break;
                    case MediaFormat.WMA:
                        // The audio-only formats read only the audio parameters in this step.
                        result = MediaEncodingProfile.CreateWma((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    case MediaFormat.M4A_AAC:
                        result = MediaEncodingProfile.CreateM4a((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    case MediaFormat.MP3:
                        result = MediaEncodingProfile.CreateMp3((AudioEncodingQuality)audioEncodingParameters.Quality);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("outputFormat");
                }

                // Both calls run for every format, and each one writes only into the part of the
                // profile that is non-null. Every value is copied, zero included. A null
                // videoEncodingParameters therefore fails here even for MP3 and lands in the catch
                // block.
                videoEncodingParameters.InitEncoder(ref result);
                audioEncodingParameters.InitEncoder(ref result);

                return result;
            }
            catch (Exception ex)
            {
                // Two events are raised with a null sender, the generic message first and the
                // exception text second.
                onError?.Invoke(null, new ErrorsEventArgs(DebugLevel.Error, "Unable to create profile."));
                onError?.Invoke(null, new ErrorsEventArgs(DebugLevel.Error, ex.Message));

                return null;
            }
        }
    }
}
