namespace VisioForge.MediaFramework.WinRT
{
    using Windows.UI.Xaml;

    /// <summary>
    /// The capture options.
    /// </summary>
    internal class CaptureOptions
    {
        /// <summary>
        /// The _device.
        /// </summary>
        private Classes.VideoEffect _device;

        /// <summary>
        /// The _scale.
        /// </summary>
        private double _scale;

        /// <summary>
        /// The _is muted.
        /// </summary>
        private bool _isMuted;

        /// <summary>
        /// The _is stretched.
        /// </summary>
        private bool _isStretched;

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        public Classes.VideoEffect Device
        {
            // Plain storage with no checks: Device may be null and Scale may be zero or negative.
            get
            {
                return this._device;
            }

            set
            {
                this._device = value;
            }
        }

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public double Scale
        {
            get
            {
                return this._scale;
            }

            set
            {
                this._scale = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether muted.
        /// </summary>
        public bool IsMuted
        {
            // IsMuted and IsStretched are stored flags only; nothing in this class acts on them.
            get
            {
                return this._isMuted;
            }

            set
            {
                this._isMuted = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether stretched.
        /// </summary>
        public bool IsStretched
        {
            get
            {
                return this._isStretched;
            }

            set
            {
                this._isStretched = value;
            }
        }
    }
}
