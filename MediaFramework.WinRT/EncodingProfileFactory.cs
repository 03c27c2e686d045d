namespace VisioForge.MediaFramework.WinRT
{
    using System;

    using VisioForge.MediaFramework.WinRT.Classes;
    using VisioForge.MediaFramework.WinRT.Types;

    using Windows.Media.MediaProperties;

    /// <summary>
    /// The encoding profile factory.
    /// </summary>
    internal static class EncodingProfileFactory
    {
        /// <summary>
        /// The create profile.
        /// </summary>
        /// <param name="outputFormat">
        /// The output format.
        /// </param>
        /// <param name="videoEncoder">
        /// The video encoding settings.
        /// </param>
        /// <param name="audioEncoder">
        /// The audio encoding options.
        /// </param>
        /// <param name="exceptionHandler">
        /// The exception handler.
        /// </param>
        /// <returns>
        /// The <see cref="MediaEncodingProfile"/>.
        /// </returns>
        public static MediaEncodingProfile CreateProfile(OutputFormat outputFormat, EncodingSettings videoEncoder, AudioEncodingOptions audioEncoder, EventHandler<ErrorsEventArgs> exceptionHandler)
        {
            MediaEncodingProfile profile;
            try
            {
                // Create the media encoding profile
                switch (outputFormat)
                {
                    case OutputFormat.WMV:
                        // The quality value is cast straight to VideoEncodingQuality, so its
                        // numeric values must line up with that enumeration.
                        profile = MediaEncodingProfile.CreateWmv((VideoEncodingQuality)videoEncoder.Quality);
                        break;

                    case OutputFormat.MP4:
                        profile = MediaEncodingProfile.CreateMp4((VideoEncodingQuality)videoEncoder.Quality);
                        break;

                    // Audio-only formats ignore the video settings here; the later video step
                    // leaves them alone because their profile has no video part.
                    case OutputFormat.WMA:
                        profile = MediaEncodingProfile.CreateWma((AudioEncodingQuality)audioEncoder.Quality);
                        break;

                    case OutputFormat.M4A_AAC:
                        profile = MediaEncodingProfile.CreateM4a((AudioEncodingQuality)audioEncoder.Quality);
                        break;

                    case OutputFormat.MP3:
                        profile = MediaEncodingProfile.CreateMp3((AudioEncodingQuality)audioEncoder.Quality);
                        break;

                    default:
                        // This exception is caught below and reported like any other failure.
                        throw new ArgumentOutOfRangeException("outputFormat");
                }

                // Video settings are applied after the preset is built, so they override its
                // width, height, bitrate, frame rate and aspect ratio.
                videoEncoder.ApplyVideoSettings(ref profile);
                audioEncoder.ApplyTo(ref profile);
            }
            catch (Exception ex)
            {
                // Failures are reported as two messages, a fixed summary then the exception text,
                // with a null sender.
                exceptionHandler?.Invoke(null, new ErrorsEventArgs(DebugLevel.Error, "Unable to create profile."));
                exceptionHandler?.Invoke(null, new ErrorsEventArgs(DebugLevel.Error, ex.Message));
                // A null profile is the only failure signal to the caller; with no handler
                // attached the cause is lost.
                return null;
            }

            return profile;
        }
    }
}
