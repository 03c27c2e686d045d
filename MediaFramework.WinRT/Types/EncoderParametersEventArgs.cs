using System;
using Windows.Media.MediaProperties;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    ///     Event args for setting encoder parameters.
    /// </summary>
    internal class EncoderParametersEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     Video encoding parameters.
        /// </summary>
        public VFVideoEncodingParameters Video { get; private set; }

        /// <summary>
        ///     Audio encoding parameters.
        /// </summary>
        public VFAudioEncodingParameters Audio { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="EncoderParametersEventArgs" /> class.
        /// </summary>
        /// <param name="video">Video encoding parameters.</param>
        /// <param name="audio">Audio encoding parameters.</param>
        public EncoderParametersEventArgs(VFVideoEncodingParameters video, VFAudioEncodingParameters audio)
        {
            // Either argument may be null. No check is made here.
            Audio = audio;
            Video = video;
        }

        #endregion Constructors
    }
}
