namespace VisioForge.MediaFramework.WinRT
{
    using Windows.UI.Xaml;

    /// <summary>
    /// One simple video effect: its type, its value, and whether it applies to the preview and to the
    /// capture.
    /// </summary>
    internal class CaptureOptions
    {
        /// <summary>
        /// The _effect type.
        /// </summary>
        private Classes.VideoEffect _effectType;

        /// <summary>
        /// The _value.
        /// </summary>
        private double _value;

        /// <summary>
        /// The _preview.
        /// </summary>
        private bool _preview;

        /// <summary>
        /// The _capture.
        /// </summary>
        private bool _capture;

        /// <summary>
        /// Gets or sets the effect type.
        /// </summary>
        public Classes.VideoEffect EffectType
        {
            // Plain storage with no checks: Value may be zero or negative.
            get
            {
                return this._effectType;
            }

            set
            {
                this._effectType = value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the effect applies to the preview.
        /// </summary>
        public bool Preview
        {
            // Preview and Capture are stored flags only; nothing in this class acts on them.
            get
            {
                return this._preview;
            }

            set
            {
                this._preview = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the effect applies to the capture.
        /// </summary>
        public bool Capture
        {
            get
            {
                return this._capture;
            }

            set
            {
                this._capture = value;
            }
        }
    }
}
