using VisioForge.MediaFramework.WinRT.Types;

namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// One effect entry. Value's range depends on EffectType, and the Preview and Capture flags
    /// choose the stages it applies to.
    /// </summary>
    internal class VFVideoEffect
    {
        #region properties

        /// <summary>
        /// Get or sets image filter type
        /// </summary>
        public EffectType EffectType { get; set; }

        /// <summary>
        /// Gets or sets value
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Use at preview stage?
        /// </summary>
        public bool Preview { get; set; }

        /// <summary>
        /// Use at capture stage
        /// </summary>
        public bool Capture { get; set; }

        #endregion
    }
}
