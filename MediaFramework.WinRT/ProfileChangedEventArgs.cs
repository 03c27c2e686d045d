namespace VisioForge.MediaFramework.WinRT
{
    using System;

    using VisioForge.MediaFramework.WinRT.Types;

    using Windows.Media.MediaProperties;

    /// <summary>
    /// The profile changed event args.
    /// </summary>
    internal class ProfileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The _settings.
        /// </summary>
        private EncodingSettings _settings;

        /// <summary>
        /// The _audio.
        /// </summary>
        private AudioEncodingOptions _audio;

        /// <summary>
        /// Gets the encoding settings.
        /// </summary>
        public EncodingSettings Settings
        {
            // Settings and Audio are set only in the constructor and hold the caller's references,
            // so later changes to those objects show through the event args.
            get
            {
                return this._settings;
            }

            private set
            {
                this._settings = value;
            }
        }

        /// <summary>
        /// Gets the audio encoding options.
        /// </summary>
        public AudioEncodingOptions Audio
        {
            get
            {
                return this._audio;
            }

            private set
            {
                this._audio = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileChangedEventArgs"/> class.
        /// </summary>
        /// <param name="settings">
        /// The encoding settings.
        /// </param>
        /// <param name="audio">
        /// The audio encoding options.
        /// </param>
        public ProfileChangedEventArgs(EncodingSettings settings, AudioEncodingOptions audio)
        {
            // Both values may be null; nothing here checks them.
            this.Audio = audio;
            this.Settings = settings;
        }
    }
}
