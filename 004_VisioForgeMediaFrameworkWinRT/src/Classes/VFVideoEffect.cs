namespace VisioForge.MediaFramework.WinRT.Classes
{
    /// <summary>
    /// One video effect, applied to the preview and/or the recording as Preview and Capture choose.
    /// </summary>
    internal class VFVideoEffect
    {
        public VideoEffectType EffectType { get; set; }

        public double Value { get; set; }

        public bool Preview { get; set; }

        public bool Capture { get; set; }
    }
}
